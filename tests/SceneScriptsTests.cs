/*
 * Runs single scene scripts of the game inside the test host and checks what they change. Each
 * test builds only the objects a script reads, wires its private fields with Host.Set, activates
 * it, steps frames and then asserts on animators, labels, transforms or sprites. Disabled and
 * WithBox are the shared builders: Disabled keeps the object inactive until its fields are wired,
 * and WithBox gives the object a position and collider bounds. Every test inherits SceneTest, so
 * each one starts from an empty scene with the game's static state reset.
 */
using System.Linq;
using Purchases;
using TemplateUtilities;
using UnityEngine;
using Xunit;

public class SceneScriptsTests : SceneTest
{
    /// <summary>
    /// The object is made inactive before the component is added through Host.AddWired. This lets
    /// the caller set fields with Host.Set and only then call SetActive(true), so the script's
    /// activation callbacks see those fields already filled.
    /// </summary>
    private static T Disabled<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return Host.AddWired<T>(go);
    }

    [Fact]
    public void PlayerAnimationReachesTheAnimatorAndNitroPauseAndResumeChangeItsSpeed()
    {
        // The Animator is on its own object, and the test reads every parameter back from it. So
        // this same Animator has to be injected into animatorController before the player is
        // activated.
        var animator = new GameObject("Model").AddComponent<Animator>();
        var player = Disabled<PlayerAnimationController>("Player");
        Host.Set(player, "animatorController", animator);
        player.gameObject.SetActive(true);
        // One frame is stepped after activation so the controller's per-frame start-up has run
        // before the animation calls.
        Host.Step();

        player.PlayRunAnimation();
        player.EnableFlashLight();
        player.UpdateSpeed();
        // After run, flashlight and UpdateSpeed, the test expects Run and FlashLight to be true
        // and Speed to be 10. The three values are compared as one array, so a failure shows all
        // of them together.
        Assert.Equal(new object[] { true, true, 10f }, new object[] { animator.GetBool("Run"), animator.GetBool("FlashLight"), animator.GetFloat("Speed") });
        player.PlayMenuIdleAnimation();
        player.DisableFlashLight();
        // PlayMenuIdleAnimation must clear Run and set MenuIdle, and DisableFlashLight must clear
        // FlashLight.
        Assert.Equal(new[] { false, true, false }, new[] { animator.GetBool("Run"), animator.GetBool("MenuIdle"), animator.GetBool("FlashLight") });

        // NitroSpeed is called twice on purpose. The speed must still be 1.5 afterwards, so a
        // repeated nitro does not stack, and a single cancel must bring it back to 1.
        player.NitroSpeed();
        player.NitroSpeed();
        Assert.Equal(1.5f, animator.speed);
        player.CancelNitroSpeed();
        Assert.Equal(1f, animator.speed);
        // Pause and Resume are checked through animator.enabled, not through its speed.
        player.Pause();
        Assert.False(animator.enabled);
        player.Resume();
        Assert.True(animator.enabled);
    }

    /// <summary>
    /// Places a new object at a world position, gives it a BoxCollider of the given size and then
    /// adds the component under test. Scripts that measure distance or overlap therefore get bounds
    /// to work with.
    /// </summary>
    private static T WithBox<T>(string name, Vector3 position, Vector3 size) where T : Component
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = size;
        return go.AddComponent<T>();
    }

    [Fact]
    public void TheBusHonksAndFlashesWhenSomeoneIsCloseBehindItInItsLane()
    {
        // The player's 2x2x4 box starts at z = -30, which is 50 units from the bus at z = 20.
        // Nothing may sound during the first three frames.
        var player = WithBox<Controller>("Player", new Vector3(0, 0, -30), new Vector3(2, 2, 4));
        GameController.Instance.player = player.gameObject;
        // A truck is assigned to enemyRandomControllerXL before StartPlaying. It sits at x = 50,
        // far from the bus's lane at x = 0.
        Host.Set(GameController.Instance, "enemyRandomControllerXL", WithBox<ControllerEnemyRandom>("Truck", new Vector3(50, 0, 0), Vector3.one));
        GameController.Instance.StartPlaying();
        // The bus is marked active and given the AudioSource and Animation that the test expects
        // to start. BusHorn is added last, once those components exist.
        var bus = WithBox<Item>("Bus", new Vector3(0, 0, 20), new Vector3(2, 2, 6));
        bus.itemActive = true;
        bus.gameObject.AddComponent<AudioSource>();
        bus.gameObject.AddComponent<Animation>();
        bus.gameObject.AddComponent<BusHorn>();

        Host.Step(3);
        Assert.False(bus.GetComponent<AudioSource>().isPlaying);
        // Moving the player to x = 0.5, z = 10 puts it 10 units from the bus centre along z and
        // half a unit off its axis. One frame must then start both the sound and the animation.
        player.transform.position = new Vector3(0.5f, 0, 10);
        Host.Step();

        Assert.True(bus.GetComponent<AudioSource>().isPlaying);
        Assert.True(bus.GetComponent<Animation>().isPlaying);
    }

    [Fact]
    public void ScorePopUpsShowOneAtATimeQueueTheNextAndClearWhenGameplayStarts()
    {
        // The GUI gets one section holding a Gameplay panel, so the test can later check that
        // opening that panel clears the score label.
        GUIManager gui = Gui.Build(new[] { Gui.Section("Race", "Gameplay") }, new PanelController[] { Gui.Prefab<MainMenuPanelController>("Gameplay") }, new PopUpController[0]);
        var scores = Disabled<ScoreAddController>("Scores");
        // Only Coin gets a currency sprite here, because the coin pickup is the only currency
        // event in this test.
        Host.Set(scores, "currencySprites", new[] { new ScoreAddController.CurrencySprite { itemType = CurrencyType.Coin, iconName = "coin_icon" } });
        // Two TweenScales are created disabled under the animation controller and injected as its
        // score and currency tweeners.
        var animations = Gui.Field<GameplayPanelAnimationController>(scores, "animationController");
        var scoreTween = Gui.Child(animations.gameObject, "Score tween").AddComponent<TweenScale>();
        var currencyTween = Gui.Child(animations.gameObject, "Currency tween").AddComponent<TweenScale>();
        scoreTween.enabled = currencyTween.enabled = false;
        // The end of the currency tween is hooked to the score controller's
        // onCurrencyAddTweenerFinished, so the finish reaches it as it would in a built scene.
        currencyTween.AddOnFinished(scores.onCurrencyAddTweenerFinished);
        Host.Set(animations, "scoreAddTweener", scoreTween);
        Host.Set(animations, "currencyAddTweener", currencyTween);
        scores.gameObject.SetActive(true);
        Host.Step(3);
        UILabel text = Gui.Field<UILabel>(scores, "textAddLabel"), amount = Gui.Field<UILabel>(scores, "currencyAmount");
        GameObject currency = Gui.Field<GameObject>(scores, "currencyAdd");

        // Two score events and a coin pickup arrive in the same frame, so only the first may be
        // shown right away.
        GameAttribute.OnPlayerScores("Jump +", 1500);
        GameAttribute.OnPlayerScores("Ramp +", 200);
        var coins = new GameObject("Coins").AddComponent<VerticalCoins>();
        coins.itemType = Item.TypeItem.Vertical_Coins;
        coins.Value = 5;
        // The pickup is worth 5 coins and the multiplier is 2, which gives the "x10" expected in
        // the currency label.
        GameController.Instance.CurrenCoinMultiplier = 2;
        Controller.OnPlayerGotItem(coins);
        // The first score shows as "Jump +1.500", so 1500 is printed with a dot grouping the
        // thousands. The currency label already reads "x10", but its object stays hidden while the
        // score is on screen.
        Assert.Equal(new object[] { "Jump +1.500", "x10", false }, new object[] { text.text, amount.text, currency.activeSelf });

        // After about a second the score text is empty and the currency pop-up is visible. After
        // another second the ramp score shows and the currency amount is cleared. So the coin
        // pickup is shown before the ramp score, even though it arrived after it.
        Host.Run(1.05f);
        Assert.Equal(new object[] { "", true }, new object[] { text.text, currency.activeSelf });
        Host.Run(1.05f);
        Assert.Equal(new object[] { "Ramp +200", "", false }, new object[] { text.text, amount.text, currency.activeSelf });

        // Opening the Gameplay panel must empty and hide the score label while the ramp score is
        // still showing.
        gui.OpenPanelWithId("Gameplay");
        Assert.Equal(new object[] { "", false }, new object[] { text.text, text.gameObject.activeSelf });

        // Relaunch is not called here. So this check shows that destroying the controller itself
        // removes its handler from the static OnPlayerScores event.
        Object.Destroy(scores.gameObject);
        Assert.DoesNotContain(scores, GameAttribute.OnPlayerScores.GetInvocationList().Select(handler => handler.Target));
    }

    [Fact]
    public void PropsFollowTheSelectedCharacterAndThemeScriptsFollowTheTheme()
    {
        // The prop belongs to "Robber02". Its renderer stays off until character index 1 is
        // selected, which the test takes to be that character.
        var prop = Disabled<CharacterProp>("Hat");
        Host.Set(prop, "characterId", "Robber02");
        prop.gameObject.SetActive(true);
        Assert.False(Gui.Field<MeshRenderer>(prop, "meshRenderer").enabled);
        ShopCharacter.Instance.SelectCharacter(1);
        Assert.True(Gui.Field<MeshRenderer>(prop, "meshRenderer").enabled);

        // Theme ids 10 and 20 sit at indices 0 and 1. The activator and the music choose by index,
        // while EnableDependingOnTheme lists theme ids, and here it lists only 20.
        Host.Set(PatternSystem.Instance, "themeIds", new[] { 10, 20 });
        GameObject desert = new GameObject("Desert"), city = new GameObject("City"), cactus = new GameObject("Cactus");
        var activator = Disabled<ThemeDependentObjectActivator>("Activator");
        Host.Set(activator, "objectsByTheme", new[] { desert, city });
        activator.gameObject.SetActive(true);
        var music = Disabled<AudioSelectorByTheme>("Music");
        AudioClip[] clips = { new AudioClip(), new AudioClip() };
        Host.Set(music, "audiosByTheme", clips);
        music.gameObject.SetActive(true);
        var onlyInCity = Disabled<EnableDependingOnTheme>("Only in the city");
        Host.Set(onlyInCity, "targetObjects", new[] { cactus });
        Host.Set(onlyInCity, "themesWhereTargetsWillBeEnabled", new[] { 20 });
        onlyInCity.gameObject.SetActive(true);
        // At theme index 0 only the first object is active and the first clip is set. The cactus
        // stays off because id 10 is not in its list.
        Assert.Equal(new[] { true, false, false }, new[] { desert.activeSelf, city.activeSelf, cactus.activeSelf });
        Assert.Same(clips[0], Gui.Field<AudioSource>(music, "audioSource").clip);

        // The activator and the music follow the theme switch with nothing else done.
        // EnableDependingOnTheme is toggled off and on so that it evaluates the new theme.
        PatternSystem.Instance.SetCurrentThemeIndex(1);
        onlyInCity.gameObject.SetActive(false);
        onlyInCity.gameObject.SetActive(true);

        Assert.Equal(new[] { false, true, true }, new[] { desert.activeSelf, city.activeSelf, cactus.activeSelf });
        Assert.Same(clips[1], Gui.Field<AudioSource>(music, "audioSource").clip);

        // The desert object is not destroyed. After the activator is gone, switching back to index
        // 0 must leave desert off, so a destroyed activator no longer reacts to theme changes.
        Object.Destroy(activator.gameObject);
        PatternSystem.Instance.SetCurrentThemeIndex(0);
        Assert.False(desert.activeSelf);
    }

    [Fact]
    public void TheBlobShadowSitsOnTheGroundBelowItsObjectAndShrinksWithHeight()
    {
        // The ground is on layer 8, and its box top is at y = 0 (centre -0.5, height 1). The mask
        // 1 << 8 given to the shadow selects only that layer.
        var ground = new GameObject("Ground") { layer = 8 };
        var box = ground.AddComponent<BoxCollider>();
        box.center = new Vector3(0, -0.5f, 0);
        box.size = new Vector3(100, 1, 100);
        var car = new GameObject("Car");
        car.transform.position = new Vector3(1, 3, 5);
        var shadow = Disabled<BlobShadowEffect>("Shadow");
        // The expected values come from this set-up. Position is (1, 0.05, 5): the car's x and z,
        // 0.05 above the ground top. Scale x starts at 2, and with the car 3 units up the expected
        // value is 2 - 3/18 ≈ 1.8333.
        shadow.transform.localScale = new Vector3(2, 1, 2);
        Host.Set(shadow, "parentPosition", car.transform);
        Host.Set(shadow, "groundMask", (LayerMask)(1 << 8));
        shadow.gameObject.SetActive(true);

        Host.Step(2);

        Assert.Equal(new Vector3(1, 0.05f, 5), shadow.transform.position);
        Assert.Equal(2f - 3f / 18f, shadow.transform.localScale.x, 4);
    }

    [Fact]
    public void TheTutorialColliderPassesTheStepOfItsPatternWhenThePlayerEnters()
    {
        // The pattern entries are 4 and 7. A collider whose currentPatternIndex is 7 matches the
        // entry at index 1, and TutorialStepPassed is expected to become that index.
        PatternSystem.Instance.tutorialPattern = new[] { new PatternSystem.TutorialPatternEntry { itemPattern = 4 }, new PatternSystem.TutorialPatternEntry { itemPattern = 7 } };
        var step = new GameObject("Step").AddComponent<TutorialStepCollider>();
        step.currentPatternIndex = 7;
        var enemy = new GameObject("Enemy").AddComponent<Collider>();
        var player = new GameObject("Player") { tag = "Player" }.AddComponent<Collider>();

        // SendMessage calls OnTriggerEnter directly, without physics. The untagged enemy collider
        // leaves the step at -1, and only the collider tagged Player passes it.
        step.gameObject.SendMessage("OnTriggerEnter", enemy);
        Assert.Equal(-1, GameController.Instance.TutorialStepPassed);
        step.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.Equal(1, GameController.Instance.TutorialStepPassed);
    }

    [Fact]
    public void TheGuiTextureFitsTheDevicesResolution()
    {
        // One device, iPhone5 at 640x1136, is registered. A screen of exactly that size must get
        // the iphone texture, and a 1280x720 screen must get the ipad texture.
        var resolution = Disabled<GUIResolution>("Resolution");
        Host.Set(resolution, "devices", new[] { new GUIResolution.Device { name = "iPhone5", width = 640, height = 1136 } });
        resolution.gameObject.SetActive(true);
        Texture2D ipad = new Texture2D(), iphone = new Texture2D();
        var background = new GameObject("Background");
        background.SetActive(false);
        background.AddComponent<UITexture>();
        var fit = background.AddComponent<GUITextureResolution>();
        fit.ipad = ipad;
        fit.iphone = iphone;
        // The screen size is set before the background is activated, so the first fit uses it.
        // After the later size change, Refresh is called explicitly.
        Screen.width = 640;
        Screen.height = 1136;
        background.SetActive(true);
        Host.Step();
        Assert.Same(iphone, background.GetComponent<UITexture>().mainTexture);

        Screen.width = 1280;
        Screen.height = 720;
        fit.Refresh();
        Assert.Same(ipad, background.GetComponent<UITexture>().mainTexture);
    }

    private static T Widget<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    [Fact]
    public void BuyButtonsShowOnePriceOrTwoCostsAndUpgradeButtonsTheirMaxLevel()
    {
        // The references object is filled with fresh widgets, and TwoCosts gets the two slots the
        // two-cost layout uses.
        var buy = new BuyButtonsGUIReferences
        {
            Button_GameCurrency = Widget<UIButton>("Buy"), Button_IAP = Widget<UIButton>("Buy IAP"), PriceLabel_GameCurrency = Widget<UILabel>("Price"),
            PriceLabel_IAP = Widget<UILabel>("IAP price"), GameCurrencyIcon = Widget<UISprite>("Icon"),
            CostReferences = new BuyButtonsGUIReferences.CostGUIReferences
            {
                TwoCostsContainer = new GameObject("Two costs"),
                TwoCosts = Enumerable.Range(0, 2).Select(i => new BuyButtonsGUIReferences.CostGUIReferences.PieceGUI { CostIcon = Widget<UISprite>("Cost icon"), CostLabel = Widget<UILabel>("Cost") }).ToArray()
            }
        };

        // A single coin price sets sprite "icon_coin" and hides both the two-cost container and
        // the IAP label. A RealMoney price shows the IAP label with the text exactly as given.
        buy.SetPrice(CurrencyType.Coin, "500");
        Assert.Equal(new object[] { "icon_coin", "500", false, false }, new object[] { buy.GameCurrencyIcon.spriteName, buy.PriceLabel_GameCurrency.text, buy.CostReferences.TwoCostsContainer.activeSelf, buy.PriceLabel_IAP.gameObject.activeSelf });
        buy.SetPrice(CurrencyType.RealMoney, "0.99");
        Assert.Equal(new object[] { true, "0.99" }, new object[] { buy.PriceLabel_IAP.gameObject.activeSelf, buy.PriceLabel_IAP.text });
        // Two purchase units switch to the two-cost container and hide the single icon. The second
        // slot shows the second unit, "icon_commonpiece" and 10. Across the cases here, the sprite
        // name is "icon_" plus the currency name in lower case.
        buy.SetPrices(new[] { new GameCurrencyPurchase.PurchaseUnit(1500, CurrencyType.Coin), new GameCurrencyPurchase.PurchaseUnit(10, CurrencyType.CommonPiece) });
        Assert.Equal(new object[] { true, false, "icon_commonpiece", "10" }, new object[] { buy.CostReferences.TwoCostsContainer.activeSelf, buy.GameCurrencyIcon.gameObject.activeSelf, buy.CostReferences.TwoCosts[1].CostIcon.spriteName, buy.CostReferences.TwoCosts[1].CostLabel.text });
        buy.HideBuyButtons();
        Assert.False(buy.Button_GameCurrency.gameObject.activeSelf || buy.Button_IAP.gameObject.activeSelf);

        var upgrade = new BuyUpgradesGUIReferences { Button = Widget<UIButton>("Upgrade"), GameCurrencyPriceLabel = Widget<UILabel>("Price"), MaxLevelLabel = Widget<UILabel>("Max"), GameCurrencyIcon = Widget<UISprite>("Icon") };
        // DisableButton disables the button, hides the price and shows the given text. The later
        // SetPrice must re-enable the button and hide the max-level label again.
        upgrade.DisableButton("MAX LEVEL");
        Assert.Equal(new object[] { false, false, "MAX LEVEL", true }, new object[] { upgrade.Button.isEnabled, upgrade.GameCurrencyPriceLabel.gameObject.activeSelf, upgrade.MaxLevelLabel.text, upgrade.MaxLevelLabel.gameObject.activeSelf });
        upgrade.SetPrice(new ShopCharacter.ItemData { price = 300, priceType = CurrencyType.Buck });
        Assert.Equal(new object[] { true, "300", "icon_buck", false }, new object[] { upgrade.Button.isEnabled, upgrade.GameCurrencyPriceLabel.text, upgrade.GameCurrencyIcon.spriteName, upgrade.MaxLevelLabel.gameObject.activeSelf });
    }

    [Fact]
    public void TheSelectedModelGoesUnderItsParentWithItsAnimationAndTheRunnerParametersGiveTheAccountsSocialData()
    {
        // The robber and the van are injected as the only character model and the only vehicle
        // model.
        GameObject robber = new GameObject("Robber 1"), van = new GameObject("Van"), stand = new GameObject("Stand");
        robber.AddComponent<Animator>();
        var atrezzo = Host.AddWired<VehicleInShopAtrezzoManager>(Gui.Child(van, "Atrezzo"));
        var roofLights = new GameObject("Roof lights");
        Host.Set(atrezzo, "raceOnlyElements", new[] { roofLights });
        Host.Set(ShopCharacter.Instance, "characterModels", new[] { robber });
        Host.Set(ShopCharacter.Instance, "vehicleModels", new[] { van });

        // With state name "Idle", the character model is moved under the stand and its animator
        // enters that state.
        PlayerRepresentationManager.SetPlayerRepresentationAsChildOf(stand, "Idle");
        Assert.Same(stand.transform, robber.transform.parent);
        Assert.True(robber.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        // StarsPack is available only while PurchasesManager.CharactersAvailable is true, and
        // StarterPack stays available after it is cleared.
        Assert.True(PlayerRepresentationManager.IsPackAvailable("StarsPack"));
        PurchasesManager.Instance.CharactersAvailable = false;
        Assert.False(PlayerRepresentationManager.IsPackAvailable("StarsPack"));
        Assert.True(PlayerRepresentationManager.IsPackAvailable("StarterPack"));
        // Called with no state name, once characters are unavailable, this puts the van under the
        // stand and turns off the atrezzo's race-only lights.
        PlayerRepresentationManager.SetPlayerRepresentationAsChildOf(stand);
        Assert.Same(stand.transform, van.transform.parent);
        Assert.False(roofLights.activeSelf);

        // The social data and the avatar-force rule come from RunnerParameters' own data, not from
        // this scene. The networks are expected in the order Facebook, then Twitter.
        SocialData social = RunnerParameters.Instance.SocialData;
        Assert.Equal("support@studio.example", social.AccountMail);
        Assert.Equal(new[] { "Facebook", "Twitter" }, social.AccountSocialNetworks.Values.Select(network => network.PackageName));
        Assert.Equal("fb://profile/runner", social.AccountSocialNetworks[SocialNetworkParameters.Ids.Facebook].PackageUrl);
        Assert.True(RunnerParameters.Instance.ApplyForceToAvatarOfType(typeof(Controller)));
        Assert.False(RunnerParameters.Instance.ApplyForceToAvatarOfType(typeof(ControllerEnemyRandom)));
    }

    [Fact]
    public void UpgradePositionsLoadFromResourcesAndAssetPathsResolveAndCachePerProperty()
    {
        // UpgradePositionData.Instance is read from Resources, and the layouts and entries are
        // indexed as stored in that asset.
        Assert.Equal(new Vector3(300, 0, 0), UpgradePositionData.Instance.layouts[1].data[2].tweenPosEnd);
        Assert.Equal(new Vector3(0, -180, 0), UpgradePositionData.Instance.layouts[0].data[2].tweenPosStart);

        // Paths are looked up per property key and file name. A found path must lie under a
        // Resources folder, IsValidPath rejects one that does not, and FormatPath reduces it to
        // the extension-less name that Resources.Load takes.
        var attribute = new AssetPathAttribute(typeof(AdMediationSettings), true);
        string path = attribute.FindFullResourcesAssetPath("settings", "AdMediationSettings");
        Assert.EndsWith("/Resources/AdMediationSettings.json", path);
        Assert.True(attribute.IsValidPath(path));
        Assert.False(attribute.IsValidPath("Art/AdMediationSettings.json"));
        Assert.Equal("AdMediationSettings", attribute.FormatPath(path));
        // Nothing is cached for a key until SetAssetOf, and then GetAssetOf returns the same
        // object. An unknown key gives null.
        Assert.False(attribute.IsAssetCached("settings"));
        var settings = Resources.Load<AdMediationSettings>(attribute.FormatPath(path));
        attribute.SetAssetOf("settings", settings);
        Assert.Same(settings, attribute.GetAssetOf("settings"));
        Assert.True(attribute.IsAssetCached("settings"));
        Assert.Equal(path, attribute.FindFullResourcesAssetPath("settings", "AdMediationSettings"));
        // A file name that matches no asset, or a path under Sheets, gives an empty string rather
        // than null.
        Assert.Equal(string.Empty, attribute.FindFullResourcesAssetPath("settings", "Settings"));
        Assert.Equal(string.Empty, attribute.FindFullResourcesAssetPath("sheet", "Sheets/live/Mission"));
        Assert.Null(attribute.GetAssetOf("other"));
    }
}
