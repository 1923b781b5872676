/// <summary>
/// Lays the road's patterns ahead of the player.
/// </summary>
public class PatternSystem : Singleton<PatternSystem>
{
    public bool AirPatternInstantiationAllowed { get; set; }

    /// <summary>
    /// Set when the next pattern laid must be an empty one.
    /// </summary>
    public bool NextPatternEmpty { get; private set; }

    public void SetNextPatternEmpty()
    {
        NextPatternEmpty = true;
    }
}
