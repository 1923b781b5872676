// The host's part: builds a scene in code, steps frames on the engine stand-in and prints what the scripts did.
// The sheet web service stand-in serves the bundled sheets at the address the sheet assets name while it runs.
using System;
using System.IO;
using System.Linq;
using MailSystem;
using MissionSystem;
using UnityEngine;

// With `using var`, the server is disposed when the program ends. It serves the files under
// Resources/Sheets at the web service address that the live sheet asset holds, and the sheet
// loaders below read from there.
using var sheetService = new SheetServer(Path.Combine(Application.dataPath, "Resources", "Sheets"),
    Resources.Load<GoogleSpreadSheetsInfo>("Google Spread Sheets Info Live").WebServiceUrl);

// Builds a prefab with one wired component and sets its "id" field to the name. The
// configuration's PanelIds and calls such as IsPopUpActive("Box Reward") find panels and pop-ups
// by that id.
T Prefab<T>(string id) where T : Component
{
    T component = Host.AddWired<T>(Host.Prefab(new GameObject(id)));
    Host.Set(component, "id", id);
    return component;
}

GameObject Child(GameObject parent, string name)
{
    var child = new GameObject(name);
    child.transform.parent = parent.transform;
    return child;
}

// The coin rests at the origin and the target sits at (4, 4, 0). The CalculateAngle line prints
// the angle between these two points.
var coin = new GameObject("Coin");
coin.AddComponent<ObjectRotation>();
var target = new GameObject("Target");
target.transform.position = new Vector3(4, 4, 0);

// For each player level, prints every slot as its percentage and its reward.
new GSMissionRewardsLoader().Load(rewardsByLevel =>
{
    foreach (var level in rewardsByLevel)
        Console.WriteLine($"Sheet MissionRewards, player level {level.Key}: " +
            string.Join(", ", level.Value.Select(slot => $"slot {slot.Key}: {slot.Value.Key}% for {slot.Value.Value}")));
});

// A race: the player with the reactor skill, and the camera that follows it.
var player = new GameObject("Player");
// The player stays inactive until its components are added and the reactor's fields are set. Its
// scripts wake only when it is activated below.
player.SetActive(false);
var controller = player.AddComponent<Controller>();
var body = Child(player, "Body").AddComponent<Collider>();
// Its Awake subscribes DisableReactor to Controller.OnReactorStopped.
Host.AddWired<PlayerReactorController>(player);
var reactor = player.AddComponent<ReactorSkill>();
// A straight line from (0, 0) to (1, 1) with slope 1 at both ends. It serves as both the start
// rotation and the fall rotation.
var curve = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
foreach (var (field, value) in new (string, object)[] { ("useType", VehicleSkill.UseType.Duration), ("durationInSeconds", 3f), ("cooldownInSeconds", 5f),
             ("analyticsId", "Reactor"), ("reactorStartRotation", curve), ("reactorFallRotation", curve), ("maxRotation", 20f),
             ("playerHeightWhenUsingReactor", 6f), ("timeUntillPlayerReachesMaxHeight", 1f) })
    Host.Set(reactor, field, value);
player.SetActive(true);
GameController.Instance.player = player;
// MainCamera is the tag that Camera.main looks up.
var cameraObject = new GameObject("Camera") { tag = "MainCamera" };
cameraObject.AddComponent<Camera>();
cameraObject.AddComponent<Animation>();
var follow = Host.AddWired<CameraFollow>(cameraObject);

// The mission system's start.
var missionSystem = new GameObject("Missions").AddComponent<MissionSystemController>();

// The wheel of fortune's prizes, draws and timed event.
new GameObject("Wheel Event").AddComponent<WheelOfFortuneEventController>();
// Singleton's Instance finds the controller in the scene, or creates a GameObject holding one if
// the scene has none.
var wheelPrizes = Prizes.WheelPrizeLoader.Instance;
var wheel = Singleton<WheelPrizeController>.Instance;

