/*
 * Checks the mediation manager that AdManagerFactory gives out, through the events it raises, each
 * logged with the frame it came in. A rewarded video is fetched, shown and stepped through. A
 * second placement is shown twice to see how its error is reported. An interstitial that was never
 * fetched is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AdMediationTests : SceneTest
{
    private readonly AdMediationManager manager;
    /// <summary>
    /// Each entry is "frame event type tag", so the assertions check both the order and the frame
    /// of every event.
    /// </summary>
    private readonly List<string> raised = new List<string>();

    public AdMediationTests()
    {
        manager = AdManagerFactory.MediationManager;
        manager.OnAdShown += (type, tag) => raised.Add(Time.frameCount + " shown " + type + " " + tag);
        manager.OnAdClosed += (type, tag) => raised.Add(Time.frameCount + " closed " + type + " " + tag);
        manager.OnAdFailed += (type, tag) => raised.Add(Time.frameCount + " failed " + type + " " + tag);
        manager.OnRewardedVideoCompleted += tag => raised.Add(Time.frameCount + " completed " + tag);
        manager.OnRewardedVideoIncompleted += tag => raised.Add(Time.frameCount + " incompleted " + tag);
    }

    [Fact]
    public void ARewardedVideoIsShownRewardedAndClosedOneEventAFrame()
    {
        Assert.IsType<MobusiMediationManager>(manager);
        manager.FetchAdOfType(AdType.RewardedVideo, "shop");
        Assert.True(manager.IsRewardedVideoAvailable("shop"));
        int frame = Time.frameCount;

        manager.ShowRewardedVideo("shop");
        Host.Step(5);

        // Shown, completed and closed come one frame apart, on the three frames after the call,
        // and the placement is available again afterwards.
        Assert.Equal(new[]
        {
            (frame + 1) + " shown RewardedVideo shop",
            (frame + 2) + " completed shop",
            (frame + 3) + " closed RewardedVideo shop"
        }, raised);
        Assert.True(manager.IsRewardedVideoAvailable("shop"));
    }

    [Fact]
    public void ARewardedVideoErrorCountsAsIncompleteNotAsAFailure()
    {
        manager.FetchRewardedVideo("mail");
        manager.ShowRewardedVideo("mail");
        manager.ShowRewardedVideo("mail");
        Host.Step(5);

        Assert.Contains(raised, r => r.EndsWith(" incompleted mail"));
        Assert.DoesNotContain(raised, r => r.Contains("failed"));
    }

    [Fact]
    public void AnInterstitialThatIsNotReadyIsFetchedAndRaisesNothing()
    {
        Assert.False(manager.IsInterstitialStaticAvailable("menu"));

        manager.ShowInterstitialStatic("menu");
        Host.Step(5);

        // Showing an interstitial that is not ready raises no event at all, not even a failure,
        // yet it is available afterwards, so the show fetched it.
        Assert.Empty(raised);
        Assert.True(manager.IsInterstitialStaticAvailable("menu"));
    }
}
