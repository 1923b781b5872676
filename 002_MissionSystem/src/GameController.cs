using System;

/// <summary>
/// Runs the game: races, their results and the game's own events.
/// </summary>
public class GameController : Singleton<GameController>
{
    public static Action OnNewHighScoreAchieved = () => { };

    /// <summary>
    /// Raised when a game, from the start of the race to its end, is over.
    /// </summary>
    public static event Action OnGameFinished = () => { };

    /// <summary>
    /// Ends the game being played.
    /// </summary>
    public void EndPlaying()
    {
        OnGameFinished();
    }
}
