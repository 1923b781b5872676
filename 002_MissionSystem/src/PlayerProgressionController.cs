using System;

/// <summary>
/// The player's level and the score multiplier it brings.
/// </summary>
public class PlayerProgression
{
    public int Level = 1;
    public int BaseScoreMultiplier = 1;

    public event Action OnLeveledUp = () => { };
}

public class PlayerProgressionController : Singleton<PlayerProgressionController>
{
    public PlayerProgression Player { get; } = new PlayerProgression();
}
