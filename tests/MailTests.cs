using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AlleTro;
using MailSystem;
using UnityEngine;
using Xunit;

public class MailTests : SceneTest
{
    private GUIManager gui;
    private MailSystemOfferController[] offers;
    private MailSystemRewardPopUpController popUp;

    /// <summary>The mail system's scene: its sheet, its controller, and the GUI with the mail panel and the reward pop-up.</summary>
    private void BuildMailScene()
    {
        new GameObject("Mail Sheet").AddComponent<GSMailSystem>();
        new GameObject("Mail").AddComponent<MailSystemController>();
        var panel = Gui.Prefab<MailSystemPanelController>("Mail System");
        GameObject container = Gui.Field<GameObject>(panel, "offersContainer");
        Host.Set(panel, "offers", Enumerable.Range(0, 6).Select(i => Host.AddWired<MailSystemOfferController>(Gui.Child(container, "Offer " + i))).ToArray());
        Host.Set(panel, "rewardSprites", Enum.GetValues<OfferRewardType>()
            .Select(type => new MailSystemPanelController.RewardSprite { ItemType = type, IconName = "icon_" + type, ShadowIconName = "shadow_" + type }).ToArray());
        var bar = Gui.Field<MailSystemProgressBar>(panel, "progressBar");
        Host.Set(bar, "progressSpeed", 2f);
        Host.Set(bar, "goals", Enumerable.Range(0, 3).Select(i => new MailSystemProgressBar.GoalBarValues
        {
            PieceSprite = Gui.Child(bar.gameObject, "Piece").AddComponent<UISprite>(),
            CircleSprite = Gui.Child(bar.gameObject, "Circle").AddComponent<UISprite>(),
            TickSprite = Gui.Child(bar.gameObject, "Tick").AddComponent<UISprite>(),
            PieceLabel = Gui.Child(bar.gameObject, "Piece Label").AddComponent<UILabel>(),
            AmountLabel = Gui.Child(bar.gameObject, "Amount").AddComponent<UILabel>(),
            InitPos = i / 3f,
            EndPos = (i + 1) / 3f,
            Tweeners = new UITweener[0]
        }).ToArray());
        var reward = Gui.Prefab<MailSystemRewardPopUpController>("Mail System Reward");
        EventDelegate.Set(Gui.Field<UIButton>(reward, "claimButton").onClick, reward.OnClaimButtonClicked);
        EventDelegate.Set(Gui.Field<UIButton>(reward, "claimX2Button").onClick, reward.OnClaimButtonClicked);
        EventDelegate.Set(Gui.Field<UIButton>(reward, "x2Button").onClick, reward.OnX2ButtonClicked);
        gui = Gui.Build(new[] { Gui.Section("Main", "Main Menu", "Mail System") },
            new PanelController[] { Gui.Prefab<MainMenuPanelController>("Main Menu"), panel }, new PopUpController[] { reward });
        Host.Step(2);
        offers = Gui.Field<MailSystemOfferController[]>(gui.GetComponentInChildren<MailSystemPanelController>(), "offers");
        popUp = gui.GetComponentInChildren<MailSystemRewardPopUpController>();
    }

    /// <summary>Leaves a copy of the mail sheet with these cooldowns, as the last online answer would have.</summary>
    private static void CacheMailSheetWithCooldowns(int cancel, int accept)
    {
        string sheet = File.ReadAllText(Path.Combine(BundledSheets, "robber-data", "MailSystem_LIVE.json"));
        CacheSheet("MailSystem_LIVE", sheet.Replace(@"{""1"": ""300""}", $@"{{""1"": ""{cancel}""}}").Replace(@"{""1"": ""600""}", $@"{{""1"": ""{accept}""}}"));
    }

    [Fact]
    public void ANewPlayerSeesSixOffersRolledFromTheSheetsWeights()
    {
        BuildMailScene();
        gui.OpenPanelWithId("Mail System");

        Assert.All(offers, offer =>
        {
            Assert.Equal(MailSystemOfferController.OfferStatus.ShowingReward, offer.Status);
            Assert.True(offer.FreeButton.gameObject.activeSelf && offer.SkipButton.gameObject.activeSelf);
            Assert.False(offer.ClaimButton.gameObject.activeSelf);
            Assert.Equal("icon_" + offer.RewardType, Gui.Field<UISprite>(offer, "rewardSprite").spriteName);
        });
        int[] allowed = { 1, 2, 3, 100, 250, 500 };
        Assert.All(offers, offer => Assert.Contains(offer.Amount, offer.RewardType == OfferRewardType.Buck ? new[] { 2, 5 } : allowed));
        Assert.Equal(6, MailSystemContainer.Instance.Probs.Count);
        Assert.Equal(100, MailSystemContainer.Instance.Probs.Sum(prob => prob.RewardProb));
    }

