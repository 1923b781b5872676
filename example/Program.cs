// The host's part: builds a scene in code, steps frames on the engine stand-in and prints what the scripts did.
using System;
using System.Linq;
using MissionSystem;
using UnityEngine;

T Add<T>(GameObject parent, string name) where T : Component
{
    var child = new GameObject(name);
    child.transform.parent = parent.transform;
    return child.AddComponent<T>();
}

var coin = new GameObject("Coin");
coin.AddComponent<ObjectRotation>();
var target = new GameObject("Target");
target.transform.position = new Vector3(4, 4, 0);

new GSMissionRewardsLoader().Load(rewardsByLevel =>
{
    foreach (var level in rewardsByLevel)
        Console.WriteLine($"Sheet MissionRewards, player level {level.Key}: " +
            string.Join(", ", level.Value.Select(slot => $"slot {slot.Key}: {slot.Value.Key}% for {slot.Value.Value}")));
});

// The GUI: a "Buy Box" panel and a "Box Reward" pop-up built from prefabs, a bottom bar, and the free box.
var freeBox = new GameObject("Free Box").AddComponent<FreeBoxController>();
freeBox.maxFreeBoxes = 3;
freeBox.freeBoxWaitPeriod = 30;
freeBox.freeBoxResetPeriod = 24;
var panel = Host.Prefab(new GameObject("Buy Box")).AddComponent<MainMenuPanelController>();
Host.Set(panel, "id", "Buy Box");
var box = Host.Prefab(new GameObject("Box Reward")).AddComponent<BoxRewardPopUpController>();
Host.Set(box, "id", "Box Reward");
Host.Set(box, "amountLabel", Add<UILabel>(box.gameObject, "Amount"));
Host.Set(box, "possibleRewards", new[] { new ShopCharacter.BoxItemInfo { item = ShopCharacter.BoxItem.Coin, amount = 250 } });
var configuration = ScriptableObject.CreateInstance<GUIConfiguration>();
Host.Set(configuration, "sectionsInfo", new[] { new SectionInfo { Id = "Gacha", PanelIds = new[] { "Buy Box" }, Buttons = new ButtonInfo[0] } });
Host.Set(configuration, "panelControllerPrefabs", new PanelController[] { panel });
Host.Set(configuration, "popUpPrefabs", new PopUpController[] { box });
var gui = new GameObject("GUI");
gui.SetActive(false);
var bar = Add<BottomBarController>(gui, "Bottom Bar");
Host.Set(bar, "buttons", new ButtonController[0]);
Host.Set(bar, "alerts", Enumerable.Range(0, 3).Select(i => Add<Transform>(bar.gameObject, "Alert " + i).gameObject).ToArray());
Host.Set(bar, "freeSafeText", Add<UILabel>(bar.gameObject, "Free Safe Text"));
var manager = gui.AddComponent<GUIManager>();
Host.Set(manager, "configuration", configuration);
Host.Set(manager, "bottomBar", bar);
gui.SetActive(true);

Host.Step(30);
Console.WriteLine($"After {Time.time:F2} s, ObjectRotation has turned the coin to {coin.transform.eulerAngles.z:F0} degrees around Z");
Console.WriteLine($"CalculateAngle from the coin to the target: {CalculateAngle.GetAngle(coin.transform.position, target.transform.position):F0} degrees");
Console.WriteLine($"Panel open: {manager.ActivePanelId}; the bottom bar says {bar.FreeSafeText.text}");
freeBox.FreeBox();
Console.WriteLine($"Free box taken: pop-up \"Box Reward\" open: {manager.IsPopUpActive("Box Reward")}, coins: {GameData.LoadCoinsAmount()}");
manager.CloseActivePopUp();
Console.WriteLine($"Next free box in {bar.FreeSafeText.text}");
