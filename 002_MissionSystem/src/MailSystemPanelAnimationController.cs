/*
 * Restarts each of the panel's entry tweeners from its first frame, in array order, when
 * PlayInitialAnimations is called.
 */
using CustomExtensions;
using UnityEngine;

public class MailSystemPanelAnimationController : MonoBehaviour
{
    [SerializeField] private UITweener[] initialAnimations;
    public void PlayInitialAnimations()
    {
        for (int i = 0; i < this.initialAnimations.Length; i++)
        {
            this.initialAnimations[i].PlayFromBeginning();
        }
    }
}
