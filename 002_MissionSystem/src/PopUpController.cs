using System;
using UnityEngine;

/// <summary>
/// A pop-up that GUIManager opens and closes by its id; a plain one serves the banners. Awake calls
/// onAwake, which subclasses override.
/// </summary>
public class PopUpController : MonoBehaviour
{
    [SerializeField] private string id;

    /// <summary>
    /// Raised with the pop-up's id once it has closed.
    /// </summary>
    public static Action<string> OnPopUpDeactivation = popUpId => { };

    public string Id { get { return id; } }

    protected void Awake()
    {
        onAwake();
    }

    public void Open()
    {
        openPopUp();
    }

    public void Close()
    {
        Singleton<GUIManager>.Instance.ClosePopUp(this);
    }

    public void Deactivate()
    {
        closePopUp();
        OnPopUpDeactivation(id);
    }

    protected virtual void onAwake()
    {
    }

    protected virtual void openPopUp()
    {
    }

    protected virtual void closePopUp()
    {
    }
}
