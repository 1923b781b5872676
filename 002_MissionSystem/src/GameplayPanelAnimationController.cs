/*
 * Two serialized tweens run independently: score and currency gains each replay their own, and
 * callers can attach a handler to the end of the score tween.
 */
using CustomExtensions;
using UnityEngine;

/// <summary>
/// The gameplay panel's score and currency pop-up tweens.
/// </summary>
public class GameplayPanelAnimationController : MonoBehaviour
{
    [SerializeField] private UITweener scoreAddTweener;
    [SerializeField] private UITweener currencyAddTweener;

    public void AddOnScoreAddTweenerFinishedEvent(EventDelegate onFinished)
    {
        // Each call adds one more handler, and none are removed here.
        scoreAddTweener.onFinished.Add(onFinished);
    }

    public void EnableScoreAddAnimations()
    {
        scoreAddTweener.PlayFromBeginning();
    }

    public void EnableCurrencyAddAnimations()
    {
        currencyAddTweener.PlayFromBeginning();
    }
}
