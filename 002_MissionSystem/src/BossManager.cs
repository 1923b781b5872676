/// <summary>
/// The bosses of the race and how far the player got.
/// </summary>
public class BossManager : Singleton<BossManager>
{
    /// <summary>
    /// The boss level the player reached in the last game.
    /// </summary>
    public string LevelReachedLastGame = "0";

    /// <summary>
    /// The boss level of the race being played.
    /// </summary>
    public int GameLevel = 1;

    public string gameLavelAsString { get { return GameLevel.ToString(); } }
}
