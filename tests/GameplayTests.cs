/*
 * Checks the race: the reactor and fireball skills and their button, generic boosters and their
 * cooldowns, crashes and the save offer, the camera, boss reward pick-ups, item-type names and the
 * mystery safe view. Each test builds a player with BuildRace, which starts a race through
 * GameController.Instance. Tests write private fields by name with Host.Set and move time with
 * Host.Run or Host.Step. Speed, coins and life are read from the GameAttribute singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlleTro;
using Purchases;
using UnityEngine;
using Xunit;

public class GameplayTests : SceneTest
{
    /// <summary>
    /// Keyframes (0,0) and (1,1) with slopes of 1 make a straight line, so these curves give back
    /// their input between 0 and 1.
    /// </summary>
    private static readonly AnimationCurve Linear = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));

    /// <summary>A race: the game, its attributes and the player, with what the test puts on the player, started.</summary>
    private static Controller BuildRace(Action<GameObject> equip)
    {
        var player = new GameObject("Player");
        // The player stays inactive while equip adds and sets up components, so their start-up
        // code sees those settings on activation.
        player.SetActive(false);
        var controller = player.AddComponent<Controller>();
        equip(player);
        player.SetActive(true);
        GameController.Instance.player = player;
        Host.Step();
        GameController.Instance.StartPlaying();
        return controller;
    }

    /// <summary>The race's sections: Gameplay, whose panel holds the skill button, Save Me and Score.</summary>
    private static GUIManager BuildRaceGui() =>
        Gui.Build(new[] { Gui.Section("Gameplay", "Gameplay"), Gui.Section("Save Me", "Save Me"), Gui.Section("Score", "Score") },
            new PanelController[] { Gui.Prefab<GameplayPanelController>("Gameplay"), Gui.Prefab<SaveMePanelController>("Save Me"), Gui.Prefab<ScorePanelCotnroller>("Score") }, new PopUpController[0]);

    /// <summary>
    /// Adds a reactor with 5 active seconds and 8 cooldown seconds that lifts the player to height
    /// 6 within its first second.
    /// </summary>
    private static ReactorSkill AddReactor(GameObject player)
    {
        Host.AddWired<PlayerReactorController>(player);
        var reactor = player.AddComponent<ReactorSkill>();
        Host.Set(reactor, "useType", VehicleSkill.UseType.Duration);
        Host.Set(reactor, "durationInSeconds", 5f);
        Host.Set(reactor, "cooldownInSeconds", 8f);
        Host.Set(reactor, "analyticsId", "Reactor");
        Host.Set(reactor, "iconName", "icon_reactor");
        Host.Set(reactor, "reactorStartRotation", Linear);
        Host.Set(reactor, "reactorFallRotation", Linear);
        Host.Set(reactor, "maxRotation", 20f);
        Host.Set(reactor, "playerHeightWhenUsingReactor", 6f);
        Host.Set(reactor, "timeUntillPlayerReachesMaxHeight", 1f);
        return reactor;
    }

    [Fact]
    public void TheReactorDoublesTheSpeedLiftsThePlayerThenGroundsItAndRechargesAfterItsCooldown()
    {
        Controller player = BuildRace(p => AddReactor(p));
        var reactor = (ReactorSkill)player.Skill;
        int recharged = 0;
        reactor.OnSkillRecharged += () => recharged++;

        reactor.ActivateSkill();
        // Activating doubles the race speed from 10 to 20 and logs exactly one analytics event.
        Assert.Equal(20f, GameAttribute.Instance.CurrentRaceSpeed);
        Assert.Equal("logEventGoogleAnalytics|IUsed|1_0|Van_Reactor|1,,0", Bridge.Calls.Single());
        Host.Run(1.1f);
        // At 1.1 s, past the one-second rise, the player is at the full height of 6.
        Assert.Equal(6f, player.transform.position.y, 3);
        Assert.True(Gui.Field<GameObject>(player.GetComponent<PlayerReactorController>(), "reactor").activeSelf);

        Host.Run(4f);
        Assert.False(Gui.Field<GameObject>(player.GetComponent<PlayerReactorController>(), "reactor").activeSelf);
        Assert.Equal(0f, player.transform.position.y, 3);
        Assert.Equal(10f, GameAttribute.Instance.CurrentRaceSpeed);
        // At 5.1 s the active time is over: the player is grounded, the speed is 10 again, and the
        // 8-second cooldown has begun, with 7.5 to 8 seconds left.
        Assert.InRange(reactor.CooldownRemainingTime, 7.5f, 8f);
        Host.Run(8.1f);
        Assert.Equal(1, recharged);

        reactor.ActivateSkill();
        GameController.Instance.StartPlaying();
        // A new race started while the reactor is active resets it: the speed is 10, the active
        // time is back at its full 5, and 6 seconds later the cooldown still reads its full 8.
        Assert.Equal(10f, GameAttribute.Instance.CurrentRaceSpeed);
        Assert.Equal(5f, reactor.SkillActiveRemainingTime);
        Host.Run(6f);
        Assert.Equal(8f, reactor.CooldownRemainingTime);
    }

    /// <summary>
    /// Adds a fireball skill with three charges one second apart and a 6-second full cooldown.
    /// Fireballs are thrown from 2 ahead of and 1 above the player at twice the race speed.
    /// secondsBeforeFireballIsDestroyed is 3, and a fireball takes 0.5 s to be consumed after a
    /// hit. Layer 9 is invulnerable, and only Vertical_Coins obstacles are destroyable.
    /// </summary>
    private static FireballSkill AddFireball(GameObject player)
    {
        var prefab = Host.AddWired<Fireball>(Host.Prefab(new GameObject("Fireball")));
        Gui.Field<GameObject>(prefab, "model").AddComponent<ParticleSystem>();
        Host.Set(prefab, "invulnerableLayers", (LayerMask)(1 << 9));
        Host.Set(prefab, "destroyableItemTypes", new[] { Item.TypeItem.Vertical_Coins });
        Host.Set(prefab, "secondsUntilFireballConsumes", 0.5f);
        var skill = Host.AddWired<FireballSkill>(player);
        Host.Set(player.GetComponent<Pool>(), "prefab", prefab.gameObject);
        Gui.Field<Transform>(skill, "fireballTrhowPosition").localPosition = new Vector3(0, 1, 2);
        Host.Set(skill, "useType", VehicleSkill.UseType.Charges);
        Host.Set(skill, "maxChargesCount", 3);
        Host.Set(skill, "cooldownBetweenChargesInSeconds", 1f);
        Host.Set(skill, "cooldownInSeconds", 6f);
        Host.Set(skill, "secondsBeforeFireballIsDestroyed", 3);
        Host.Set(skill, "fireballSpeedMultiplier", 2f);
        return skill;
    }

    /// <summary>
    /// Gives the owner a child named Collider on the given layer with a Collider, which is passed
    /// to OnTriggerEnter as what was hit.
    /// </summary>
    private static Collider ColliderOn(GameObject owner, int layer = 0)
    {
        GameObject part = Gui.Child(owner, "Collider");
        part.layer = layer;
        return part.AddComponent<Collider>();
    }

    private static GameObject Obstacle(bool ramp, Item.TypeItem type)
    {
        var obstacle = new GameObject("Obstacle").AddComponent<ObstacleType>();
        obstacle.itemType = type;
        Host.Set(obstacle, "isRamp", ramp);
        return obstacle.gameObject;
    }

    [Fact]
    public void AFireballFliesAtRaceSpeedDestroysEnemiesAndListedObstaclesAndIsConsumed()
    {
        Controller player = BuildRace(p => { AddFireball(p); p.transform.position = new Vector3(0, 0, 30); });
        var skill = (FireballSkill)player.Skill;

        skill.ActivateSkill();
        Fireball fireball = UnityEngine.Object.FindObjectOfType<Fireball>();
        Host.Run(0.5f);
        // Thrown at z 32, 2 ahead of the player at 30, the fireball covers 0.5 s × 10 × 2 = 10
        // units and reaches 42.
        Assert.Equal(32f + 10f, fireball.transform.position.z, 1);

        var enemy = new GameObject("Enemy").AddComponent<ControllerEnemyRandom>();
        fireball.gameObject.SendMessage("OnTriggerEnter", ColliderOn(enemy.gameObject));
        Assert.False(enemy.gameObject.activeSelf);
        Assert.True(Gui.Field<GameObject>(fireball, "hitExplossion").activeSelf);
        // A hit enemy is switched off and the hit explosion is shown. 0.6 s later, past the 0.5 s
        // consume time, the fireball is inactive.
        Host.Run(0.6f);
        Assert.False(fireball.gameObject.activeSelf);

        GameObject ramp = Obstacle(true, Item.TypeItem.Vertical_Coins), wall = Obstacle(false, Item.TypeItem.Vertical_Coins), other = Obstacle(false, Item.TypeItem.Null);
        var shield = new GameObject("Shielded enemy").AddComponent<ControllerEnemyRandom>();
        skill.ActivateSkill();
        // The next throw reuses the consumed fireball object.
        Assert.Same(fireball, UnityEngine.Object.FindObjectOfType<Fireball>());
        foreach (GameObject target in new[] { ramp, other }) fireball.gameObject.SendMessage("OnTriggerEnter", ColliderOn(target));
        fireball.gameObject.SendMessage("OnTriggerEnter", ColliderOn(shield.gameObject, 9));
        fireball.gameObject.SendMessage("OnTriggerEnter", ColliderOn(wall));
        // A ramp, an obstacle of an unlisted type and an enemy on layer 9 all survive. Only the
        // non-ramp obstacle of a listed type is destroyed.
        Assert.Equal(new[] { true, true, true, false }, new[] { ramp.activeSelf, other.activeSelf, shield.gameObject.activeSelf, wall.activeSelf });

        Host.Run(1.1f);
        skill.ActivateSkill();
        // 3.1 s outlasts the 3 seconds of secondsBeforeFireballIsDestroyed, and the fireball is
        // disabled. A further 0.6 s outlasts the consume time.
        Host.Run(3.1f);
        Assert.False(fireball.enabled);
        Host.Run(0.6f);
        Assert.False(fireball.gameObject.activeSelf);
    }

    [Fact]
    public void TheLastFireballChargeStartsTheFullCooldownWhichRefillsTheCharges()
    {
        Controller player = BuildRace(p => AddFireball(p));
        VehicleSkill skill = player.Skill;
        int available = 0, finished = 0;
        skill.OnChargeAvailable += () => available++;
        skill.OnSkillFinished += () => finished++;

        skill.ActivateSkill();
        Host.Run(1.1f);
        skill.ActivateSkill();
        skill.ActivateSkill();

        // The 1.1 s wait gives one charge-available signal. The third charge finishes the skill
        // once and leaves no charges.
        Assert.Equal(new[] { 1, 1, 0 }, new[] { available, finished, skill.CurrentChargesCount });
        // 6.1 s outlasts the full cooldown and refills all three charges.
        Host.Run(6.1f);
        Assert.Equal(3, skill.CurrentChargesCount);
    }

    [Fact]
    public void TheSkillButtonFollowsTheSkillsUseActiveTimeAndCooldown()
    {
        Controller player = BuildRace(p => AddReactor(p));
        var gui = Host.AddWired<VehicleSkillGUIController>(new GameObject("Skill Button"));
        Host.Set(gui, "skillNotAvailableIconColorTint", Color.gray);
        Host.Step();
        var button = Gui.Field<UIButton>(gui, "activateSkillButton");
        var slider = Gui.Field<UISlider>(gui, "timerSlider");
        var icon = Gui.Field<UISprite>(gui, "icon");

        // Invoking this static delegate brings up the button. The reactor has no charges, so the
        // charges label stays hidden.
        GameplayPanelController.OnShowConsumiblesButtonDisappeared();
        Assert.True(button.isEnabled);
        Assert.Equal(new object[] { 1f, "icon_reactor", false }, new object[] { slider.value, icon.spriteName, Gui.Field<UILabel>(gui, "chargesCountLabel").gameObject.activeSelf });

        gui.OnSkillButtonClicked();
        Assert.False(button.isEnabled);
        Host.Run(2.5f);
        // Halfway through the 5 active seconds, the slider is at half.
        Assert.Equal(0.5f, slider.value, 1);
        Host.Run(2.6f + 4f);
        Assert.Equal(Color.gray, icon.color);
        // At 9.1 s, 4.1 of the 8 cooldown seconds have passed, so the slider is near half again
        // and the icon is tinted gray.
        Assert.Equal(0.5f, slider.value, 1);
        Host.Run(4.1f);
        // At 13.2 s, past 5 + 8 seconds, the slider is full, the button is enabled and the icon is
        // white.
        Assert.Equal(new object[] { 1f, true, Color.white }, new object[] { slider.value, button.isEnabled, icon.color });

        UnityEngine.Object.Destroy(gui.gameObject);
        // Destroying the button takes its handler off the static delegate.
        Assert.DoesNotContain(gui, GameplayPanelController.OnShowConsumiblesButtonDisappeared.GetInvocationList().Select(handler => handler.Target));
    }

    [Fact]
    public void TheSkillButtonShowsTheChargesLeft()
    {
        BuildRace(p => AddFireball(p));
        var gui = Host.AddWired<VehicleSkillGUIController>(new GameObject("Skill Button"));
        Host.Step();
        GameplayPanelController.OnShowConsumiblesButtonDisappeared();
        var charges = Gui.Field<UILabel>(gui, "chargesCountLabel");
        // The label reads x and the number of charges left: x3 here, then x2 after one throw.
        Assert.Equal("x3", charges.text);

        gui.OnSkillButtonClicked();

        Assert.Equal("x2", charges.text);
    }

    [Fact]
    public void AGenericBoosterShowsOneBoosterByWeightAfterItsCooldownAndNoSprintDuringTheHeadStart()
    {
        var boosters = new GameObject("Boosters");
        boosters.SetActive(false);
        // Null, Sprint and Shield each get a 5-second cooldown. The Null entry is the one that
        // records this generic booster's showings.
        Host.Set(boosters.AddComponent<BoosterManager>(), "cooldowns", new[] { Item.TypeItem.Null, Item.TypeItem.ItemSprint, Item.TypeItem.ItemShield }
            .Select(type => new BoosterManager.BoosterCooldown { itemType = type, cooldown = 5 }).ToArray());
        boosters.SetActive(true);
        Controller player = BuildRace(p => { });
        var generic = new GameObject("Generic").AddComponent<GenericBooster>();
        generic.appearanceProbability = 100;
        Item sprint = Gui.Child(generic.gameObject, "Sprint").AddComponent<Item>(), shield = Gui.Child(generic.gameObject, "Shield").AddComponent<Item>();
        sprint.itemType = Item.TypeItem.ItemSprint;
        shield.itemType = Item.TypeItem.ItemShield;
        generic.boosterTypeProbabilities = new[] { new GenericBooster.TypeProbability { item = sprint, probability = 50 }, new GenericBooster.TypeProbability { item = shield, probability = 50 } };

        generic.Enable();
        Assert.False(sprint.itemActive || shield.itemActive);
        // Nothing shows before raceTime is set. At 6, past the 5-second cooldown, exactly one of
        // the two items shows.
        GameController.Instance.raceTime = 6;
        generic.Enable();
        Assert.True(sprint.itemActive ^ shield.itemActive);
        // That showing is recorded at 6, so another Enable at the same time shows nothing.
        Assert.Equal(6, BoosterManager.Instance.BoosterTimeTracker[Item.TypeItem.Null].TimeSinceLastUsed);
        generic.Enable();
        Assert.False(sprint.itemActive || shield.itemActive);

        // With a head start of 10 on the player, twenty showings 6 seconds apart all pick the
        // shield despite 50/50 weights, so no sprint is offered during the head start.
        player.timeHeadStart = 10;
        for (int race = 1; race <= 20; race++)
        {
            GameController.Instance.raceTime = 6 + race * 6;
            generic.Enable();
            Assert.True(shield.itemActive && !sprint.itemActive);
        }
        // With the shield just used at 200 and the sprint excluded, nothing is left to show.
        BoosterManager.Instance.BoosterTimeTracker[Item.TypeItem.ItemShield].TimeSinceLastUsed = GameController.Instance.raceTime = 200;
        generic.Enable();
        Assert.False(sprint.itemActive || shield.itemActive);
    }

    [Fact]
    public void ASaveAndASecondRaceOpenTheGameplayPanelTheSkillButtonRecoversAndTheSecondRaceStartsFromNothing()
    {
        var boosters = new GameObject("Boosters");
        boosters.SetActive(false);
        Host.Set(boosters.AddComponent<BoosterManager>(), "cooldowns", new[] { new BoosterManager.BoosterCooldown { itemType = Item.TypeItem.ItemShield, cooldown = 5 } });
        boosters.SetActive(true);
        Controller player = BuildRace(p => AddReactor(p));
        GUIManager manager = BuildRaceGui();
        var generic = new GameObject("Generic").AddComponent<GenericBooster>();
        generic.appearanceProbability = 100;
        Item shield = Gui.Child(generic.gameObject, "Shield").AddComponent<Item>();
        generic.itemType = shield.itemType = Item.TypeItem.ItemShield;
        generic.boosterTypeProbabilities = new[] { new GenericBooster.TypeProbability { item = shield, probability = 100 } };
        Host.Run(3.2f);
        var gui = manager.GetComponentInChildren<VehicleSkillGUIController>();
        // The reactor is used before the crash, so its cooldown runs through the save.
        gui.OnSkillButtonClicked();
        Host.Run(5.1f);
        GameController.Instance.raceTime = 20;
        generic.Enable();
        Assert.True(shield.itemActive);
        // Coins are set to 4 so that the next race can be seen to start from 0.
        GameAttribute.Instance.coin = 4;
        Collider body = ColliderOn(player.gameObject);
        var wall = new GameObject("Wall").AddComponent<ObstacleType>();
        // A wall's trigger on the player's collider is a crash, and SaveMe brings the gameplay
        // panel back.
        wall.gameObject.SendMessage("OnTriggerEnter", body);
        GameController.Instance.SaveMe();
        Assert.True(manager.IsPanelActive("Gameplay"));
        Host.Run(8f);
        // Eight seconds after the save the reactor is clicked again. 13.1 s later, past its 5
        // active and 8 cooldown seconds, its button is enabled.
        gui.OnSkillButtonClicked();
        Host.Run(13.1f);
        Assert.True(Gui.Field<UIButton>(gui, "activateSkillButton").isEnabled);
        wall.gameObject.SendMessage("OnTriggerEnter", body);
        // A second crash offers the save, and waiting 5.1 s without taking it brings up the score
        // panel.
        Assert.True(manager.IsPanelActive("Save Me"));
        Host.Run(5.1f);
        Assert.True(manager.IsPanelActive("Score"));

        GameController.Instance.StartPlaying();
        Assert.True(manager.IsPanelActive("Gameplay"));
        // The new race starts from nothing: distance and coins are 0, life is 1, no saves are
        // counted or used, and the speed is 10.
        Assert.Equal(new object[] { 0f, 0f, 1, 0, false, 10f }, new object[] { GameAttribute.Instance.distance, GameAttribute.Instance.coin, GameAttribute.Instance.life,
            GameAttribute.Instance.saveMeCount, GameController.Instance.saveMeUsed, GameAttribute.Instance.CurrentRaceSpeed });
        GameController.Instance.raceTime = 6;
        // The shield shows again at race time 6, so its cooldown is timed within the new race and
        // not from its use at 20.
        generic.Enable();
        Assert.True(shield.itemActive);
        Host.Run(3.2f);
        Assert.Equal(new object[] { 1f, true }, new object[] { Gui.Field<UISlider>(gui, "timerSlider").value, Gui.Field<UIButton>(gui, "activateSkillButton").isEnabled });
    }

    [Fact]
    public void ALastCrashBeforeTheSkillButtonShowsStillRunsTheOfferToTheScoreScreen()
    {
        Controller player = BuildRace(p => AddReactor(p));
        GUIManager manager = BuildRaceGui();
        Host.Step(2);

        // A crash two steps into the race, with the offer left until just past saveMeTime, still
        // ends on the score panel.
        new GameObject("Wall").AddComponent<ObstacleType>().gameObject.SendMessage("OnTriggerEnter", ColliderOn(player.gameObject));
        Host.Run(GameController.Instance.saveMeTime + 0.1f);

        Assert.True(manager.IsPanelActive("Score"));
    }

    [Fact]
    public void BoosterDebugPutsTheChosenBooster50UnitsAheadOfThePlayer()
    {
        Controller player = BuildRace(p => p.transform.position = new Vector3(1, 0, 30));
        var prefab = Host.Prefab(new GameObject("Generic booster"));
        for (int i = 0; i < 3; i++) Gui.Child(prefab, "Booster " + i).AddComponent<Item>();
        new GameObject("Debug").AddComponent<BoosterDebug>().genericBoosterPrefab = prefab;
        Host.Step();

        // Typing 1 places a generic booster 50 units ahead of the player, at z 80 with x kept at
        // 1, and only its item at index 1 is active.
        Input.inputString = "1";
        Host.Step();

        GameObject booster = UnityEngine.Object.FindObjectOfType<Item>().transform.parent.gameObject;
        Assert.Equal(new Vector3(1, 0, 80), booster.transform.position);
        Assert.Equal(new[] { false, true, false }, booster.GetComponentsInChildren<Item>(true).Select(item => item.itemActive));
    }

    [Fact]
    public void OnlyThePlayerPicksUpABossRewardIntoTheRightWallet()
    {
        Controller player = BuildRace(p => { });
        new GameObject("Bosses").AddComponent<BossDataLoader>();
        var reward = new BossReward();
        var picked = new List<BossReward>();
        BossRewardItem.OnBossRewardPicked += picked.Add;
        var seen = new HashSet<CurrencyType>();
        // Level-1 draws repeat, at most 300 times, until coins, bucks and common pieces have each
        // come up. Each new currency gets its own reward item.
        for (int i = 0; i < 300 && seen.Count < 3; i++)
        {
            reward.EvaluateRewardForBoss(1);
            if (!seen.Add(reward.Currency)) continue;
            var item = new GameObject("Boss reward").AddComponent<BossRewardItem>();
            item.particles = new[] { Gui.Child(item.gameObject, "Sparks").AddComponent<ParticleSystem>() };
            item.Reward = reward;
            item.Enable();
            // An enemy's touch leaves the item in play; only the player's touch picks it up and
            // switches it off.
            item.gameObject.SendMessage("OnTriggerEnter", ColliderOn(new GameObject("Enemy").AddComponent<ControllerEnemyRandom>().gameObject));
            Assert.True(item.itemActive);
            item.gameObject.SendMessage("OnTriggerEnter", ColliderOn(player.gameObject));
            Assert.False(item.gameObject.activeSelf);
        }

        // The three pick-ups add 100 race coins, 2 gameplay bucks and 1 common piece, and raise
        // the picked event three times.
        Assert.Equal(new object[] { 100f, 2, 1 }, new object[] { GameAttribute.Instance.coin, GameAttribute.Instance.GameplayBucksAmount, PiecesManager.Instance.GetPiecesAmountOfType(CurrencyType.CommonPiece) });
        Assert.Equal(3, picked.Count);
        Assert.Contains(Bridge.Calls, call => call.StartsWith("logEventGoogleAnalytics|BalanceChange_Earned|GameplayBoss0_0_2_0_0_0_0|"));
    }

    [Fact]
    public void TheCameraEasesBehindThePlayerFollowsItAndWidensDuringASprint()
    {
        Controller player = BuildRace(p => p.transform.position = new Vector3(2, 0, 10));
        var cameraObject = new GameObject("Camera") { tag = "MainCamera" };
        // The camera starts off to the side and turned 150 degrees, so its easing into place
        // behind the player can be seen.
        cameraObject.transform.position = new Vector3(0, 10, -20);
        cameraObject.transform.eulerAngles = new Vector3(0, 150, 0);
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<Animation>();
        var follow = Host.AddWired<CameraFollow>(cameraObject);
        Host.Step();
        follow.TargetDistance = -8;

        follow.Init(player.transform);
        Host.Step(5);
        // Five steps after Init, the camera's x lies strictly between its start of 0 and the
        // player's 2, so it eases rather than jumps.
        Assert.InRange(follow.transform.position.x, 0.01f, 1.99f);
        Host.Run(3f);
        Assert.True(follow.IsLookingForward());
        player.transform.position += new Vector3(0, 0, 20);
        Host.Run(3f);

        // With the player moved to z 30, the camera settles at x 2, height 2.5 and z 22. That is 8
        // behind, as TargetDistance sets, and it is pitched down 15 degrees.
        Assert.True((follow.transform.position - new Vector3(2, 2.5f, 22)).magnitude < 0.1f);
        Assert.True((follow.transform.eulerAngles - new Vector3(15, 0, 0)).magnitude < 0.5f);
        player.timeSprint = 1;
        Host.Step();
        // A sprint widens the field of view from 60 to 70, and 1.1 s later it is back at 60.
        Assert.Equal(70f, follow.MainCamera.fieldOfView);
        Host.Run(1.1f);
        Assert.Equal(60f, follow.MainCamera.fieldOfView);
    }

    [Fact]
    public void EquivalencesNameEachItemTypeAndReadSheetStrings()
    {
        Assert.Equal(new[] { "Nitro", "Nitro_Shadow", "", "TEXTOS/NITRO", "Nitro" }, new[] { Equivalences.GetSpriteNameFromItemType(Item.TypeItem.ItemSprint),
            Equivalences.GetShadowSpriteNameFromItemType(Item.TypeItem.ItemSprint), Equivalences.GetMultiplierSpriteNameFromItemType(Item.TypeItem.ItemSprint),
            Equivalences.GetLocalizationTextIdFromBoosterType(Item.TypeItem.ItemSprint), Equivalences.GetAnalyticsNameFromBoosterType(Item.TypeItem.ItemSprint) });
        Assert.Equal("Bonus_x10", Equivalences.GetMultiplierSpriteNameFromItemType(Item.TypeItem.ItemCoinMultiplyX10));
        Assert.Equal("Shield_Shadow", Equivalences.GetShadowSpriteNameFromItemType(Item.TypeItem.ItemBillMultiplyX2));
        Assert.Equal("", Equivalences.GetShadowSpriteNameFromItemType(Item.TypeItem.Null));
        // Each type with a non-empty analytics name maps back to itself from that name, and an
        // unknown string gives Null.
        Assert.All(Enum.GetValues<Item.TypeItem>().Where(type => Equivalences.GetAnalyticsNameFromBoosterType(type) != ""),
            type => Assert.Equal(type, Equivalences.GetBoosterTypeFromSpreadsheetString(Equivalences.GetAnalyticsNameFromBoosterType(type))));
        Assert.Equal(Item.TypeItem.Null, Equivalences.GetBoosterTypeFromSpreadsheetString("Unknown"));
    }

    [Fact]
    public void TheMysterySafeViewPutsTheSafeFirstAndRearrangesWhenNonStopEnds()
    {
        Controller player = BuildRace(p => { });
        GameController.Instance.magicBoxCount = 1;
        player.NonStopPickedUp = true;
        var viewObject = new GameObject("Mystery safe");
        // The view is added inactive so that its fields are set before it first enables.
        viewObject.SetActive(false);
        var view = Host.AddWired<MisterySafeGPView>(viewObject);
        Host.Set(view, "misterySafeIcon", "safe");
        Host.Set(view, "nonStopIcon", "nonstop");
        UISprite first = Gui.Field<UISprite>(view, "firstSprite"), second = Gui.Field<UISprite>(view, "secondSprite");
        GameObject secondContainer = Gui.Field<GameObject>(view, "secondContainer"), firstContainer = Gui.Field<GameObject>(view, "firstContainer");

        viewObject.SetActive(true);
        // With one safe and non-stop picked up, the safe goes first and non-stop second. Ending
        // non-stop hides the second container.
        Assert.Equal(new[] { "safe", "nonstop" }, new[] { first.spriteName, second.spriteName });
        view.DisableNonStop();
        Assert.False(secondContainer.activeSelf);

        GameController.Instance.magicBoxCount = 0;
        viewObject.SetActive(false);
        // Switching the object off and on reruns the setup with no safes, so non-stop comes first
        // and a safe enabled later goes second.
        viewObject.SetActive(true);
        view.EnableMisterySafe();
        Assert.Equal(new[] { "nonstop", "safe" }, new[] { first.spriteName, second.spriteName });
        view.DisableNonStop();
        // When non-stop ends, the safe moves to the first sprite. Ending it again leaves the first
        // container shown.
        Assert.Equal("safe", first.spriteName);
        Assert.False(secondContainer.activeSelf);
        view.DisableNonStop();
        Assert.True(firstContainer.activeSelf);
    }
}
