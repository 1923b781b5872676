/*
 * Builds a main menu with a score panel and three reward pop-ups, opens each one, and checks, in
 * order, every call recorded by Bridge.
 */
using AlleTro;
using UnityEngine;
using Xunit;

public class AnalyticsTests : SceneTest
{
    [Fact]
    public void ScreensMenusScoresSafesAndMissionRewardsReachTheBridge()
    {
        new GameObject("Analytics").AddComponent<AnalyticsManager>();
        var box = Gui.Prefab<BoxRewardPopUpController>("Box Reward");
        // The safe has one possible reward, 100 coins, so its log lines are fixed.
        Host.Set(box, "possibleRewards", new[] { new ShopCharacter.BoxItemInfo { item = ShopCharacter.BoxItem.Coin, amount = 100 } });
        GUIManager gui = Gui.Build(new[] { Gui.Section("Main", "Main Menu", "Score") },
            new PanelController[] { Gui.Prefab<MainMenuPanelController>("Main Menu"), Gui.Prefab<ScorePanelCotnroller>("Score") },
            new PopUpController[] { box, Gui.Prefab<DailyMissionRewardPopUpController>("Daily Reward"), Gui.Prefab<WeeklyMissionRewardPopUpController>("Weekly Reward") });
        Host.Step(2);
        gui.OpenPopUpWithIdWithoutClosePanel("Box Reward");
        // Each mission pop-up is given its reward before it opens.
        gui.GetComponentInChildren<DailyMissionRewardPopUpController>().Reward = new DailyMission.Reward { item = DailyMission.RewardType.Bill, amount = 20 };
        gui.OpenPopUpWithIdWithoutClosePanel("Daily Reward");
        gui.GetComponentInChildren<WeeklyMissionRewardPopUpController>().Reward = new WeeklyChallenge.Reward { item = WeeklyChallenge.RewardType.Coin, amount = 50 };
        gui.OpenPopUpWithIdWithoutClosePanel("Weekly Reward");
        gui.OpenPanelWithId("Score");

        // The six-part amounts put coins first and bucks second. The balance after the weekly and
        // daily lines still reads 100 coins. The weekly pop-up's lines come before the daily
        // one's, although the daily pop-up was opened first.
        Assert.Equal(new[]
        {
            "logEventGoogleAnalytics|MainMenu|Start|Start",
            "logScreenGoogleAnalytics|Main Menu",
            "logEventGoogleAnalytics|Safe|Video|Coins_100",
            "logEventGoogleAnalytics|BalanceChange_Earned|Safe_100_0_0_0_0_0|100_0_0_0_0_0",
            "logEventGoogleAnalytics|BalanceChange_Earned|Collect_Reward_50_0_0_0_0_0|100_0_0_0_0_0",
            "logEventGoogleAnalytics|MissionCompleted|Weekly|Coins_50",
            "logEventGoogleAnalytics|BalanceChange_Earned|Daily_Reward_0_20_0_0_0_0|100_0_0_0_0_0",
            "logEventGoogleAnalytics|MissionCompleted|Daily|Bucks_20",
            "logEventGoogleAnalytics|Score|0|0",
            "logScreenGoogleAnalytics|Score"
        }, Bridge.Calls);
    }
}
