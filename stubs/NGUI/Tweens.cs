// Small replacement for the NGUI kit's tweens: an enabled tween advances with the engine's frames
// from its start to its end over duration seconds, applies the value, then disables itself and
// runs its finished callbacks.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;
    private int direction = 1;

    public float tweenFactor => factor;

    public void AddOnFinished(EventDelegate.Callback del) => EventDelegate.Add(onFinished, del);

    public void PlayForward() => Play(1);

    public void PlayReverse() => Play(-1);

    private void Play(int direction)
    {
        this.direction = direction;
        enabled = true;
    }

    /// <summary>Goes back to the start of the direction last played, and applies it.</summary>
    public void ResetToBeginning()
    {
        factor = direction > 0 ? 0f : 1f;
        OnUpdate(factor, false);
    }

    protected virtual void Update()
    {
        factor = Mathf.Clamp01(factor + direction * (duration > 0 ? Time.deltaTime / duration : 1f));
        bool finished = direction > 0 ? factor >= 1f : factor <= 0f;
        OnUpdate(factor, finished);
        if (!finished) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished) => transform.localScale = Vector3.Lerp(from, to, factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished) => transform.localPosition = Vector3.Lerp(from, to, factor);
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished) => transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
}

/// <summary>Fades the alpha of the widget on its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color.a = Mathf.Lerp(from, to, factor);
    }
}

/// <summary>Changes the colour of the widget on its object.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
            widget.color = new Color(Mathf.Lerp(from.r, to.r, factor), Mathf.Lerp(from.g, to.g, factor),
                Mathf.Lerp(from.b, to.b, factor), Mathf.Lerp(from.a, to.a, factor));
    }
}
