using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The gameplay panel: it shows the consumables button at the start of a race, then hides it, and
/// tells the skill button when it opens and closes.
/// </summary>
public class GameplayPanelController : PanelController
{
    [SerializeField] private GameObject showConsumiblesButton;
    [SerializeField] private float secondsShowingConsumibles = 3f;
    [SerializeField] private VehicleSkillGUIController skillButton;

    public static Action OnShowConsumiblesButtonDisappeared = () => { };

    protected override void openPanel()
    {
        skillButton.OnPanelOpened();
        StartCoroutine(hideConsumiblesButton());
    }

    protected override void closePanel()
    {
        skillButton.OnPanelClosed();
    }

    private IEnumerator hideConsumiblesButton()
    {
        showConsumiblesButton.SetActive(true);
        yield return new WaitForSeconds(secondsShowingConsumibles);
        showConsumiblesButton.SetActive(false);
        OnShowConsumiblesButtonDisappeared();
    }
}
