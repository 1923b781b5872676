/// <summary>
/// An enemy vehicle that drives the lanes at random.
/// </summary>
public class ControllerEnemyRandom : Controller
{
    public void DestroyedByPlayer()
    {
        gameObject.SetActive(false);
    }
}
