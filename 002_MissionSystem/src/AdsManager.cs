using System;

/// <summary>
/// Hands the rewarded videos that the mediation manager completes on to the events of the rewards
/// they were shown for. It fetches the first video; the manager fetches the next one after each.
/// </summary>
public static class AdsManager
{
    public static Action OnMailSystemViewAdCompleted = () => { };
    public static Action OnMailSystemX2ViewAdCompleted = () => { };

    static AdsManager()
    {
        AdManagerFactory.MediationManager.OnRewardedVideoCompleted += onRewardedVideoCompleted;
        AdManagerFactory.MediationManager.FetchAdOfType(AdType.RewardedVideo, "mail-system");
    }

    private static void onRewardedVideoCompleted(string tag)
    {
        if (tag == "mail-system")
        {
            OnMailSystemViewAdCompleted();
        }
        else if (tag == "mail-system-x2")
        {
            OnMailSystemX2ViewAdCompleted();
        }
    }
}
