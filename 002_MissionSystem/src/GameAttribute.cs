/// <summary>
/// The state of the race being played.
/// </summary>
public class GameAttribute : Singleton<GameAttribute>
{
    public int score;
}
