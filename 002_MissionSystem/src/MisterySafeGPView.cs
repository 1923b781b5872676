/*
 * Shows up to two power-up icons in two UI slots, filling the first slot before the second and
 * never putting the same icon in both. Each time the object is enabled, both slots are cleared and
 * rebuilt from game state: the mystery safe icon appears when the magic box count is positive, and
 * the non-stop icon appears when the player has picked up non-stop.
 */
using UnityEngine;



public class MisterySafeGPView : MonoBehaviour
{
    [SerializeField]
    private GameObject firstContainer;
    [SerializeField]
    private GameObject secondContainer;
    [SerializeField]
    private UISprite firstSprite;
    [SerializeField]
    private UISprite secondSprite;

    [SerializeField]
    private string misterySafeIcon;
    [SerializeField]
    private string nonStopIcon;
    

    private static MisterySafeGPView instance;
    /// <summary>
    /// Set in Awake, so it is null until a view has awakened, and each later view that awakens
    /// replaces the earlier one.
    /// </summary>
    public static MisterySafeGPView Instance{ get { return instance; } }

    private void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // Hiding both slots first lets enableContainer see an empty first slot, so the safe icon
        // lands in the first slot and non-stop takes the second.
        firstContainer.SetActive(false);
        secondContainer.SetActive(false);

        if(GameController.Instance != null)
        {
            if (GameController.Instance.magicBoxCount > 0)
            {
                EnableMisterySafe();
            }
            if (GameController.Instance != null && GameController.Instance.GetPlayerController() != null && GameController.Instance.GetPlayerController().NonStopPickedUp)
            {
                EnableNonStop();
            }
        }
        
    }

    public void EnableMisterySafe()
    {
        enableContainer(misterySafeIcon);
    }

    public void EnableNonStop()
    {
        enableContainer(nonStopIcon);
    }

    /// <summary>
    /// When non-stop is in the first slot and the second slot is shown, the first slot is given the
    /// safe icon and the second is hidden. This way the second slot is never visible while the
    /// first is empty.
    /// </summary>
    public void DisableNonStop()
    {
        if(firstSprite.spriteName == nonStopIcon)
        {
            if(secondContainer.activeInHierarchy)
            {
                firstSprite.spriteName = misterySafeIcon;
                secondContainer.SetActive(false);
            }
            else
            {
                firstContainer.SetActive(false);
            }
        }
        else
        {
            secondContainer.SetActive(false);
        }
    }

    /// <summary>
    /// Enabling an icon already shown in the first slot changes nothing. A third distinct icon
    /// would overwrite the second slot.
    /// </summary>
    void enableContainer(string icon)
    {
        if(!firstContainer.activeInHierarchy)
        {
            firstContainer.SetActive(true);
            firstSprite.spriteName = icon;
        }
        else if(firstSprite.spriteName != icon)
        {
            secondContainer.SetActive(true);
            secondSprite.spriteName = icon;
        }
    }
}
