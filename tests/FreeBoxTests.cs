/*
 * Walks the free box controller through a period of two boxes with a wait between them, checking
 * the bottom bar's countdown text and its alert. Times are faked by writing UTC tick counts into
 * PlayerPrefs and then running just over a second so that the bar shows them.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FreeBoxTests : SceneTest
{
    [Fact]
    public void FreeBoxesAreLimitedPerPeriodWithAWaitBetweenThemCountedDownOnTheBottomBar()
    {
        var freeBox = new GameObject("Free Box").AddComponent<FreeBoxController>();
        freeBox.maxFreeBoxes = 2;
        freeBox.freeBoxWaitPeriod = 10;
        freeBox.freeBoxResetPeriod = 24;
        var box = Gui.Prefab<BoxRewardPopUpController>("Box Reward");
        Host.Set(box, "possibleRewards", new[] { new ShopCharacter.BoxItemInfo { item = ShopCharacter.BoxItem.Shield, amount = 2 } });
        GUIManager gui = Gui.Build(new[] { Gui.Section("Gacha", "Buy Box") }, new PanelController[] { Gui.Prefab<MainMenuPanelController>("Buy Box") }, new PopUpController[] { box });
        Host.Step(2);
        GameObject freeAlert = Gui.Field<GameObject[]>(gui.BottomBar, "alerts")[2];
        Assert.Equal("FREE", gui.BottomBar.FreeSafeText.text);
        Assert.True(freeAlert.activeSelf);

        // The box's only reward is 2 shields, so the saved shield count must read 2.
        freeBox.FreeBox();
        Assert.True(gui.IsPopUpActive("Box Reward"));
        Assert.Equal(2, PlayerPrefs.GetInt("Shields", 0));
        gui.CloseActivePopUp();

        Assert.False(freeBox.IsFreeBoxAvailable());
        // The wait is 10 minutes, so just after use the bar reads 9 minutes and some fifty
        // seconds.
        Assert.Matches(new Regex(@"^9m5\ds$"), gui.BottomBar.FreeSafeText.text);
        Assert.False(freeAlert.activeSelf);
        // A use 9 min 58 s ago leaves 2 s to wait. A later use time of 11 minutes ago ends the
        // wait.
        PlayerPrefs.SetString("FreeBoxUsedTime", DateTime.UtcNow.AddMinutes(-10).AddSeconds(2).Ticks.ToString());
        Host.Run(1.05f);
        Assert.Matches(new Regex(@"^0m0[0-2]s$"), gui.BottomBar.FreeSafeText.text);
        PlayerPrefs.SetString("FreeBoxUsedTime", DateTime.UtcNow.AddMinutes(-11).Ticks.ToString());
        Host.Run(1.05f);
        Assert.Equal("FREE", gui.BottomBar.FreeSafeText.text);
        Assert.True(freeAlert.activeSelf);

        freeBox.UseFreeBox();
        PlayerPrefs.SetString("FreeBoxUsedTime", DateTime.UtcNow.AddMinutes(-11).Ticks.ToString());
        // With both boxes of the period used, an 11-minute-old use no longer makes a box free, and
        // the bar counts toward the reset instead.
        Assert.False(freeBox.IsFreeBoxAvailable());
        freeBox.CheckFreeSafeAvailability();
        Assert.Matches(new Regex(@"^59m5\ds$"), gui.BottomBar.FreeSafeText.text);
        PlayerPrefs.SetString("FreeBoxResetTime", DateTime.UtcNow.AddHours(-24).AddSeconds(-1).Ticks.ToString());
        Host.Run(1.05f);
        Assert.Equal("FREE", gui.BottomBar.FreeSafeText.text);
        GameData.SaveFreeBoxCount(2);
        // A reset time more than 24 hours old sets the saved count of used boxes back to 0.
        PlayerPrefs.SetString("FreeBoxResetTime", DateTime.UtcNow.AddHours(-25).Ticks.ToString());
        freeBox.CheckFreeSafeAvailability();
        Assert.True(freeBox.IsFreeBoxAvailable());
        Assert.Equal(0, GameData.LoadFreeBoxCount());
    }
}
