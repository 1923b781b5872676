/// <summary>
/// Plays a pop-up's tweens forward when it opens and backwards when it closes.
/// </summary>
public class PopUpAnimationController : PanelAnimationController
{
}
