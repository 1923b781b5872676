/// <summary>
/// An enemy vehicle that chases the player.
/// </summary>
public class ControllerEnemyFollow : Controller
{
}
