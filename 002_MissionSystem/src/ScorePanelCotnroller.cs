using System;

/// <summary>
/// The "Score" panel shown after a race.
/// </summary>
public class ScorePanelCotnroller : PanelController
{
    public static Action OnPanelActivation = () => { };

    protected override void openPanel()
    {
        OnPanelActivation();
    }
}
