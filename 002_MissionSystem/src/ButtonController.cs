using UnityEngine;

/// <summary>
/// A bottom bar button: its icon sprite and its anchors across the bar.
/// </summary>
public class ButtonController : MonoBehaviour
{
    [SerializeField] private UISprite icon;

    public string IconName
    {
        get { return icon.spriteName; }
        set { icon.spriteName = value; }
    }

    public ButtonInfo.Anchors Anchors
    {
        get { return new ButtonInfo.Anchors { Left = icon.leftAnchor.relative, Right = icon.rightAnchor.relative }; }
        set
        {
            icon.leftAnchor.Set(value.Left, 0);
            icon.rightAnchor.Set(value.Right, 0);
        }
    }
}