    [Fact]
    public void ASkippedOfferCountsDownItsCooldownThenRollsANewReward()
    {
        CacheMailSheetWithCooldowns(2, 600);
        BuildMailScene();
        gui.OpenPanelWithId("Mail System");

        Gui.Tap(offers[3].SkipButton);

        Assert.Equal(MailSystemOfferController.OfferStatus.ShowingTimerBecauseSkip, offers[3].Status);
        Assert.True(Gui.Field<GameObject>(offers[3], "timerContainer").activeSelf);
        Assert.Matches(new Regex(@"^0m0[12]s$"), Gui.Field<UILabel>(offers[3], "timerLabel").text);
        Assert.Equal("icon_Question", Gui.Field<UISprite>(offers[3], "rewardSprite").spriteName);
        Assert.StartsWith("logEventGoogleAnalytics|MailSystem|MailDeleted|", Bridge.Calls[^1]);
        StepUntil(() => offers[3].Status == MailSystemOfferController.OfferStatus.ShowingReward);
        Assert.True(offers[3].FreeButton.gameObject.activeSelf);
    }

    [Fact]
    public void AWatchedOfferWaitsForClaimAndItsPopUpGivesTheRewardDoubledWithX2()
    {
        BuildMailScene();
        gui.OpenPanelWithId("Mail System");
        MailSystemOfferController offer = offers[0];

        Gui.Tap(offer.FreeButton);
        Host.Step(3);

        Assert.Equal(MailSystemOfferController.OfferStatus.WaitingForClaim, offer.Status);
        Assert.Equal(1, MailSystemContainer.Instance.PartialProgress);
        Assert.Equal($"logEventGoogleAnalytics|MailSystem|Mail|{offer.RewardType}_{offer.Amount}_1_NR_0", Bridge.Calls[^1]);
        Host.Run(1f);
        Assert.Equal(1 / 9f, Gui.Field<UISlider>(Gui.Field<MailSystemProgressBar>(gui.GetComponentInChildren<MailSystemPanelController>(), "progressBar"), "progressBar").value, 3);

        Gui.Tap(offer.ClaimButton);
        Host.Run(0.6f);
        Assert.True(gui.IsPopUpActive("Mail System Reward"));
        Assert.Equal(MailSystemOfferController.OfferStatus.ShowingTimerBecauseClaim, offer.Status);
        Gui.Tap(Gui.Field<UIButton>(popUp, "x2Button"));
        Host.Step(3);
        Assert.Equal("x" + offer.Amount * 2, Gui.Field<UILabel>(popUp, "amountLabel").text);
        Gui.Tap(Gui.Field<UIButton>(popUp, "claimX2Button"));
        Host.Run(1.6f);

        Assert.Equal(offer.Amount * 2, Wallet(offer.RewardType));
        Assert.False(gui.IsPopUpActive("Mail System Reward"));
        Assert.Equal(2, MailSystemContainer.Instance.PartialProgress);

        UnityEngine.Object.Destroy(popUp.gameObject);
        int amount = MailSystemCurrentReward.Instance.Amount;
        AdsManager.OnMailSystemX2ViewAdCompleted();
        Assert.Equal(amount, MailSystemCurrentReward.Instance.Amount);
    }

    [Fact]
    public void TheRewardPopUpPaysEachRewardTypeIntoItsWallet()
    {
        BuildMailScene();
        foreach (OfferRewardType type in new[] { OfferRewardType.Coin, OfferRewardType.Buck, OfferRewardType.Token, OfferRewardType.Nitro, OfferRewardType.Shield, OfferRewardType.Multiplier })
        {
            MailSystemCurrentReward.Instance.RewardType = type;
            MailSystemCurrentReward.Instance.Amount = 7;
            gui.OpenPopUpWithIdWithoutClosePanel("Mail System Reward");
            Gui.Tap(Gui.Field<UIButton>(popUp, "claimButton"));
            Host.Run(0.6f);
        }

        Assert.All(Enum.GetValues<OfferRewardType>().Where(type => type != OfferRewardType.Question), type => Assert.Equal(7, Wallet(type)));
    }

