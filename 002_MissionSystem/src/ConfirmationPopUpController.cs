using System;
using UnityEngine;

/// <summary>
/// What the confirmation dialog shows, and what its confirm button does.
/// </summary>
public class ConfirmationPopUpInfo
{
    public string Title;
    public string Text;
    public Action ConfirmCallback;
    public bool HasCancelButton;

    public ConfirmationPopUpInfo(bool hasCancelButton)
    {
        HasCancelButton = hasCancelButton;
    }
}

/// <summary>
/// The "ConfirmationDialog" pop-up: a title, a text and a confirm button.
/// </summary>
public class ConfirmationPopUpController : PopUpController
{
    [SerializeField] private UILabel title;
    [SerializeField] private UILabel text;
    [SerializeField] private GameObject cancelButton;

    private ConfirmationPopUpInfo info;

    public static ConfirmationPopUpController Instance { get; private set; }

    protected override void onAwake()
    {
        Instance = this;
    }

    public void SetConfirmationPopInfo(ConfirmationPopUpInfo info)
    {
        this.info = info;
    }

    protected override void openPopUp()
    {
        title.text = info.Title;
        text.text = info.Text;
        cancelButton.SetActive(info.HasCancelButton);
    }

    // Button calls
    public void OnConfirm()
    {
        Close();
        if (info.ConfirmCallback != null)
        {
            info.ConfirmCallback();
        }
    }
}
