using System;

/// <summary>
/// Runs the game: races, their results and the game's own events.
/// </summary>
public class GameController : Singleton<GameController>
{
    public static Action OnNewHighScoreAchieved = () => { };
}
