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

    /// <summary>
    /// Nothing is picked up: the player's own controller crashes into an obstacle that is no ramp.
    /// </summary>
    public override void ItemGet(Controller controller)
    {
        if (!isRamp && controller.GetType() == typeof(Controller))
        {
            GameController.Instance.Crash();
        }
    }

    public void ObstacleDestroyed()
    {
        HideObj();
    }
}
