/// <summary>
/// The shop's banner offering to try a vehicle for a while.
/// </summary>
public class ShopBannerController : PanelController
{
    /// <summary>
    /// Set while the player drives a vehicle on trial.
    /// </summary>
    public static bool TrialPeriodEnabled { get; private set; }
}
