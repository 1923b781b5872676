/*
 * Base class for ad network adapters. Subclasses implement the fetch, availability and show calls
 * for each ad type, and report network callbacks through the protected raise methods. Each raise
 * stores an event record in a queue and registers executeNextPendingEvent with
 * TimerManager.NotifyOnNextFrame. Each dispatch takes one record in raise order and invokes the
 * matching public event. Handlers therefore run from the timer rather than inside the network
 * callback that raised them.
 */
using AlleTro.Timer;
using System;
using System.Collections.Generic;

public abstract class AdMediationManager
{
    #region Protected fields

    protected AdMediationSettings mediationSettings;

    #endregion

    #region Private fields

    /// <summary>
    /// Each enqueue registers exactly one dispatch, and each dispatch removes exactly one entry.
    /// The queue stays in step only if every registered call runs once.
    /// </summary>
    private Queue<AdEventInfo> pendingEventsInfo;

    #endregion

    #region Private types

    /// <summary>
    /// Snapshot of one raised event. For reward results the AdType field is filled in but never
    /// read by dispatch.
    /// </summary>
    private struct AdEventInfo
    {
        #region Public fields

        public AdEventType Event;
        public AdType AdType;
        public string Tag;
        #endregion

        #region Constructors

        public AdEventInfo(AdEventType adEvent, AdType adType, string tag)
        {
            Event = adEvent;
            AdType = adType;
            Tag = tag;
        }

        /// <summary>
        /// Reward results carry no ad type of their own, so RewardedVideo is filled in. The
        /// global:: prefix is needed because inside the struct the field named AdType hides the
        /// enum.
        /// </summary>
        public AdEventInfo(AdEventType adEvent, string tag) : this(adEvent, global::AdType.RewardedVideo, tag) {}

        #endregion
    }

    #endregion

    #region Delegate types

    public delegate void AdDisplayEventHandler(AdType adType, string tag);
    public delegate void RewardedResultEventHandler(string tag);

    #endregion

    #region Abstract methods

    public abstract bool IsInterstitialStaticAvailable(string tag);
    public abstract bool IsInterstitialVideoAvailable(string tag);
    public abstract bool IsRewardedVideoAvailable(string tag);

    public abstract void FetchInterstitialStatic(string tag);
    public abstract void FetchInterstitialVideo(string tag);
    public abstract void FetchRewardedVideo(string tag);

    public abstract void ShowInterstitialStatic(string tag);
    public abstract void ShowInterstitialVideo(string tag);
    public abstract void ShowRewardedVideo(string tag);
    public abstract void ShowTestSuite();

    #endregion
    #region Public API

    public AdMediationManager(AdMediationSettings mediationSettings)
    {
        this.mediationSettings = mediationSettings;
        pendingEventsInfo = new Queue<AdEventInfo>();
    }

    /// <summary>
    /// Routes a generic ad type to the subclass fetch method. A value outside the three cases does
    /// nothing.
    /// </summary>
    public void FetchAdOfType(AdType adTpye, string tag)
    {
        switch(adTpye)
        {
            case AdType.InterstitialStatic:
                FetchInterstitialStatic(tag);
                break;
            case AdType.InterstitialVideo:
                FetchInterstitialVideo(tag);
                break;
            case AdType.RewardedVideo:
                FetchRewardedVideo(tag);
                break;
        }
    }

    #endregion

    #region Protected API utils

    protected void raiseAdShownEvent(AdType adType, string tag)
    {
        queuePendingEvent(new AdEventInfo(AdEventType.Show, adType, tag));
    }

    protected void raiseAdClosedEvent(AdType adType, string tag)
    {
        queuePendingEvent(new AdEventInfo(AdEventType.Close, adType, tag));
    }

    protected void raiseAdFailedEvent(AdType adType, string tag)
    {
        queuePendingEvent(new AdEventInfo(AdEventType.Fail, adType, tag));
    }

    protected void raiseRewardedIncompletedEvent(string tag)
    {
        queuePendingEvent(new AdEventInfo(AdEventType.RewardIncomplete, tag));
    }

    protected void raiseRewardedCompletedEvent(string tag)
    {
        queuePendingEvent(new AdEventInfo(AdEventType.RewardComplete, tag));
    }

    #endregion

    #region Events

    /// <summary>
    /// Every event starts with an empty lambda, so dispatch can invoke it without a null check even
    /// when nobody has subscribed.
    /// </summary>
    public event AdDisplayEventHandler OnAdShown = (adType, tag) => {};
    public event AdDisplayEventHandler OnAdClosed = (adType, tag) => { };
    public event AdDisplayEventHandler OnAdFailed = (adType, tag) => { };

    public event RewardedResultEventHandler OnRewardedVideoIncompleted = (tag) => { };
    public event RewardedResultEventHandler OnRewardedVideoCompleted = (tag) => { };

    #endregion

    #region Private utils

    /// <summary>
    /// Ordering matters here: the record must be queued before the dispatch is registered, because
    /// the dispatch dequeues without checking whether the queue is empty.
    /// </summary>
    private void queuePendingEvent(AdEventInfo eventInfo)
    {
        pendingEventsInfo.Enqueue(eventInfo);
        TimerManager.Instance.NotifyOnNextFrame(executeNextPendingEvent);
    }

    private void executeNextPendingEvent()
    {
        // Records come out in raise order. For example, if a show and then a close are raised,
        // OnAdShown fires before OnAdClosed.
        AdEventInfo eventInfo = pendingEventsInfo.Dequeue();
        switch(eventInfo.Event)
        {
            case AdEventType.Show:
                OnAdShown(eventInfo.AdType, eventInfo.Tag);
                break;
            case AdEventType.Close:
                OnAdClosed(eventInfo.AdType, eventInfo.Tag);
                break;
            case AdEventType.Fail:
                OnAdFailed(eventInfo.AdType, eventInfo.Tag);
                break;
            // Reward events hand subscribers only the tag, not an ad type.
            case AdEventType.RewardComplete:
                OnRewardedVideoCompleted(eventInfo.Tag);
                break;
            case AdEventType.RewardIncomplete:
                OnRewardedVideoIncompleted(eventInfo.Tag);
                break;
        }
    }

    #endregion
}
