/*
 * Drives the gameplay GUI controller through loading, the main menu, the shop, the sound toggles,
 * a full race, and the pause, save-me and score screens, checking labels, active objects and saved
 * player data after each step. Each test seeds PlayerPrefs and any singletons it needs, then calls
 * BuildMainGui, then steps frames until loading is done before touching a screen. The gui field
 * holds the controller built by BuildMainGui, and the test's later steps all work on it. StepWhile
 * bounds every open-ended wait, so a condition that never clears fails the test instead of
 * stepping forever.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainGuiTests : SceneTest
{
    /// <summary>
    /// Set by BuildMainGui, so each test must call that before reading it.
    /// </summary>
    private GUIControllerGP gui;

    /// <summary>
    /// Creates a named child through Gui.Child, then adds each listed component type in order; with
    /// no types it returns the bare child. The tests later find these children by name, for example
    /// "Bars", "ON" or "OFF".
    /// </summary>
    private static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        GameObject child = Gui.Child(parent, name);
        foreach (System.Type type in components) child.AddComponent(type);
        return child;
    }

    /// <summary>The main GUI as its prefab is wired (level bars, sound buttons, buy buttons around the prices, anchored bars), beside the road's patterns.</summary>
    private void BuildMainGui()
    {
        // The patterns object exists before the GUI is built, because the first test compares the
        // loading bar against PatternSystem.Instance.loadingPercent.
        new GameObject("Patterns").AddComponent<PatternSystem>();
        var root = new GameObject("GUI");
        // The root stays inactive while its children and fields are wired, and is activated on the
        // last line. Unity delays Awake on an inactive object, so the controller does not start up
        // on a half-built hierarchy.
        root.SetActive(false);
        gui = Host.AddWired<GUIControllerGP>(root);
        // Each upgrade panel gets a Bars child holding level children 0 to 3 in that order. The
        // shop test reads their active states by position, so saved level 2 shows as the third
        // entry.
        foreach (string upgrade in new[] { "nitroIni", "nitroShop", "magnetIni", "magnetShop", "multScoreIni", "multScoreShop" })
        {
            GameObject bars = Child(Gui.Field<GameObject>(gui, upgrade), "Bars");
            for (int level = 0; level <= 3; level++) Child(bars, level.ToString());
        }
        // Both sound buttons get ON and OFF children, which the sound test reads to see which
        // state is shown.
        foreach (string sound in new[] { "soundBttMM", "soundBttGP" })
            foreach (string state in new[] { "ON", "OFF" }) Child(Gui.Field<GameObject>(gui, sound), state);
        // Each price label is moved under a new object carrying a UIButton, because the tests
        // reach the buy button as the label's transform.parent.
        foreach (string price in new[] { "nitroPrice", "magnetPrice", "multScorePrice" })
            Gui.Field<UILabel>(gui, price).transform.parent = Child(root, price + " button", typeof(UIButton)).transform;
        foreach (UISlider bar in new[] { gui.itemBar1, gui.itemBar2, gui.itemBar3 }) bar.gameObject.AddComponent<UIAnchor>();
        gui.scoreAdd.gameObject.AddComponent<UIAnchor>();
        gui.badgeLabel.AddComponent<UILabel>();
        // These are one-element arrays, and the tests read index 0 for the totals after loading
        // and after a race.
        gui.totalCoins = new[] { Child(root, "Total coins", typeof(UILabel)).GetComponent<UILabel>() };
        gui.totalBills = new[] { Child(root, "Total bills", typeof(UILabel)).GetComponent<UILabel>() };
        // The race test expects itemIcon1 to take the nitro_icon sprite once the nitro is picked
        // up.
        gui.nitroIconName = "nitro_icon";
        gui.magnetIconName = "magnet_icon";
        // The pause test expects the high-score label to take this colour after the run reaches
        // the best score.
        gui.newHighScoreColor = new Color32(255, 200, 0, 255);
        root.SetActive(true);
    }

    /// <summary>
    /// Steps at most 5000 frames while the condition holds, then asserts that it is false. A wait
    /// that never ends therefore fails with "the frames ran out" instead of hanging the run.
    /// </summary>
    private static void StepWhile(System.Func<bool> condition)
    {
        for (int frame = 0; frame < 5000 && condition(); frame++) Host.Step();
        Assert.False(condition(), "the frames ran out");
    }

    [Fact]
    public void TheLoadingBarFollowsThePatternsThenTheMainMenuShowsTheHighScoreAndTotals()
    {
        // Seeds a saved high score of 4321, 250 coins and 7 bucks, which the main menu must show
        // once loading finishes.
        PlayerPrefs.SetInt("HighScore", 4321);
        PlayerPrefs.SetInt("Coins", 250);
        PlayerPrefs.SetInt("Bucks", 7);
        BuildMainGui();

        // After five frames loading is only partway done. The bar must equal loadingPercent / 100
        // (for example, 45 percent gives 0.45) and must lie between 0.1 and 0.9, so it is neither
        // empty nor full.
        Host.Step(5);
        Assert.Equal(PatternSystem.Instance.loadingPercent / 100f, gui.loadingBar.value);
        Assert.InRange(gui.loadingBar.value, 0.1f, 0.9f);
        Assert.True(gui.panelLoad.activeSelf);
        // Seven more frames, twelve in all, finish loading. This is why the other tests step
        // twelve frames before using the GUI.
        Host.Step(7);

        Assert.False(gui.panelLoad.activeSelf);
        Assert.True(gui.IsInitialScreen());
        Assert.Equal(new[] { "4321", "250", "7" }, new[] { gui.highScoreIni.text, gui.totalCoins[0].text, gui.totalBills[0].text });
    }

    [Fact]
    public void TheShopShowsEachUpgradesNextPriceAndLevelAndDisablesTheLastLevel()
    {
        // Magnet gets three levels priced 100, 200 and 300 bucks. Vehicle 1 is selected with nitro
        // at level 2, which has a next level, and magnet at level 3, which is its last.
        new GameObject("Garage").AddComponent<GarageSettingsSpreadsheetLoader>();
        ShopCharacter.Instance.magnetLevels = Enumerable.Range(1, 3).Select(level => new ShopCharacter.ItemData { price = 100 * level, priceType = Purchases.CurrencyType.Buck }).ToArray();
        PlayerPrefs.SetInt("SelectedVehicle", 1);
        PlayerPrefs.SetInt("NitroLevel1", 2);
        PlayerPrefs.SetInt("MagnetLevel1", 3);
        BuildMainGui();
        Host.Step(12);

        gui.ShopScreen();

        Assert.True(gui.IsShopScreen());
        // The next nitro price is 450 in coins, so the coin price object is shown and the bill
        // price is hidden.
        Assert.Equal(new object[] { "450", true, false }, new object[] { gui.nitroPrice.text, gui.nitroCoinPrice.gameObject.activeSelf, gui.nitroBillPrice.gameObject.activeSelf });
        Assert.Equal(new[] { false, false, true, false }, gui.nitroShop.transform.Find("Bars").Cast<Transform>().Select(bar => bar.gameObject.activeSelf));
        // At the last magnet level the price text is empty, the buy button is disabled and no bill
        // price shows. The multiplier score has no saved level and stays buyable.
        Assert.Equal(new object[] { "", false, false }, new object[] { gui.magnetPrice.text, gui.magnetPrice.transform.parent.GetComponent<UIButton>().isEnabled, gui.magnetBillPrice.gameObject.activeSelf });
        Assert.True(gui.multScorePrice.transform.parent.GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void TheNitroButtonBuysTheNextLevelWithCoinsUntilTheyRunShortAndTheEmptyMagnetListBuysNothing()
    {
        new GameObject("Garage").AddComponent<GarageSettingsSpreadsheetLoader>();
        // A GUIManager with a Currency Offer pop-up is built so that a failed purchase has
        // somewhere to open. The two empty character entries give the selected vehicle index 1 an
        // entry.
        GUIManager manager = Gui.Build(new[] { Gui.Section("Main", "Main Menu") }, new PanelController[] { Gui.Prefab<MainMenuPanelController>("Main Menu") },
            new PopUpController[] { Gui.Prefab<PopUpController>("Currency Offer") });
        ShopCharacter.Instance.players = new[] { new ShopCharacter.CharacterData(), new ShopCharacter.CharacterData() };
        PlayerPrefs.SetInt("SelectedVehicle", 1);
        PlayerPrefs.SetInt("NitroLevel1", 2);
        PlayerPrefs.SetInt("Coins", 500);
        BuildMainGui();
        Host.Step(12);
        gui.ShopScreen();
        UIButton nitro = gui.nitroPrice.transform.parent.GetComponent<UIButton>();
        // BuildMainGui only creates the button, so the test wires its click to BuyNitro here.
        EventDelegate.Set(nitro.onClick, ShopCharacter.Instance.BuyNitro);

        // First tap: 500 coins minus the 450 price leaves 50, and the level goes from 2 to 3. The
        // next price then shows 600, bar "3" becomes active, and a NITRO level-3 mission counts as
        // complete.
        Gui.Tap(nitro);
        Assert.Equal(new[] { "50", "600" }, new[] { gui.totalCoins[0].text, gui.nitroPrice.text });
        Assert.True(gui.nitroShop.transform.Find("Bars").Find("3").gameObject.activeSelf);
        Assert.True(MissionBuilder.GetNewMission("NITRO", 3).CheckMissionCompleted(null));
        // Second tap: 50 coins fall short of 600, so the Currency Offer pop-up opens, and the
        // saved level 3 and the 50 coins stay unchanged.
        Gui.Tap(nitro);
        Assert.True(manager.IsPopUpActive("Currency Offer"));
        Assert.Equal(new[] { 3, 50 }, new[] { GameData.LoadNitroLevel(1), GameData.LoadCoinsAmount() });

        // This test sets no magnet levels, so the magnet button is disabled, and a direct
        // BuyMagnet call leaves the level at 0 and the coins at 50.
        Assert.False(gui.magnetPrice.transform.parent.GetComponent<UIButton>().isEnabled);
        ShopCharacter.Instance.BuyMagnet();
        Assert.Equal(new[] { 0, 50 }, new[] { GameData.LoadMagnetLevel(1), GameData.LoadCoinsAmount() });
    }

    [Fact]
    public void TheSoundButtonsSwitchTheSavedSettingTheirOnOffStatesAndWhetherSoundsPlay()
    {
        var go = new Audio.Audio { Name = "Go" };
        Host.Set(SoundManager.Instance, "sounds", new[] { go });
        BuildMainGui();
        Host.Step(12);
        UIButton menuSound = gui.soundBttMM.AddComponent<UIButton>(), raceSound = gui.soundBttGP.AddComponent<UIButton>();
        EventDelegate.Set(menuSound.onClick, gui.SwitchSound);
        EventDelegate.Set(raceSound.onClick, gui.SwitchSound);

        Gui.Tap(menuSound);
        gui.EnableGo();
        Assert.Equal(new[] { false, true, true, false }, new[] { GameData.LoadSound(), gui.soundBttMM.transform.Find("OFF").gameObject.activeSelf,
            gui.soundBttGP.transform.Find("OFF").gameObject.activeSelf, go.IsPlaying });
        Gui.Tap(raceSound);
        gui.EnableGo();
        Assert.True(GameData.LoadSound() && go.IsPlaying && gui.soundBttMM.transform.Find("ON").gameObject.activeSelf);
    }

    [Fact]
    public void ARaceFromPlayPicksUpCoinsAndNitroCrashesAndEndsOnTheScoreScreenWithTheRunInTheWallet()
    {
        PlayerPrefs.SetInt("HighScore", 5);
        PlayerPrefs.SetInt("Coins", 100);
        // Car 1 is both the selected vehicle and the player. Play moves the other two cars aside
        // and then hides them once playing starts.
        var cars = Enumerable.Range(0, 3).Select(i => new GameObject("Car " + i)).ToArray();
        Controller player = cars[1].AddComponent<Controller>();
        Collider body = Child(cars[1], "Body", typeof(Collider)).GetComponent<Collider>();
        Host.AddWired<ParticlesSystem>(cars[1]);
        ShopCharacter.Instance.players = cars.Select(car => new ShopCharacter.CharacterData { player = car }).ToArray();
        ShopCharacter.Instance.enemyFollow = new GameObject("Police");
        // The police car starts 30 units behind the origin on z.
        ShopCharacter.Instance.enemyFollow.transform.position = new Vector3(0, 0, -30);
        PlayerPrefs.SetInt("SelectedVehicle", 1);
        GameController.Instance.player = cars[1];
        var cameraObject = new GameObject("Camera");
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<Animation>();
        var follow = Host.AddWired<CameraFollow>(cameraObject);
        BuildMainGui();
        Host.Step(12);
        int highScores = 0;
        GameController.OnNewHighScoreAchieved += () => highScores++;

        // Play runs as a coroutine. After 30 frames car 0 sits ahead of the origin and car 2
        // behind it; StepWhile then waits until the race is playing.
        gui.StartCoroutine(gui.Play());
        Host.Step(30);
        Assert.True(cars[0].transform.position.z > 0 && cars[2].transform.position.z < 0);
        StepWhile(() => !GameController.Instance.IsPlaying());
        Assert.False(cars[0].activeSelf || cars[2].activeSelf);
        Assert.True(gui.pauseBtt.isEnabled);
        // Three seconds into the race, the camera follow must have turned to look forward.
        Host.Run(3f);
        Assert.True(follow.IsLookingForward());

        // The coin item is worth 12, and the nitro is set to last 2 seconds.
        var coins = new GameObject("Coins").AddComponent<VerticalCoins>();
        coins.Value = 12;
        var nitro = new GameObject("Nitro").AddComponent<Item>();
        nitro.itemType = Item.TypeItem.ItemSprint;
        Host.Set(nitro, "seconds", 2f);
        var enemy = new GameObject("Enemy").AddComponent<ControllerEnemyRandom>();
        // The nitro is touched first by an enemy's body, and it must still be active afterwards,
        // so only the player's body collects it.
        nitro.Enable();
        nitro.gameObject.SendMessage("OnTriggerEnter", Child(enemy.gameObject, "Body", typeof(Collider)).GetComponent<Collider>());
        Assert.True(nitro.itemActive);
        // Both items are enabled again and touched by the player's body, and the run's bucks are
        // set directly to 3.
        foreach (Item item in new Item[] { coins, nitro }) item.Enable();
        foreach (Item item in new Item[] { coins, nitro }) item.gameObject.SendMessage("OnTriggerEnter", body);
        GameAttribute.Instance.GameplayBucksAmount = 3;
        Host.Step(2);
        // Two frames later the HUD shows the whole part of the distance, 12 coins and 3 bills, and
        // the first item icon shows the nitro.
        Assert.Equal(new[] { ((int)GameAttribute.Instance.distance).ToString(), "12", "3" }, new[] { gui.score.text, gui.coins.text, gui.bills.text });
        Assert.Equal("nitro_icon", gui.itemIcon1.spriteName);
        // One second into the two-second nitro, the first item bar is at half, checked to one
        // decimal place.
        Host.Run(1f);
        Assert.Equal(0.5f, gui.itemBar1.value, 1);

        // A wall hit stops the run. Two seconds later the wall is still active, the save-me panel
        // shows a FREE cost (the first save) with the countdown at 3, and the distance has not
        // moved.
        var wall = new GameObject("Wall").AddComponent<ObstacleType>();
        wall.gameObject.SendMessage("OnTriggerEnter", body);
        float distance = GameAttribute.Instance.distance;
        Host.Run(2f);
        Assert.True(wall.gameObject.activeSelf);
        Assert.Equal(new object[] { true, "FREE", "3", distance }, new object[] { gui.panelSaveMe.activeSelf, gui.saveMeCostBills.text, gui.saveMeCountDownText.text, GameAttribute.Instance.distance });
        // Letting the countdown lapse, plus 200 frames, ends the run on the score screen with the
        // frozen distance, 12 coins and 3 bills.
        Host.Run(3.1f);
        Host.Step(200);

        Assert.Equal(new object[] { false, true }, new object[] { gui.panelSaveMe.activeSelf, gui.panelScore.activeSelf });
        Assert.Equal(new[] { ((int)distance).ToString(), "12", "3" }, new[] { gui.finalScore.text, gui.finalCoins.text, gui.finalBills.text });
        // Wallet after the run: 100 saved + 12 picked up = 112 coins and 3 bucks. The distance
        // beats the high score of 5 and becomes the new best, with exactly one high-score event
        // raised.
        Assert.Equal(new[] { 112, 3, (int)distance, 1 }, new[] { GameData.LoadCoinsAmount(), GameData.LoadBucksAmount(), GameData.LoadHighScore(), highScores });
        Assert.Equal(new[] { "112", "3" }, new[] { gui.totalCoins[0].text, gui.totalBills[0].text });
    }

    [Fact]
    public void PauseResumesAfterItsCountdownSaveMeShowsItsCostAndTheScoreCountsUp()
    {
        PlayerPrefs.SetInt("HighScore", 1234);
        PlayerPrefs.SetInt("Coins", 20);
        ShopCharacter.Instance.players = new[] { new ShopCharacter.CharacterData { player = new GameObject("Car") } };
        BuildMainGui();
        Host.Step(12);
        GameController.Instance.StartPlaying();

        // Pausing shows the pause panel and drops the race speed to 0.
        gui.Pause();
        Assert.True(gui.panelPause.activeSelf);
        Assert.Equal(0f, GameAttribute.Instance.CurrentRaceSpeed);
        // Resume(3) starts a countdown: at 3.5 seconds the speed is still 0, and by 3.8 seconds it
        // is back to 10 with the countdown off.
        gui.Resume(3);
        Assert.True(gui.IsCountDownEnabled());
        Host.Run(3.5f);
        Assert.Equal(0f, GameAttribute.Instance.CurrentRaceSpeed);
        Host.Run(0.3f);
        Assert.Equal(10f, GameAttribute.Instance.CurrentRaceSpeed);
        Assert.False(gui.IsCountDownEnabled());

        // The first save is FREE. SaveMeUpdate(3.2f) against 5 shows "4", the next whole number
        // above 3.2, and a fill of 3.2 / 5 = 0.64.
        gui.SaveMeOn(5);
        Assert.Equal("FREE", gui.saveMeCostBills.text);
        gui.SaveMeUpdate(3.2f);
        Assert.Equal(new object[] { "4", 0.64f }, new object[] { gui.saveMeCountDownText.text, gui.saveMeCountDown.fillAmount });
        // With a save already used and a count of 2, the cost shows 10.
        GameController.Instance.saveMeUsed = true;
        GameAttribute.Instance.saveMeCount = 2;
        gui.SaveMeOn(5);
        Assert.Equal("10", gui.saveMeCostBills.text);
        gui.SaveMeOff();

        // The game is paused, then ended with distance 1234, 20 coins and 3 bucks. After three
        // frames the score label is still counting up below 1234; after 200 more it reads 1234,
        // ties the seeded high score, and takes newHighScoreColor.
        GameAttribute.Instance.Pause();
        GameAttribute.Instance.distance = 1234;
        GameAttribute.Instance.coin = 20;
        GameAttribute.Instance.GameplayBucksAmount = 3;
        gui.StartCoroutine(gui.End());
        Host.Step(3);
        Assert.True(int.Parse(gui.finalScore.text) < 1234);
        Host.Step(200);

        Assert.True(gui.panelScore.activeSelf);
        Assert.Equal(new[] { "1234", "20", "3" }, new[] { gui.finalScore.text, gui.finalCoins.text, gui.finalBills.text });
        Assert.Equal((Color)gui.newHighScoreColor, gui.highScore.color);
    }
}