// The mail system's sheet and saved offers, and the free box.
new GameObject("Mail Sheet").AddComponent<GSMailSystem>();
new GameObject("Mail").AddComponent<MailSystemController>();
var freeBox = new GameObject("Free Box").AddComponent<FreeBoxController>();
// These values are set before the first step, so the controller sees them from its first frame.
freeBox.maxFreeBoxes = 3;
freeBox.freeBoxWaitPeriod = 30;
freeBox.freeBoxResetPeriod = 24;

// The GUI's prefabs: the "Buy Box", "Mail System" and "Score" panels and the "Box Reward" pop-up.
var buyBox = Prefab<MainMenuPanelController>("Buy Box");
var box = Prefab<BoxRewardPopUpController>("Box Reward");
// The box has only one possible reward, 250 coins, so the free box taken below adds 250 coins to
// the wallet.
Host.Set(box, "possibleRewards", new[] { new ShopCharacter.BoxItemInfo { item = ShopCharacter.BoxItem.Coin, amount = 250 } });
var mail = Prefab<MailSystemPanelController>("Mail System");
// Six offer slots are created as children of the panel. The next line gives every OfferRewardType
// an icon named after the type plus "_icon".
Host.Set(mail, "offers", Enumerable.Range(0, 6).Select(i => Host.AddWired<MailSystemOfferController>(Child(mail.gameObject, "Offer " + i))).ToArray());
Host.Set(mail, "rewardSprites", Enum.GetValues<OfferRewardType>().Select(type => new MailSystemPanelController.RewardSprite { ItemType = type, IconName = type + "_icon" }).ToArray());
var bar = Host.AddWired<MailSystemProgressBar>(Child(mail.gameObject, "Progress Bar"));
Host.Set(bar, "goals", Enumerable.Range(0, 3).Select(i => new MailSystemProgressBar.GoalBarValues
{
    PieceSprite = Child(bar.gameObject, "Piece").AddComponent<UISprite>(), CircleSprite = Child(bar.gameObject, "Circle").AddComponent<UISprite>(),
    TickSprite = Child(bar.gameObject, "Tick").AddComponent<UISprite>(), PieceLabel = Child(bar.gameObject, "Piece Amount").AddComponent<UILabel>(),
    AmountLabel = Child(bar.gameObject, "Goal").AddComponent<UILabel>(), InitPos = i / 3f, EndPos = (i + 1) / 3f, Tweeners = new UITweener[0]
}).ToArray());
Host.Set(mail, "progressBar", bar);
var configuration = ScriptableObject.CreateInstance<GUIConfiguration>();
// Each section id maps to the panel ids it opens. For example, OpenSectionWithId("Gacha") below
// shows "Buy Box".
Host.Set(configuration, "sectionsInfo", new[] { new SectionInfo { Id = "Gacha", PanelIds = new[] { "Buy Box" }, Buttons = new ButtonInfo[0] },
    new SectionInfo { Id = "Mail", PanelIds = new[] { "Mail System" }, Buttons = new ButtonInfo[0] },
    new SectionInfo { Id = "Score", PanelIds = new[] { "Score" }, Buttons = new ButtonInfo[0] } });
Host.Set(configuration, "panelControllerPrefabs", new PanelController[] { buyBox, mail, Prefab<ScorePanelCotnroller>("Score") });
Host.Set(configuration, "popUpPrefabs", new PopUpController[] { box });
var gui = new GameObject("GUI");
// The GUI stays inactive while the manager and its bottom bar are configured. It is activated
// after three alerts are added and the button list is left empty.
gui.SetActive(false);
var manager = Host.AddWired<GUIManager>(gui);
Host.Set(manager, "configuration", configuration);
var bottomBar = manager.BottomBar;
Host.Set(bottomBar, "buttons", new ButtonController[0]);
Host.Set(bottomBar, "alerts", Enumerable.Range(0, 3).Select(i => Child(bottomBar.gameObject, "Alert " + i)).ToArray());
gui.SetActive(true);

