using UnityEngine;

/// <summary>
/// An obstacle on the road; a ramp is one the player drives up instead of crashing into.
/// </summary>
public class ObstacleType : Item
{
    [SerializeField] private bool isRamp;

    /// <summary>
    /// Whether the obstacle is set as a ramp.
    /// </summary>
    public bool SetIsRamp()
    {
        return isRamp;
    }

    public void ObstacleDestroyed()
    {
        HideObj();
    }
}
