using UnityEngine;

/// <summary>
/// The bar of section buttons at the bottom of the screen, with an alert badge per button slot and
/// the free safe's countdown text.
/// </summary>
public class BottomBarController : MonoBehaviour
{
    [SerializeField] private ButtonController[] buttons;
    [SerializeField] private ButtonInfo.Anchors defaultAnchors;
    [SerializeField] private GameObject[] alerts;
    [SerializeField] private UILabel freeSafeText;

    public UILabel FreeSafeText { get { return freeSafeText; } }

    /// <summary>
    /// Gives each button its section's icon and anchors; buttons beyond the section's are hidden.
    /// </summary>
    public void ShowButtons(ButtonInfo[] buttonsInfo)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            bool used = i < buttonsInfo.Length;
            buttons[i].gameObject.SetActive(used);
            if (used)
            {
                buttonsInfo[i].ApplyTo(buttons[i], defaultAnchors);
            }
        }
    }

    public void ShowFreeSafeAlert(int index)
    {
        alerts[index].SetActive(true);
    }

    /// <summary>
    /// Without an index it hides the first slot's alert.
    /// </summary>
    public void HideFreeSafeAlert(int index = 0)
    {
        alerts[index].SetActive(false);
    }

    public void DisableAlerts()
    {
        foreach (GameObject alert in alerts)
        {
            alert.SetActive(false);
        }
    }
}
