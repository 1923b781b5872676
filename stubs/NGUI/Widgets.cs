// Small replacement for the NGUI kit: widgets keep what they show (text, sprite, colour, fill),
// buttons run their onClick delegates when tapped, grids lay out their children. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    // A script's method is kept as its target and name, as the inspector keeps it, so copies of a
    // prefab call the method on their own copy of the script.
    [SerializeField] private MonoBehaviour mTarget;
    [SerializeField] private string mMethodName;
    private Callback callback;

    public EventDelegate(Callback call)
    {
        mTarget = call?.Target as MonoBehaviour;
        if (mTarget != null) mMethodName = call.Method.Name;
        else callback = call;
    }

    /// <summary>Runs the callback; false when there is none.</summary>
    public bool Execute()
    {
        if (callback == null && mTarget != null)
            callback = (Callback)System.Delegate.CreateDelegate(typeof(Callback), mTarget, mTarget.GetType().GetMethod(mMethodName,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic));
        if (callback == null) return false;
        callback();
        return true;
    }

    /// <summary>Replaces the list's delegates with the callback.</summary>
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        Add(list, callback);
    }

    public static void Add(List<EventDelegate> list, Callback callback) => list.Add(new EventDelegate(callback));

    /// <summary>Runs every delegate of the list, in order.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

public abstract class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public float relative;
        public int absolute;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = (int)System.Math.Round(absolute);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public int fontSize = 16;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
}

public class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UIButtonColor : MonoBehaviour
{
    public Color defaultColor = Color.white;
    public Color disabledColor = Color.gray;
}

public class UIButton : UIButtonColor
{
    /// <summary>The button whose onClick delegates are running.</summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled = true;

    /// <summary>What a tap sends (UICamera.Notify): an enabled button runs its onClick delegates.</summary>
    protected virtual void OnClick()
    {
        if (!isEnabled || !enabled) return;
        UIButton previous = current;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = previous; }
    }
}

public static class UICamera
{
    /// <summary>Sends an event such as "OnClick" to the object, as a touch on it does.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIProgressBar : MonoBehaviour
{
    private float current;

    public float value
    {
        get => current;
        set => current = Mathf.Clamp01(value);
    }
}

public class UISlider : UIProgressBar { }

public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset;
}

/// <summary>Lays its active children out in rows of maxPerLine (0: one row), cellWidth by cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public void Reposition()
    {
        int index = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? index % maxPerLine : index, y = maxPerLine > 0 ? index / maxPerLine : 0;
            child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, 0);
            index++;
        }
    }
}

/// <summary>Moves its panel so that the chosen child sits at the centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject { get; private set; }

    public void CenterOn(Transform target)
    {
        centeredObject = target.gameObject;
        transform.localPosition = -target.localPosition;
    }
}

public static class NGUITools
{
    /// <summary>Instantiates the prefab as a child of the parent, on the parent's layer, at its origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject child = Object.Instantiate(prefab, parent.transform);
        child.layer = parent.layer;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        return child;
    }
}
