using System;

/// <summary>
/// Hands the rewarded videos that the mediation manager completes on to the events of the rewards
/// they were shown for.
/// </summary>
public static class AdsManager
{
    public static Action OnMailSystemViewAdCompleted = () => { };
    public static Action OnMailSystemX2ViewAdCompleted = () => { };

    static AdsManager()
    {
        AdManagerFactory.MediationManager.OnRewardedVideoCompleted += onRewardedVideoCompleted;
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
