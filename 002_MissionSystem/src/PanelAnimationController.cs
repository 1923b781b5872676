using CustomExtensions;
using UnityEngine;

/// <summary>
/// Plays a panel's tweens from their beginning when it opens and backwards when it closes.
/// </summary>
public class PanelAnimationController : MonoBehaviour
{
    [SerializeField] private UITweener[] initialAnimations;

    public void PlayInitialAnimations()
    {
        foreach (UITweener tweener in initialAnimations)
        {
            tweener.PlayFromBeginning();
        }
    }

    public void PlayReverseAnimations()
    {
        foreach (UITweener tweener in initialAnimations)
        {
            tweener.PlayReverse();
        }
    }
}
