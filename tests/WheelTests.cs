/*
 * Drives the wheel of fortune through its GUI. BuildWheelScene assembles the camera, the event
 * controller, both prize singletons, the Roulette panel with eight segments and the reward pop-up,
 * and wires their buttons so Gui.Tap reaches the handlers. Tests set tokens or completed piece
 * kinds, tap buttons and run the host clock until spins and pop-ups finish. Tokens, pieces and
 * coins live in the game's static managers, and the event schedule lives in PlayerPrefs. So
 * Relaunch shows what survives a restart, and CacheWheelSheet changes the wheel's sheet settings
 * for a launch.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AlleTro;
using Purchases;
using UnityEngine;
using Xunit;

public class WheelTests : SceneTest
{
    private GUIManager gui;
    private WheelOfFortunePanelController panel;
    private WheelOfFortuneRewardPopUpController popUp;

    /// <summary>The wheel's scene: its prizes, its event, the camera, and the GUI with the wheel panel and the reward pop-up.</summary>
    private void BuildWheelScene()
    {
        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("Wheel Event").AddComponent<WheelOfFortuneEventController>();
        // Both singletons are read and the result discarded, so they exist before the GUI is
        // built.
        _ = Prizes.WheelPrizeLoader.Instance;
        _ = Singleton<WheelPrizeController>.Instance;
        var wheel = Gui.Prefab<WheelOfFortunePanelController>("Roulette");
        Host.Set(wheel, "rouletteNeedlesAudio", new[] { new AudioClip() });
        // Eight segments, so each covers 45 degrees, which is the spacing the spin test's angle
        // check uses.
        Host.Set(wheel, "wheelSegments", Enumerable.Range(0, 8).Select(i => new WheelOfFortunePanelController.WheelSegment
        {
            sprite = Gui.Child(wheel.gameObject, "Segment " + i).AddComponent<UISprite>(),
            amount = Gui.Child(wheel.gameObject, "Segment amount " + i).AddComponent<UILabel>()
        }).ToArray());
        Host.Set(wheel, "spinAnimation", new AnimationCurve(new Keyframe(0, 0, 0, 2), new Keyframe(1, 1, 0, 0)));
        Gui.Field<GameObject>(wheel, "inputBlocker").SetActive(false);
        // spinSlowDuration 5 sets the one-spin length that OneSpin... checks: no pop-up by 4.9
        // seconds, and the pop-up shown by about 6.1 seconds.
        Host.Set(wheel, "spinSlowDuration", 5);
        Host.Set(wheel, "spinFastDuration", 3);
        Host.Set(wheel, "buttonElements", new UIWidget[] { Gui.Child(wheel.gameObject, "Button label").AddComponent<UILabel>() });
        Host.Set(wheel, "prizeSprites", Pieces.Select(piece => new WheelOfFortunePanelController.WheelPrizeSprite { itemType = piece, iconName = "wheel_" + piece }).ToArray());
        Host.Set(wheel, "alternativeSprites", Enum.GetValues<ShopCharacter.BoxItem>().Select(item => new WheelOfFortunePanelController.WheelAlternativePrizeSprite { itemType = item, iconName = "wheel_" + item }).ToArray());
        // The prize element is made a prefab, and its own AmountScale is given as its jump
        // animation, before the pop-up uses it as the grid item.
        var element = Host.AddWired<WheelPrizeRewardElement>(Host.Prefab(new GameObject("Prize")));
        Host.Set(element, "jumpAnimations", new UITweener[] { element.AmountScale });
        var reward = Gui.Prefab<WheelOfFortuneRewardPopUpController>("Wheel of Fortune Reward");
        Host.Set(reward, "wheelPrizePrefab", element.gameObject);
        Host.Set(reward, "prizeSprites", Pieces.Select(piece => new WheelOfFortuneRewardPopUpController.WheelPrizeSprite { itemType = piece, iconName = "prize_" + piece }).ToArray());
        Host.Set(reward, "alternativePrizeSprites", Enum.GetValues<ShopCharacter.BoxItem>().Select(item => new WheelOfFortuneRewardPopUpController.WheelAlternativePrizeSprite { itemType = item, iconName = "prize_" + item }).ToArray());
        GameObject grid = Gui.Field<GameObject>(reward, "grid");
        grid.AddComponent<UIGrid>();
        grid.AddComponent<UICenterOnChild>();
        gui = Gui.Build(new[] { Gui.Section("Gacha", "Roulette") }, new PanelController[] { wheel }, new PopUpController[] { reward });
        Host.Step(2);
        panel = gui.GetComponentInChildren<WheelOfFortunePanelController>();
        popUp = gui.GetComponentInChildren<WheelOfFortuneRewardPopUpController>();
        // EventDelegate.Set replaces each button's onClick, so a tap calls exactly these handlers.
        EventDelegate.Set(Gui.Field<UIButton>(panel, "oneTokenButton").onClick, panel.OnOneSpinClicked);
        EventDelegate.Set(Gui.Field<UIButton>(panel, "allTokensButton").onClick, panel.OnAllSpinsClicked);
        EventDelegate.Set(Gui.Field<UIButton>(popUp, "claimPrizeButton").onClick, popUp.OnClaimButtonClicked);
    }

    private static readonly CurrencyType[] Pieces = { CurrencyType.CommonPiece, CurrencyType.RarePiece, CurrencyType.EpicPiece };

    private T Of<T>(object owner, string field) => Gui.Field<T>(owner, field);

    private WheelPrizeRewardElement[] PrizesShown() => Of<GameObject>(popUp, "grid").GetComponentsInChildren<WheelPrizeRewardElement>();

    [Fact]
    public void TheWheelShowsItsPrizesAndCountsAndGreysItsButtonsWithoutTokens()
    {
        // With zero rare pieces needed, rare pieces count as complete. The rare segment therefore
        // shows its alternative, "wheel_Bill" with amount 2, instead of a piece.
        PiecesManager.Instance.TotalPiecesNeeded[CurrencyType.RarePiece] = 0;
        BuildWheelScene();

        var segments = Of<WheelOfFortunePanelController.WheelSegment[]>(panel, "wheelSegments");
        Assert.Equal(new[] { "wheel_CommonPiece", "wheel_Bill", "wheel_EpicPiece" }, segments.Take(3).Select(s => s.sprite.spriteName));
        Assert.Equal(new[] { "1", "2", "1" }, segments.Take(3).Select(s => s.amount.text));
        // With no tokens the count reads "0", both spin buttons are disabled and the button label
        // turns grey.
        Assert.Equal("0", Of<UILabel>(panel, "tokensAmount").text);
        Assert.False(Of<UIButton>(panel, "oneTokenButton").isEnabled || Of<UIButton>(panel, "allTokensButton").isEnabled);
        Assert.Equal(Color.grey, Of<UIWidget[]>(panel, "buttonElements")[0].color);
    }

    [Fact]
    public void OneSpinSpendsATokenTurnsTheWheelToThePrizeAndTheClaimGivesIt()
    {
        TokensManager.Instance.AddTokens(2);
        BuildWheelScene();
        Assert.True(Of<UIButton>(panel, "oneTokenButton").isEnabled);

        Gui.Tap(Of<UIButton>(panel, "oneTokenButton"));
        // Tapping one spin spends one token at once, leaving 1 of the 2 tokens.
        Assert.Equal(1, TokensManager.Instance.GetTokensAmount());
        Host.Run(4.9f);
        Assert.False(gui.IsPopUpActive("Wheel of Fortune Reward"));
        Host.Run(1.2f);

        Assert.True(gui.IsPopUpActive("Wheel of Fortune Reward"));
        int prize = Of<int>(panel, "prizeSelected");
        float angle = Of<GameObject>(panel, "wheelRotatoryPart").transform.eulerAngles.z;
        // The final angle must lie within 12 degrees of prize * 45. Adding 540 and taking the
        // result modulo 360, minus 180, folds the difference into -180..180. For example, angle 92
        // with prize 2 gives (92 - 90 + 540) % 360 - 180 = 2.
        Assert.InRange(Mathf.Abs((angle - prize * 45 + 540) % 360 - 180), 0, 12);
        WheelPrizeController.WheelPrize won = Singleton<WheelPrizeController>.Instance.PrizeWon.Single();
        Assert.Equal("x" + won.prizeAmount, PrizesShown().Single().Amount.text);
        Assert.Equal("prize_" + won.prizeType, PrizesShown().Single().Prize.spriteName);

        // After the claim and 1.1 seconds the pop-up is closed, the pieces of the won kind equal
        // its amount, and the token label shows the remaining 1.
        Gui.Tap(Of<UIButton>(popUp, "claimPrizeButton"));
        Host.Run(1.1f);

        Assert.False(gui.IsPopUpActive("Wheel of Fortune Reward"));
        Assert.Equal(won.prizeAmount, PiecesManager.Instance.GetPiecesAmountOfType(won.prizeType));
        Assert.Equal("1", Of<UILabel>(panel, "tokensAmount").text);
    }

    [Fact]
    public void AllSpinsSpendEveryTokenAndShowOnePrizePerKindInTheGrid()
    {
        // Every piece kind is complete, so each prize becomes its alternative item. The 12 tokens
        // are all spent on one tap.
        foreach (CurrencyType piece in Pieces) PiecesManager.Instance.TotalPiecesNeeded[piece] = 0;
        TokensManager.Instance.AddTokens(12);
        BuildWheelScene();

        Gui.Tap(Of<UIButton>(panel, "allTokensButton"));
        Host.Run(4f);

        Assert.Equal(0, TokensManager.Instance.GetTokensAmount());
        var won = Singleton<WheelPrizeController>.Instance.PrizeWon;
        // The grid holds one element per distinct alternative item, in the order of PrizeWon. The
        // claim adds the coin alternatives to the saved coin amount.
        Assert.Equal(won.Count, won.Select(prize => prize.alternativeItem).Distinct().Count());
        Assert.Equal(won.Select(prize => "prize_" + prize.alternativeItem), PrizesShown().Select(element => element.Prize.spriteName));
        Gui.Tap(Of<UIButton>(popUp, "claimPrizeButton"));
        int coins = won.Where(prize => prize.alternativeItem == ShopCharacter.BoxItem.Coin).Sum(prize => prize.alternativeAmount);
        Assert.Equal(coins, GameData.LoadCoinsAmount());
    }

    [Fact]
    public void TheEventStartsWhenDueMayDoublePrizesEndsAfterItsDurationAndResumesAfterARestart()
    {
        // The event was due one minute ago, so opening the panel finds it active and hides the
        // all-tokens button.
        PlayerPrefs.SetString("NextWheelOfFortuneEvent", DateTime.Now.AddMinutes(-1).ToString());
        PlayerPrefs.Save();
        BuildWheelScene();
        gui.OpenPanelWithId("Roulette");

        Assert.True(WheelOfFortuneEventController.IsActive);
        Assert.False(Of<UIButton>(panel, "allTokensButton").gameObject.activeSelf);
        Assert.Equal("Spin the wheel: +30% more pieces, prizes x2!", Of<UILabel>(panel, "eventDescription").text);
        // The pattern accepts 58 or 59 seconds, so a second or two of set-up does not fail the
        // timer check.
        Assert.Matches("^00:59:5[89]$", Of<UILabel>(panel, "eventTimer").text);
        int doubled = 0;
        for (int i = 0; i < 500; i++)
        {
            Singleton<WheelPrizeController>.Instance.SelectNumberOfPrizes(1);
            doubled += Singleton<WheelPrizeController>.Instance.ApplyMultiply ? 1 : 0;
        }
        // Out of 500 single-prize selections, 105 to 205 doubled ones (21% to 41%) are accepted.
        // The band is wide so random runs pass.
        Assert.InRange(doubled, 105, 205);

        // After a restart the event is still active. The schedule holds four upcoming windows of
        // 24 hours each, starting three days apart.
        Relaunch();
        BuildWheelScene();
        Assert.True(WheelOfFortuneEventController.IsActive);
        var upcoming = WheelOfFortuneEventController.SecondsUntillNextEvents;
        Assert.Equal(4, upcoming.Count);
        Assert.All(upcoming, pair => Assert.Equal(24 * 3600, pair.Value - pair.Key));
        Assert.Equal(3 * 86400, upcoming[1].Key - upcoming[0].Key);

        // 61 steps of 60 seconds move the clock 61 minutes, past the event's end. The next event
        // is then stored for 18:00 three days from today.
        Host.Step(61, 60f);
        Assert.False(WheelOfFortuneEventController.IsActive);
        Assert.True(Of<UIButton>(panel, "allTokensButton").gameObject.activeSelf);
        DateTime next = DateTime.Parse(PlayerPrefs.GetString("NextWheelOfFortuneEvent", ""));
        Assert.Equal(DateTime.Today.AddDays(3).AddHours(18), next);

        // The next event is set 30 seconds ahead, so after a restart it is inactive and starts
        // once 31 seconds have run.
        PlayerPrefs.SetString("NextWheelOfFortuneEvent", DateTime.Now.AddSeconds(30).ToString());
        PlayerPrefs.Save();
        Relaunch();
        BuildWheelScene();
        Assert.False(WheelOfFortuneEventController.IsActive);
        Host.Run(31f);
        Assert.True(WheelOfFortuneEventController.IsActive);
    }

    /// <summary>Leaves a copy of the wheel's sheet with these rows' settings, as the last online answer would have.</summary>
    private static void CacheWheelSheet(params (int row, string value)[] settings)
    {
        string[] rows = File.ReadAllLines(Path.Combine(BundledSheets, "robber-data", "Car_Pieces_LIVE.json"));
        foreach (var (row, value) in settings) rows[row + 1] = $@"{{""Prize0"": ""{value}""}},";
        CacheSheet("Car_Pieces_LIVE", string.Join("\n", rows));
    }

    [Fact]
    public async Task AFirstEventDueAtTheFirstLaunchStartsOnceAndOneWhoseWindowHasClosedWaitsForTheNext()
    {
        int started = 0;
        Action count = () => started++;
        // The counter is removed after the first launch, so the later restart cannot add to it.
        WheelOfFortuneEventController.OnEventStarted += count;
        CacheWheelSheet((10, "0"), (11, "00:00"));
        new GameObject("Wheel Event").AddComponent<WheelOfFortuneEventController>();
        Host.Step();
        Assert.True(WheelOfFortuneEventController.IsActive);
        Assert.Equal(1, started);
        WheelOfFortuneEventController.OnEventStarted -= count;

        // Row 6 is also set, and the event keys are cleared as on a first launch. This time no
        // event starts, and the next one is stored for midnight three days from today.
        CacheWheelSheet((10, "0"), (11, "00:00"), (6, "0"));
        PlayerPrefs.SetString("NextWheelOfFortuneEvent", "");
        PlayerPrefs.SetInt("WheelOfFortuneEventStarted", 0);
        PlayerPrefs.Save();
        Relaunch();
        new GameObject("Wheel Event").AddComponent<WheelOfFortuneEventController>();
        // The step runs on another task with a 10-second limit, so a frame that never returns
        // fails the test instead of hanging it.
        await Task.Run(() => Host.Step()).WaitAsync(TimeSpan.FromSeconds(10));
        Assert.False(WheelOfFortuneEventController.IsActive);
        Assert.Equal(DateTime.Today.AddDays(3), DateTime.Parse(PlayerPrefs.GetString("NextWheelOfFortuneEvent", "")));
    }

    [Fact]
    public void APrizeOfACompletedKindGivesItsOwnAlternativeDoubledOnAMultipliedSpin()
    {
        PlayerPrefs.SetString("NextWheelOfFortuneEvent", DateTime.Now.AddMinutes(-1).ToString());
        BuildWheelScene();
        PiecesManager.Instance.TotalPiecesNeeded[CurrencyType.EpicPiece] = 0;
        var prizes = Prizes.WheelPrizeLoader.Instance.Prizes;
        // Each spin first selects the rare prize, then swaps the list to the epic prize, whose
        // kind is complete. AddPrizeToWonList must then add the epic prize's Bill alternative: 5,
        // or 10 when ApplyMultiply is set. Forty spins make it likely that both cases occur.
        var rare = new WheelPrizeController.WheelPrize { prizeType = CurrencyType.RarePiece, prizeAmount = 1, probability = 100, alternativeItem = ShopCharacter.BoxItem.Bill, alternativeAmount = 2 };
        var epic = new WheelPrizeController.WheelPrize { prizeType = CurrencyType.EpicPiece, prizeAmount = 1, probability = 100, alternativeItem = ShopCharacter.BoxItem.Bill, alternativeAmount = 5 };
        var wheel = Singleton<WheelPrizeController>.Instance;

        for (int spin = 0; spin < 40; spin++)
        {
            prizes.Clear();
            prizes.Add(rare);
            wheel.SelectNumberOfPrizes(1);
            prizes.Clear();
            prizes.Add(epic);
            wheel.AddPrizeToWonList();
            Assert.Equal(wheel.ApplyMultiply ? 10 : 5, wheel.PrizeWon.Single(prize => prize.prizeType == CurrencyType.EpicPiece).alternativeAmount);
        }
    }

    [Fact]
    public void ANeedleHitPlaysASoundOnlyDuringASpin()
    {
        TokensManager.Instance.AddTokens(1);
        BuildWheelScene();
        var needle = new GameObject("Needle");
        needle.SetActive(false);
        Host.Set(needle.AddComponent<Collision2DNotifier>(), "MethodToCall", new EventDelegate(panel.OnCollisionWithNeedle));
        needle.SetActive(true);

        // A needle hit before any spin must create no AudioSource. After a tap and one frame, a
        // hit plays the panel's first needle clip.
        needle.SendMessage("OnCollisionEnter2D", new Collision2D());
        Assert.Null(UnityEngine.Object.FindObjectOfType<AudioSource>());
        Gui.Tap(Of<UIButton>(panel, "oneTokenButton"));
        Host.Step();
        needle.SendMessage("OnCollisionEnter2D", new Collision2D());

        AudioSource sound = UnityEngine.Object.FindObjectOfType<AudioSource>();
        Assert.True(sound.isPlaying);
        Assert.Same(Of<AudioClip[]>(panel, "rouletteNeedlesAudio")[0], sound.clip);
    }
}
