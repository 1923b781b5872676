/// <summary>
/// Kinds of ad the mediation managers fetch and show.
/// </summary>
public enum AdType
{
    InterstitialStatic,
    InterstitialVideo,
    RewardedVideo
}