// Advances 30 frames, and the rotation and time printed next reflect those frames.
Host.Step(30);
Console.WriteLine($"After {Time.time:F2} s, ObjectRotation has turned the coin to {coin.transform.eulerAngles.z:F0} degrees around Z");
Console.WriteLine($"CalculateAngle from the coin to the target: {CalculateAngle.GetAngle(coin.transform.position, target.transform.position):F0} degrees");
follow.TargetDistance = -8;
GameController.Instance.StartPlaying();
reactor.ActivateSkill();
// After 1.5 s the skill is halfway through its 3 s duration. The player should have passed the 1 s
// climb to the 6-unit height.
Host.Run(1.5f);
Console.WriteLine($"Race: reactor on, the player flies at height {player.transform.position.y:F1}, race speed {GameAttribute.Instance.CurrentRaceSpeed}, the camera at {follow.transform.position}");
// With 3.5 s elapsed in total, the 3 s duration is over and the reactor has stopped.
Host.Run(2f);
Console.WriteLine($"Race: the player has landed at height {player.transform.position.y:F1}, race speed {GameAttribute.Instance.CurrentRaceSpeed}, skill cooldown left {reactor.CooldownRemainingTime:F1} s");
// On pickup, ItemGet adds CurrenCoinMultiplier × 10 to the race's coins, but only when the
// toucher's type is exactly Controller and the item is active. For that reason Enable is called
// before the trigger.
var coins = new GameObject("Coins").AddComponent<VerticalCoins>();
coins.Value = 10;
coins.Enable();
coins.gameObject.SendMessage("OnTriggerEnter", body);
new GameObject("Wall").AddComponent<ObstacleType>().gameObject.SendMessage("OnTriggerEnter", body);
// Running 0.1 s past saveMeTime lets the save-me offer expire, so the race ends and the score
// screen opens.
Host.Run(GameController.Instance.saveMeTime + 0.1f);
Console.WriteLine($"Race over: the car hit a wall and the save-me offer ran out; the \"{manager.ActivePanelId}\" screen shows score {GameAttribute.Instance.score} " +
    $"and {GameAttribute.Instance.coin} coins; the wallet holds {GameData.LoadCoinsAmount()} coins and {GameData.LoadBucksAmount()} bucks, high score {GameData.LoadHighScore()}");
manager.OpenSectionWithId("Gacha");
Console.WriteLine($"Panel open: {manager.ActivePanelId}; the bottom bar says {bottomBar.FreeSafeText.text}");
freeBox.FreeBox();
Console.WriteLine($"Free box taken: pop-up \"Box Reward\" open: {manager.IsPopUpActive("Box Reward")}, coins: {GameData.LoadCoinsAmount()}");
// The pop-up is closed before the bottom bar's countdown text is read.
manager.CloseActivePopUp();
Console.WriteLine($"Next free box in {bottomBar.FreeSafeText.text}");
manager.OpenSectionWithId("Mail");
foreach (MailSystemOffer offer in MailSystemContainer.Instance.Offers)
    Console.WriteLine($"Mail offer: {offer.Status}, {offer.Amount} x {offer.RewardType}");
foreach (var prize in wheelPrizes.Prizes)
    Console.WriteLine($"Wheel prize: {prize.prizeAmount} x {prize.prizeType} ({prize.probability}%), else {prize.alternativeAmount} x {prize.alternativeItem}");
wheel.SelectNumberOfPrizes(3);
Console.WriteLine("Three spins won: " + string.Join(", ", wheel.PrizeWon.Select(prize => prize.prizeAmount + " x " + prize.prizeType)));
Console.WriteLine($"Wheel event active: {WheelOfFortuneEventController.IsActive}, next in {WheelOfFortuneEventController.SecondsUntillNextEvent} s");
var current = missionSystem.CurrentMission;
Console.WriteLine("Missions loaded: " + string.Join(", ", missionSystem.Dependencies.GetInstance<MissionsDictionary>().Keys) + "; current mission: " +
    (current == null ? "none" : $"{current.Id}, {current.CurrentAmount}/{current.TargetAmount}, {current.CompletionFormat.AttempCount} tries"));
Host.SetFocus(false);
