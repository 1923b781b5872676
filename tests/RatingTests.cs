/*
 * Checks premium-only visibility and the rating flow. The rate-me dialog opens after a box is
 * opened once its session and timing conditions hold, and it records either a rating or a feedback
 * mail. UIRateUs reads its store id from a lookup served out of a temporary folder.
 * BuildRatingScene builds the GUI with the rating dialog and a box-reward pop-up, and the tests
 * call it again after each Relaunch.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using AlleTro;
using PremiumSystem;
using UnityEngine;
using Xunit;

public class RatingTests : SceneTest
{
    [Fact]
    public void PremiumOnlyObjectsStayHiddenWhileNoOneSignsIn()
    {
        new GameObject("Premium").AddComponent<PremiumPlayerController>();
        var badge = new GameObject("Premium Badge");
        badge.AddComponent<EnableOnlyForPremiumUsers>();

        // With no one signed in, after ten frames the badge is hidden and IsPremiumPlayer is
        // false.
        Host.Step(10);

        Assert.False(badge.activeSelf);
        Assert.False(PremiumPlayerController.IsPremiumPlayer);
    }

    private static RateMePanel BuildRatingScene(out GUIManager gui)
    {
        new GameObject("Settings").AddComponent<GoogleSheetGameSettings>();
        var box = Gui.Prefab<BoxRewardPopUpController>("Box Reward");
        // The box has a single possible reward of 5 coins.
        Host.Set(box, "possibleRewards", new[] { new ShopCharacter.BoxItemInfo { item = ShopCharacter.BoxItem.Coin, amount = 5 } });
        var prefab = Gui.Prefab<RateMePanel>("RatingDialog");
        foreach (string panel in new[] { "MainPanel", "FeedbackPanel", "RatingPanel" })
        {
            GameObject child = Gui.Field<GameObject>(prefab, panel);
            child.AddComponent<TweenScale>().enabled = false;
            child.AddComponent<TweenAlpha>().enabled = false;
        }
        gui = Gui.Build(new[] { Gui.Section("Main", "Main Menu") }, new PanelController[] { Gui.Prefab<MainMenuPanelController>("Main Menu") },
            new PopUpController[] { prefab, box });
        Host.Step(2);
        return gui.GetComponentInChildren<RateMePanel>();
    }

    [Fact]
    public void TheRatingDialogOpensOnTheSecondSessionAfterABoxIsOpenedInACalmMomentAndRecordsTheRating()
    {
        BuildRatingScene(out GUIManager gui);
        Host.Step(1, 241f);
        // In the first session, opening a box does not bring up the dialog.
        ShopCharacter.OnPlayerOpenedBox();
        Host.Step(5);
        Assert.False(gui.IsPopUpActive("RatingDialog"));

        Relaunch();
        RateMePanel panel = BuildRatingScene(out gui);
        // The relaunch counts as the second session.
        Assert.Equal(2, PlayerPrefs.GetInt("RateNumSessions", 0));
        Host.Step(1, 241f);
        // Opening and closing the box-reward pop-up is the trigger here. The sleep and the extra
        // frames give the dialog time to appear after a delay.
        gui.OpenPopUpWithId("Box Reward");
        Host.Step();
        gui.CloseActivePopUp();
        Host.Step();
        Thread.Sleep(400);
        Host.Step(2);
        Assert.True(gui.IsPopUpActive("RatingDialog"));

        // Rating closes the dialog, makes one store rate request, logs the event through the
        // bridge and sets RateMeCompleted.
        panel.Rate();
        Host.Run(1f);

        Assert.False(gui.IsPopUpActive("RatingDialog"));
        Assert.Equal(1, UniRate.Instance.RateRequests);
        Assert.Equal("logEventGoogleAnalytics|PopUpRating|Yes_Yes|MagicBox_1_0", Bridge.Calls[^1]);
        Assert.Equal(1, PlayerPrefs.GetInt("RateMeCompleted", 0));
    }

    [Fact]
    public void APostponedRatingWaitsForItsPeriodAndFeedbackGoesByMail()
    {
        RateMePanel panel = BuildRatingScene(out GUIManager gui);
        // A first-play date three days back, saved before the relaunch, lets the first box of the
        // next session open the dialog.
        PlayerPrefs.SetString("RateMeFirstPlayDate", DateTime.Now.AddDays(-3).ToString());
        PlayerPrefs.Save();
        Relaunch();
        panel = BuildRatingScene(out gui);
        Host.Step(2);
        ShopCharacter.OnPlayerOpenedBox();
        Host.Step();
        Thread.Sleep(400);
        Host.Step(2);
        Assert.True(gui.IsPopUpActive("RatingDialog"));

        // Feedback sends a mail through the bridge and sets RateMePosponed. A box opened right
        // after does not reopen the dialog.
        panel.Feedback();
        Host.Run(1f);

        Assert.Contains(Bridge.Calls, call => call.StartsWith("sendMail|Feedback about Runner"));
        Assert.Equal(1, PlayerPrefs.GetInt("RateMePosponed", 0));
        ShopCharacter.OnPlayerOpenedBox();
        Thread.Sleep(400);
        Host.Step(3);
        Assert.False(gui.IsPopUpActive("RatingDialog"));
    }

    /// <summary>
    /// Reads the private static appID of UIRateUs through reflection.
    /// </summary>
    private static int StoreId() => (int)typeof(UIRateUs).GetField("appID", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

    [Fact]
    public void TheStoreIdComesFromTheLookupAndStaysZeroWhenItFails()
    {
        // Each run serves its own new, empty temp folder, and the server's host and port are put
        // into UNITY_WWW_HOST until the end of the test.
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string url = Serve(folder, out SheetServer server);
        Environment.SetEnvironmentVariable("UNITY_WWW_HOST", new Uri(url).Authority);
        using (server)
        {
            new GameObject("Rate").AddComponent<UIRateUs>();
            Host.Step(20);
            Thread.Sleep(200);
            Host.Step(5);
            // With no lookup file, the id stays 0.
            Assert.Equal(0, StoreId());

            // Once lookup.json holds a result with trackId 123456, a new UIRateUs picks it up, and
            // StepUntil waits for that.
            File.WriteAllText(Path.Combine(folder, "lookup.json"), @"{""resultCount"": 1, ""results"": [{""trackId"": 123456}]}");
            new GameObject("Rate").AddComponent<UIRateUs>();
            StepUntil(() => StoreId() == 123456);
        }
        Environment.SetEnvironmentVariable("UNITY_WWW_HOST", null);
    }
}
