/// <summary>
/// The "Save Me" panel, whose countdown pauses while a dialog is over it.
/// </summary>
public class SaveMePanelController : PanelController
{
    public static SaveMePanelController Instance { get; private set; }

    public bool IsCountdownPaused { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void ResumeSaveMe()
    {
        IsCountdownPaused = false;
    }
}