    private static int Wallet(OfferRewardType type) => type switch
    {
        OfferRewardType.Coin => GameData.LoadCoinsAmount(),
        OfferRewardType.Buck => GameData.LoadBucksAmount(),
        OfferRewardType.Token => GameData.LoadTokens(),
        OfferRewardType.Nitro => PlayerPrefs.GetInt("Impulses", 0),
        OfferRewardType.Shield => PlayerPrefs.GetInt("Shields", 0),
        _ => PlayerPrefs.GetInt("FullMultipliers", 0)
    };

    [Fact]
    public void AReachedGoalPaysPiecesWhileNeededElseTheirEquivalentAndTheLastBarRepeats()
    {
        new GameObject("Mail Sheet").AddComponent<GSMailSystem>();
        MailSystemContainer mail = MailSystemContainer.Instance;
        mail.InitMailSystem();

        for (int i = 0; i < 3; i++) mail.IncrementProgress();
        Assert.Equal(2, PiecesManager.Instance.GetPiecesAmountOfType(Purchases.CurrencyType.CommonPiece));
        Assert.Equal(new[] { 0, 1 }, new[] { mail.PartialProgress, mail.IGoal });

        PiecesManager.Instance.TotalPiecesNeeded[Purchases.CurrencyType.RarePiece] = 0;
        for (int i = 0; i < 5; i++) mail.IncrementProgress();
        Assert.Equal(0, PiecesManager.Instance.GetPiecesAmountOfType(Purchases.CurrencyType.RarePiece));
        Assert.Equal(2, GameData.LoadBucksAmount());

        for (int i = 0; i < 8 + 4 + 6 + 10; i++) mail.IncrementProgress();
        Assert.Equal(new[] { 1, 0, 0 }, new[] { mail.IProgressBar, mail.IGoal, mail.PartialProgress });
    }

    [Fact]
    public void OffersAndTheBarAreSavedOnFocusLossAndABrokenFileGivesFreshOffers()
    {
        BuildMailScene();
        gui.OpenPanelWithId("Mail System");
        Gui.Tap(offers[1].SkipButton);
        Gui.Tap(offers[2].FreeButton);
        Host.Step(3);
        var saved = offers.Select(offer => (offer.Status, offer.RewardType, offer.Amount)).ToArray();
        DateTime skippedAt = MailSystemContainer.Instance.Offers[1].StartTime;

        Host.SetFocus(false);
        Relaunch();
        BuildMailScene();

        Assert.Equal(saved, offers.Select(offer => (offer.Status, offer.RewardType, offer.Amount)));
        Assert.Equal(skippedAt, MailSystemContainer.Instance.Offers[1].StartTime);
        Assert.Equal("icon_Question", Gui.Field<UISprite>(offers[1], "rewardSprite").spriteName);
        Assert.Equal(1, MailSystemContainer.Instance.PartialProgress);

        File.WriteAllText(Path.Combine(Application.persistentDataPath, "MailSystem.data"), "<broken");
        Relaunch();
        BuildMailScene();
        Assert.All(offers, offer => Assert.Equal(MailSystemOfferController.OfferStatus.ShowingReward, offer.Status));
        Assert.Equal(0, MailSystemContainer.Instance.PartialProgress);

        MailSystemContainer.Instance.Offers.RemoveRange(3, 3);
        new XmlMailSystemStorage().Save(MailSystemContainer.Instance);
        Relaunch();
        MailSystemContainer loaded = null;
        new XmlMailSystemStorage().Load(mail => loaded = mail);
        Assert.Equal(3, loaded.Offers.Count);
    }

    [Fact]
    public void OfflineThePanelShowsOnlyTheNoConnectionView()
    {
        BuildMailScene();
        Application.internetReachability = NetworkReachability.NotReachable;

        gui.OpenPanelWithId("Mail System");

        var panel = gui.GetComponentInChildren<MailSystemPanelController>();
        Assert.True(Gui.Field<GameObject>(panel, "noConnection").activeSelf);
        Assert.False(Gui.Field<GameObject>(panel, "offersContainer").activeSelf);
    }
}
