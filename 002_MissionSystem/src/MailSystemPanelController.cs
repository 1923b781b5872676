/*
 * Runs the mail panel, where each offer card shows a reward. The player gets the reward by
 * watching an ad and then claims it, or skips it; after either, the card waits on a timer. Start
 * binds each card to the matching offer data in MailSystemContainer and wires the card buttons to
 * this panel. A button handler stores the card index in iButton, and later callbacks such as ad
 * completion, the claim coroutine and the timer start act on that stored index. Ad completions and
 * claims advance MailSystemContainer's progress bar and are logged to Google Analytics.
 */
using CustomExtensions;
using AlleTro;
using AlleTro.Timer;
using MailSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MailSystemPanelController : PanelController
{
    [SerializeField]
    [HeaderAttribute("Mail System")]
    private MailSystemOfferController[] offers;
    [SerializeField] private MailSystemProgressBar progressBar;
    [SerializeField] private GameObject noConnection;
    [SerializeField] private GameObject offersContainer;

    [SpaceAttribute(10f)]
    [SerializeField] RewardSprite[] rewardSprites;
    [SerializeField] [SpaceAttribute(10f)] private MailSystemPanelAnimationController mailSystemPanelAnimationController;

    /// <summary>
    /// Maps reward type to sprite names; Start builds it once from rewardSprites.
    /// </summary>
    private Dictionary<OfferRewardType, string> spriteDictionary;
    private Dictionary<OfferRewardType, string> shadowSpriteDictionary;
    
    /// <summary>
    /// Index of the card whose button was last pressed. Ad callbacks arriving later use it, so it
    /// must be set before the ad starts.
    /// </summary>
    private int iButton;
    private static MailSystemPanelController instance;
    public static MailSystemPanelController Instance { get { return instance; } }
    public static Action OnPanelActivation = () => {};

    private void Start()
    {
        instance = this;
        ShopCharacter.OnMailSystemViewAdCompleted += showClaimReward;
        AdsManager.OnMailSystemViewAdCompleted += showClaimReward;
        MailSystemRewardPopUpController.OnClosePopUpIfX2Clicked += incrementBar;
        initSpritesDictionary();
        MailSystemContainer.Instance.InitMailSystem();
        this.progressBar.UpdateProgressBar(false);
        for (int i = 0; i < offers.Length; i++)
        {
            offers[i].OnFreeButtonClick = OnFreeButtonClicked;
            offers[i].OnSkipButtonClick = OnSkipButtonClicked;
            offers[i].OnClaimButtonClick = OnClaimButtonClicked;
            // Card i gets MailSystemContainer.Offers[i], so the container must hold at least as
            // many offers as there are cards.
            offers[i].Init(MailSystemContainer.Instance.Offers[i], i);
        }
    }

    protected override void openPanel()
    {
        MailSystemPanelController.OnPanelActivation();
        // Without a network the offers are hidden and the no-connection view is shown instead, and
        // the timers are not checked.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            offersContainer.SetActive(false);
            noConnection.SetActive(true);
        }
        else
        {
            noConnection.SetActive(false);
            offersContainer.SetActive(true);
            checkRewardAvailability();
            this.mailSystemPanelAnimationController.PlayInitialAnimations();
        }
    }

    private void initSpritesDictionary()
    {
        this.spriteDictionary = new Dictionary<OfferRewardType, string>();
        this.shadowSpriteDictionary = new Dictionary<OfferRewardType, string>();
        for (int i = 0; i < this.rewardSprites.Length; i++)
        {
            // A repeated ItemType in rewardSprites makes Add throw, and getIcon throws for any
            // type left out.
            this.spriteDictionary.Add(this.rewardSprites[i].ItemType, this.rewardSprites[i].IconName);
            this.shadowSpriteDictionary.Add(this.rewardSprites[i].ItemType, this.rewardSprites[i].ShadowIconName);
        }
    }

    private void checkRewardAvailability()
    {
        for (int i = 0; i < offers.Length; i++)
        {
            // Only cards waiting on a timer are touched. When their time has come a new reward is
            // generated; otherwise the timer display is refreshed, keeping the skip flag.
            if (offers[i].Status == MailSystemOfferController.OfferStatus.ShowingTimerBecauseClaim || offers[i].Status == MailSystemOfferController.OfferStatus.ShowingTimerBecauseSkip)
            {
                if (offers[i].IsNextRewardTime())
                    offers[i].GenerateReward(i);
                else
                    offers[i].SetShowTimerStatus(i, offers[i].Status == MailSystemOfferController.OfferStatus.ShowingTimerBecauseSkip ? true : false);
            }
        }
    }

    private void showClaimReward()
    {
        int iGoal = MailSystemContainer.Instance.IGoal;
        MailSystemBar bar = MailSystemContainer.Instance.Bars[MailSystemContainer.Instance.IProgressBar];
        // Total progress adds this step, the partial progress within the current goal and the full
        // length of every earlier goal. Example: goal lengths 3 and 5, IGoal 1 and PartialProgress
        // 2 give 2 + 1 + 3 = 6.
        int totalProgress = MailSystemContainer.Instance.PartialProgress + 1;
        for (int i = 0; i < iGoal; i++)
        {
            totalProgress += bar.Goals[i].EndValue;
        }

        offers[this.iButton].SetWaitingForClaimStatus(this.iButton);
        MailSystemContainer.Instance.IncrementProgress();
        this.progressBar.UpdateProgressBar(true);
        // The goal index and bar are read before IncrementProgress. If PartialProgress reads 0
        // afterwards, that goal's label and reward amount are logged; otherwise NR and 0. Example:
        // a Coin offer of 100 at total 6 with no goal reached logs "Coin_100_6_NR_0".
        string goalLabel = MailSystemContainer.Instance.PartialProgress == 0 ? bar.Goals[iGoal].AnalyticsType() : "NR";
        int rewardCount = goalLabel == "NR" ? 0 : bar.Goals[iGoal].RewardAmount;
        string description = offers[this.iButton].RewardType.ToString() + "_" + offers[this.iButton].Amount.ToString()
            + "_" + totalProgress.ToString() + "_" + goalLabel + "_" + rewardCount.ToString();
        Bridge.logEventGoogleAnalytics("MailSystem", "Mail", description);
    }

    private void startTimer(bool skip)
    {
        offers[this.iButton].SetStartTimerStatus(this.iButton, skip);
        checkRewardAvailability();
    }

    private void incrementBar()
    {
        // Waits one second so the pop-up can close before the bar moves.
        StartCoroutine(waitForClosePopUp());
    }

    private IEnumerator waitForClosePopUp()
    {
        yield return new WaitForSeconds(1f);
        MailSystemContainer.Instance.IncrementProgress();
        this.progressBar.UpdateProgressBar(true);
    }

    public string getIcon(OfferRewardType type)
    {
        return spriteDictionary[type];
    }

    public string getShadowIcon(OfferRewardType type)
    {
        return this.shadowSpriteDictionary[type];
    }

    private IEnumerator waitForTweeners()
    {
        // Half a second lets the claim tweeners play before the timer starts and the reward pop-up
        // opens.
        yield return new WaitForSeconds(0.5f);
        startTimer(false);
        Singleton<GUIManager>.Instance.OpenPopUpWithIdWithoutClosePanel("Mail System Reward");
    }

    public void OnFreeButtonClicked()
    {
        // The pressed card is found by matching its button to UIButton.current.
        this.iButton = offers.FindIndex(b => b.FreeButton == UIButton.current);
        ShopCharacter.Instance.MailSystemAd("mail-system");
    }

    public void OnSkipButtonClicked()
    {
        this.iButton = offers.FindIndex(b => b.SkipButton == UIButton.current);
        startTimer(true);
        Bridge.logEventGoogleAnalytics("MailSystem", "MailDeleted", offers[this.iButton].RewardType.ToString());
    }

    public void OnClaimButtonClicked()
    {
        this.iButton = offers.FindIndex(b => b.ClaimButton == UIButton.current);
        // The reward is copied to MailSystemCurrentReward for the reward pop-up to read.
        MailSystemCurrentReward.Instance.RewardType = offers[iButton].RewardType;
        MailSystemCurrentReward.Instance.Amount = offers[iButton].Amount;
        for (int i = 0; i < offers[this.iButton].Tweeners.Length; i++)
        {
            offers[this.iButton].Tweeners[i].PlayFromBeginning();
        }
        StartCoroutine(waitForTweeners());
    }

    [Serializable]
    public class RewardSprite
    {
        public OfferRewardType ItemType;
        [Sprite] public string IconName;
        [Sprite] public string ShadowIconName;
    }
}
