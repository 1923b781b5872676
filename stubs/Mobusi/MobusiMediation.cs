// Stand-in for the Mobusi ad mediation SDK, an ad network that serves no real ads: a fetch makes
// an ad of that type ready at once; showing a ready ad reports OnShow, then a frame later OnReward
// for a rewarded video, then a frame later OnClose; showing one that is not ready reports OnError.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public interface MobusiMediationDelegate
{
    void OnClick(MobusiMediation.AdTypes adType, string provider, string zoneId);
    void OnClose(MobusiMediation.AdTypes adType, string provider, string zoneId);
    void OnError(string description, MobusiMediation.AdTypes type, string zoneId);
    void OnMediationLoaded(MobusiMediation.AdTypes adType);
    void OnReward(MobusiMediation.AdTypes adType, string provider, string zoneId);
    void OnShow(MobusiMediation.AdTypes adType, string provider, string zoneId);
}

public static class MobusiMediation
{
    public enum AdTypes
    {
        Interstitial,
        Video,
        RewardedVideo
    }

    private const string Provider = "stand-in";
    private static readonly HashSet<AdTypes> ready = new HashSet<AdTypes>();
    private static MobusiMediationDelegate listener;
    private static AdPlayer player;

    private class AdPlayer : MonoBehaviour { }

    public static void InitWithAppId(string appId, MobusiMediationDelegate mediationDelegate)
    {
        listener = mediationDelegate;
        ready.Clear();
    }

    /// <summary>The network's test suite, which the stand-in does not have.</summary>
    public static void InitTest(string appId) { }

    public static void FetchInterstitialAd() => ready.Add(AdTypes.Interstitial);
    public static void FetchVideoAd() => ready.Add(AdTypes.Video);
    public static void FetchRewardedVideoAd() => ready.Add(AdTypes.RewardedVideo);

    public static bool isInterstitialReady() => ready.Contains(AdTypes.Interstitial);
    public static bool isVideoReady() => ready.Contains(AdTypes.Video);
    public static bool isRewardedVideoReady() => ready.Contains(AdTypes.RewardedVideo);

    public static void ShowInterstitialWithZone(string zoneId) => show(AdTypes.Interstitial, zoneId);
    public static void ShowVideoInterstitialWithZone(string zoneId) => show(AdTypes.Video, zoneId);
    public static void ShowVideoRewardedWithZone(string zoneId) => show(AdTypes.RewardedVideo, zoneId);

    private static void show(AdTypes type, string zoneId)
    {
        if (!ready.Remove(type))
        {
            listener.OnError("No ad ready", type, zoneId);
            return;
        }
        if (player == null) player = new GameObject("MobusiMediation").AddComponent<AdPlayer>();
        player.StartCoroutine(play(type, zoneId));
    }

    private static IEnumerator play(AdTypes type, string zoneId)
    {
        listener.OnShow(type, Provider, zoneId);
        yield return null;
        if (type == AdTypes.RewardedVideo)
        {
            listener.OnReward(type, Provider, zoneId);
            yield return null;
        }
        listener.OnClose(type, Provider, zoneId);
    }
}
