/*
 * Checks the bottom bar's alert markers and the banner pop-ups that the banners manager opens over
 * the GUI. Banner tests serve a sheet folder and build the GUI and the manager with BuildBanners,
 * which returns once the spreadsheets manager is initialized. They then move time with Host.Run,
 * and each sheet server is disposed when its test ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Purchases;
using UnityEngine;
using Xunit;

public class AlertsAndBannersTests : SceneTest
{
    [Fact]
    public void BottomBarAlertsFollowSectionsPanelsTokensAndUnlocks()
    {
        new GameObject("Garage").AddComponent<GarageSettingsSpreadsheetLoader>();
        new GameObject("Free Box").AddComponent<FreeBoxController>();
        new GameObject("Alerts").AddComponent<CallToActionController>();
        GUIManager gui = Gui.Build(new[] { Gui.Section("Main", "Main Menu"), Gui.Section("Gacha", "Roulette"), Gui.Section("Garage", "Skins", "Cars") },
            new PanelController[] { Gui.Prefab<MainMenuPanelController>("Main Menu"), Gui.Prefab<MainMenuPanelController>("Roulette"),
                Gui.Prefab<MainMenuPanelController>("Skins"), Gui.Prefab<MainMenuPanelController>("Cars") },
            new PopUpController[0]);
        Host.Step(2);
        GameObject[] alerts = Gui.Field<GameObject[]>(gui.BottomBar, "alerts");

        gui.OpenSectionWithId("Gacha");
        Assert.False(alerts[0].activeSelf);
        TokensManager.Instance.AddTokens(1);
        Assert.True(alerts[0].activeSelf);

        // 4000 coins, 15 common pieces and 5 rare pieces match the price EconomyTests reads for
        // vehicle 1 from the same garage sheet. The third alert therefore means a car can be
        // bought, and buying it clears the alert.
        ShopCharacter.Instance.AddCoins(4000, null);
        PiecesManager.Instance.AddPiecesOfType(CurrencyType.CommonPiece, 15);
        PiecesManager.Instance.AddPiecesOfType(CurrencyType.RarePiece, 5);
        gui.OpenSectionWithId("Garage");
        Assert.Equal(new[] { false, false, true }, new[] { alerts[0].activeSelf, alerts[1].activeSelf, alerts[2].activeSelf });

        ShopCharacter.Instance.BuyCar(1);
        Assert.False(alerts[2].activeSelf);
    }

    /// <summary>The main menu and the garage's cars with the pop-ups, and the banners once the sheets have loaded.</summary>
    private static GUIManager BuildBanners(string url, params string[] popUpIds)
    {
        var sheets = new GameObject("Sheets");
        var spreadsheet = sheets.AddComponent<AlleTro.GoogleSpreadsheet>();
        spreadsheet.webServiceUrl = url;
        spreadsheet.spreadsheetId = "robber-data";
        var manager = sheets.AddComponent<SpreadsheetsManager>();
        GUIManager gui = Gui.Build(new[] { Gui.Section("Main", "Main Menu"), Gui.Section("Garage", "Cars") },
            new PanelController[] { Gui.Prefab<MainMenuPanelController>("Main Menu"), Gui.Prefab<MainMenuPanelController>("Cars") },
            popUpIds.Select(id => Gui.Prefab<PopUpController>(id)).ToArray());
        Host.Step(2);
        var banners = new GameObject("Banners");
        // The manager is added to an inactive object, so the packs it offers on the main menu are
        // written into its field before its start-up code runs on activation.
        banners.SetActive(false);
        Host.Set(banners.AddComponent<BannersManager>(), "packsOfferedRotationOnMainMenu", new[] { "StarterPack" });
        banners.SetActive(true);
        StepUntil(() => manager.IsSystemInitialized);
        return gui;
    }

    [Fact]
    public async Task BannersOpenEveryNthMenuVisitAfterTheSheetsDelayAndInTheGarage()
    {
        string url = Serve(BundledSheets, out SheetServer server);
        using (server)
        {
            GUIManager gui = BuildBanners(url, "BannerStarterPack", "BannerUnlockAllVehicles");

            gui.OpenPanelWithId("Main Menu");
            gui.OpenPanelWithId("Main Menu");
            Host.Run(1.9f);
            Assert.False(gui.IsPopUpActive("BannerStarterPack"));
            gui.OpenPanelWithId("Main Menu");
            Host.Run(1.9f);
            Assert.False(gui.IsPopUpActive("BannerStarterPack"));
            // There is no banner 1.9 s after the third menu visit, but there is one at 2.1 s, so
            // it opens on the third visit about two seconds later and replaces the menu panel
            // until closed.
            Host.Run(0.2f);
            Assert.True(gui.IsPopUpActive("BannerStarterPack"));
            Assert.False(gui.IsPanelActive("Main Menu"));
            gui.CloseActivePopUp();
            Assert.True(gui.IsPanelActive("Main Menu"));
            for (int visit = 0; visit < 3; visit++) gui.OpenPanelWithId("Main Menu");
            PlayerPrefs.SetInt("PackBoughtStarterPack", 1);
            // The run goes on a worker task limited to ten seconds, so a run that never returns
            // fails the test instead of hanging it. With the pack marked bought, three more visits
            // open no banner.
            await Task.Run(() => Host.Run(2.1f)).WaitAsync(TimeSpan.FromSeconds(10));
            Assert.False(gui.IsPopUpActive("BannerStarterPack"));

            gui.OpenSectionWithId("Garage");
            gui.OpenSectionWithId("Main");
            gui.OpenSectionWithId("Garage");
            Host.Run(1.1f);
            Assert.True(gui.IsPopUpActive("BannerUnlockAllVehicles"));
        }
    }

    [Fact]
    public void AZeroIntervalInTheSheetOpensNoBanner()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(folder, "robber-data"));
        // The copy in a fresh temporary folder has one interval entry swapped for one whose values
        // under "0" and "2" are zero. Replace changes nothing unless the search text matches the
        // bundled file exactly.
        File.WriteAllText(Path.Combine(folder, "robber-data", "Data_LIVE.json"), File.ReadAllText(Path.Combine(BundledSheets, "robber-data", "Data_LIVE.json"))
            .Replace(@"{""0"": ""3"", ""1"": ""2"", ""2"": ""2"", ""3"": ""1""}", @"{""0"": ""0"", ""1"": ""2"", ""2"": ""0"", ""3"": ""1""}"));
        string url = Serve(folder, out SheetServer server);
        using (server)
        {
            GUIManager gui = BuildBanners(url, "BannerStarterPack", "BannerUnlockAllVehicles");
            gui.OpenPanelWithId("Main Menu");
            gui.OpenSectionWithId("Garage");
            Host.Run(2.1f);
            Assert.False(gui.IsPopUpActive("BannerStarterPack") || gui.IsPopUpActive("BannerUnlockAllVehicles"));
        }
    }

    [Fact]
    public void TheBannerOpenedAsTheNewsCloseGivesBackTheMenuAndCarsOpenedOverThemRaiseOnlyTheirActivation()
    {
        string url = Serve(BundledSheets, out SheetServer server);
        using (server)
        {
            GUIManager gui = BuildBanners(url, "News", "BannerStars");
            // Closing News opens the stars banner in its place, and closing that banner gives back
            // the main menu panel.
            gui.OpenPopUpWithId("News");
            gui.CloseActivePopUp();
            Assert.True(gui.IsPopUpActive("BannerStars"));
            gui.CloseActivePopUp();
            Assert.True(gui.IsPanelActive("Main Menu"));

            var activations = new List<string>();
            // The handler is on a static event, so it is taken off before the assertion, which
            // keeps it out of later tests.
            GUIManager.OnPanelActivation += activations.Add;
            gui.OpenPopUpWithId("News");
            gui.OpenPanelWithId("Cars");
            gui.OpenSectionWithId("Main");
            gui.OpenPopUpWithIdWithoutClosePanel("News");
            gui.OpenSectionWithId("Garage");
            GUIManager.OnPanelActivation -= activations.Add;
            // Only panel activations are recorded, and the News pop-ups add nothing. Cars and the
            // Main section's menu each add their name, and going back to the garage activates Cars
            // again.
            Assert.Equal(new[] { "Cars", "Main Menu", "Cars" }, activations);
            Assert.True(gui.IsPanelActive("Cars"));
        }
    }
}
