/// <summary>
/// Declares no members of its own, so it behaves as PopUpAnimationController.
/// </summary>
public class WheelOfFortuneRewardAnimationController : PopUpAnimationController
{
}
