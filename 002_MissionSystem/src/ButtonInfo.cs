/*
 * Serializable per-button settings copied onto a ButtonController; the anchors fall back to the
 * caller's defaults unless overridden.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonInfo
{
    [Sprite]
    public string IconName;
    public Anchors OverridedAnchors;  
    
    public void ApplyTo(ButtonController button, Anchors defaultAnchors)
    {
        button.IconName = this.IconName;
        button.Anchors = this.useDefaultAnchors ? defaultAnchors : OverridedAnchors;
    }

    /// <summary>
    /// Left and Right both exactly 0 mean no override, so an override of (0, 0) can't be expressed.
    /// </summary>
    private bool useDefaultAnchors
    {
        get { return OverridedAnchors.Left == 0 && OverridedAnchors.Right == 0; }
    }

    [Serializable]
    public struct Anchors
    {
        public float Left;
        public float Right;
    }    
}
