using UnityEngine;

/// <summary>
/// A screen that GUIManager opens and closes by its id.
/// </summary>
public abstract class PanelController : MonoBehaviour
{
    [SerializeField] private string id;

    public string Id { get { return id; } }

    public void Open()
    {
        openPanel();
    }

    public void Close()
    {
        closePanel();
    }

    protected virtual void openPanel()
    {
    }

    protected virtual void closePanel()
    {
    }
}
