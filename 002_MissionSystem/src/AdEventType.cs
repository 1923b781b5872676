/// <summary>
/// What an ad network reported, queued by AdMediationManager until the next frame.
/// </summary>
public enum AdEventType
{
    Show,
    Close,
    Fail,
    RewardComplete,
    RewardIncomplete
}
