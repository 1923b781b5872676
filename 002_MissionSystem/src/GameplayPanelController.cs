using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The gameplay panel: it shows the consumables button at the start of a race, then hides it.
/// </summary>
public class GameplayPanelController : PanelController
{
    [SerializeField] private GameObject showConsumiblesButton;
    [SerializeField] private float secondsShowingConsumibles = 3f;

    public static Action OnShowConsumiblesButtonDisappeared = () => { };

    protected override void openPanel()
    {
        StartCoroutine(hideConsumiblesButton());
    }

    private IEnumerator hideConsumiblesButton()
    {
        showConsumiblesButton.SetActive(true);
        yield return new WaitForSeconds(secondsShowingConsumibles);
        showConsumiblesButton.SetActive(false);
        OnShowConsumiblesButtonDisappeared();
    }
}
