/// <summary>
/// Adds nothing to PanelAnimationController and behaves exactly as its base class.
/// </summary>
public class WheelOfFortuneAnimationController : PanelAnimationController
{
}
