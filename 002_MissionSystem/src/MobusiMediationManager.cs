/// <summary>
/// Adapts the MobusiMediation SDK to AdMediationManager. Construction initializes the SDK with this
/// object as its delegate. Fetch and availability calls pass straight to SDK calls for each ad
/// type, and show calls use the tag as the zone. SDK callbacks are converted to the generic AdType
/// and forwarded through the base raise methods, so subscribers receive them as queued events.
/// After a close, a fetch of the same type starts before the close event is queued.
/// </summary>
public class MobusiMediationManager : AdMediationManager, MobusiMediationDelegate
{
    #region Public API

    public MobusiMediationManager(AdMediationSettings mediationSettings) : base(mediationSettings)
    {
        MobusiMediation.InitWithAppId(mediationSettings.MobusiAppId, this);
    }

    #endregion

    #region AdMediationManager implementation

    /// <summary>
    /// The tag is not passed to the SDK; fetches are made per ad type only.
    /// </summary>
    public override void FetchInterstitialStatic(string tag)
    {
        MobusiMediation.FetchInterstitialAd();
    }

    public override void FetchInterstitialVideo(string tag)
    {
        MobusiMediation.FetchVideoAd();
    }

    public override void FetchRewardedVideo(string tag)
    {
        MobusiMediation.FetchRewardedVideoAd();
    }

    public override bool IsInterstitialStaticAvailable(string tag)
    {
        return MobusiMediation.isInterstitialReady();
    }

    public override bool IsInterstitialVideoAvailable(string tag)
    {
        return MobusiMediation.isVideoReady();
    }

    public override bool IsRewardedVideoAvailable(string tag)
    {
        return MobusiMediation.isRewardedVideoReady();
    }

    public override void ShowInterstitialStatic(string tag)
    {
        // When nothing is ready, this only starts a fetch and shows nothing. No failure event is
        // raised, so the caller has to try again.
        if (IsInterstitialStaticAvailable(tag))
        {
            MobusiMediation.ShowInterstitialWithZone(tag);
        }
        else
        {
            FetchInterstitialStatic(tag);
        }
    }

    public override void ShowInterstitialVideo(string tag)
    {
        if(IsInterstitialVideoAvailable(tag))
        {
            MobusiMediation.ShowVideoInterstitialWithZone(tag);
        }
        else
        {
            FetchInterstitialVideo(tag);
        }
    }

    public override void ShowRewardedVideo(string tag)
    {
        // Unlike the interstitial shows, this calls the SDK without checking availability first.
        MobusiMediation.ShowVideoRewardedWithZone(tag);
    }

    public override void ShowTestSuite()
    {
        MobusiMediation.InitTest(mediationSettings.MobusiAppId);
    }

    #endregion

    #region MobusiMediationDelegate implementation

    public void OnClick(MobusiMediation.AdTypes adType, string provider, string zoneId)
    {}

    public void OnClose(MobusiMediation.AdTypes adType, string provider, string zoneId)
    {
        // Starts a replacement fetch before queuing the close event.
        FetchAdOfType(getGenericTypeCorrespondingTo(adType), zoneId);
        raiseAdClosedEvent(getGenericTypeCorrespondingTo(adType), zoneId);
    }

    public void OnError(string description, MobusiMediation.AdTypes type, string zoneId)
    {
        // A rewarded video error is reported as an incomplete reward, so it reaches
        // OnRewardedVideoIncompleted instead of OnAdFailed.
        if(type == MobusiMediation.AdTypes.RewardedVideo)
        {
            raiseRewardedIncompletedEvent(zoneId);
        }
        else
        {
            raiseAdFailedEvent(getGenericTypeCorrespondingTo(type), zoneId);
        }
    }

    public void OnMediationLoaded(MobusiMediation.AdTypes adType)
    {}

    public void OnReward(MobusiMediation.AdTypes adType, string provider, string zoneId)
    {
        raiseRewardedCompletedEvent(zoneId);
    }

    public void OnShow(MobusiMediation.AdTypes adType, string provider, string zoneId)
    {
        raiseAdShownEvent(getGenericTypeCorrespondingTo(adType), zoneId);
    }

    #endregion

    #region Private utils

    /// <summary>
    /// Interstitial and Video map one to one. Every other SDK type, RewardedVideo included, becomes
    /// AdType.RewardedVideo.
    /// </summary>
    private static AdType getGenericTypeCorrespondingTo(MobusiMediation.AdTypes adType)
    {
        switch (adType) {
            case MobusiMediation.AdTypes.Interstitial:
                return AdType.InterstitialStatic;
            case MobusiMediation.AdTypes.Video:
                return AdType.InterstitialVideo;
            default :
                return AdType.RewardedVideo;
        }
    }

    #endregion
}
