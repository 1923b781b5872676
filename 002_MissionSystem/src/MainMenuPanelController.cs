using System;

/// <summary>
/// The "Main Menu" panel.
/// </summary>
public class MainMenuPanelController : PanelController
{
    public static Action OnPanelActivation = () => { };

    protected override void openPanel()
    {
        OnPanelActivation();
    }
}
