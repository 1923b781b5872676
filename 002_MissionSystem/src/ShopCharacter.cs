using System;
using System.Collections;
using Purchases;
using UnityEngine;

/// <summary>
/// The shop: the player's coins, bucks and boosters, buying characters and vehicles, box rewards,
/// and asking the player to buy currency packs.
/// </summary>
public class ShopCharacter : Singleton<ShopCharacter>
{
    public enum BoxItem
    {
        Impulse,
        Shield,
        FullMultiply,
        Coin,
        Bill,
        Superpack_Coins,
        Superpack_Bills
    }

    [Serializable]
    public class BoxItemInfo
    {
        public BoxItem item;
        public int amount;
    }

    /// <summary>
    /// A price in one currency.
    /// </summary>
    [Serializable]
    public class ItemData
    {
        public int price;
        public CurrencyType priceType;
    }

    /// <summary>
    /// A playable character: its object in the scene; its vehicle's upgrade levels are saved in GameData.
    /// </summary>
    [Serializable]
    public class CharacterData
    {
        public GameObject player;
    }

    public static Action OnPlayerOpenedBox = () => { };

    /// <summary>
    /// Raised when the player selects another character.
    /// </summary>
    public static Action OnCharacterSelected = () => { };

    /// <summary>
    /// Listened to by the mail's panel and reward pop-up, but nothing raises them: the mail's rewarded
    /// videos complete through AdsManager's events of the same names.
    /// </summary>
    public static Action OnMailSystemViewAdCompleted = () => { };
    public static Action OnMailSystemX2ViewAdCompleted = () => { };

    /// <summary>
    /// Set while a store purchase is under way.
    /// </summary>
    public bool buying;

    public CharacterData[] players;

    /// <summary>
    /// The models shown for each character and vehicle of the catalogue, in its order.
    /// </summary>
    [SerializeField] private GameObject[] characterModels = new GameObject[0];
    [SerializeField] private GameObject[] vehicleModels = new GameObject[0];

    public ItemData[] nitroLevels;
    public ItemData[] shieldLevels;
    public ItemData[] multScoreLevels;
    public ItemData[] magnetLevels = new ItemData[0];

    /// <summary>
    /// The coins the free-coins offer gives, and the coins and bucks of each store pack.
    /// </summary>
    public int freeCoins;
    public int[] buyCoinsAmount = new int[0];
    public int[] buyBillsAmount = new int[0];

    /// <summary>
    /// The police car that chases the player, and how far apart the cars stand in the garage.
    /// </summary>
    public GameObject enemyFollow;
    public float diffPosZ = 4f;

    /// <summary>
    /// The character or vehicle the "PurchaseWithPieces" pop-up is about.
    /// </summary>
    public PurchaseInfo CurrentPurchaseWithPieces { get; set; }

    /// <summary>
    /// The index of the selected player: the selected vehicle's, as saved.
    /// </summary>
    public int GetSelectedPlayer()
    {
        return selectedVehicle;
    }

    private static int selectedCharacter { get { return PlayerPrefs.GetInt("SelectedCharacter", 0); } }

    private static int selectedVehicle { get { return PlayerPrefs.GetInt("SelectedVehicle", 0); } }

    public string SelectedCharacterId { get { return PurchasesManager.Instance.Characters[selectedCharacter].Id; } }

    public GameObject SelectedCharacterModel { get { return characterModels[selectedCharacter]; } }

    public GameObject SelectedVehicleModel { get { return vehicleModels[selectedVehicle]; } }

    public void SelectCharacter(int index)
    {
        PlayerPrefs.SetInt("SelectedCharacter", index);
        GameData.SaveToDisk();
        OnCharacterSelected();
    }

    /// <summary>
    /// The selected vehicle, as saved.
    /// </summary>
    public VehicleData GetSelectedVehicleData()
    {
        return PurchasesManager.Instance.Vehicles[selectedVehicle];
    }

    /// <summary>
    /// The index of the selected vehicle, whose upgrades the shop shows.
    /// </summary>
    public int GetIndexSelect()
    {
        return selectedVehicle;
    }

    /// <summary>
    /// Shows the price of each upgrade's next level for the selected vehicle, and its level bars.
    /// </summary>
    public IEnumerator SetItemsCost()
    {
        int vehicle = GetIndexSelect();
        GUIControllerGP gui = GUIControllerGP.instance;
        showNextLevelCost(nitroLevels, GameData.LoadNitroLevel(vehicle), gui.SetNitroCost);
        showNextLevelCost(magnetLevels, GameData.LoadMagnetLevel(vehicle), gui.SetMagnetCost);
        showNextLevelCost(multScoreLevels, GameData.LoadMultScoreLevel(vehicle), gui.SetMultScoreCost);
        gui.UpdateUpgradeBars();
        yield break;
    }

    private static void showNextLevelCost(ItemData[] levels, int level, Action<int, bool, bool> show)
    {
        ItemData next = levels.Length == 0 ? new ItemData() : levels[Math.Min(level, levels.Length - 1)];
        show(next.price, next.priceType == CurrencyType.Coin, next.priceType == CurrencyType.Buck);
    }

    /// <summary>
    /// The shop's upgrade buttons: each buys the selected vehicle's next level of its upgrade.
    /// </summary>
    public void BuyNitro()
    {
        buyUpgrade(nitroLevels, GameData.LoadNitroLevel, GameData.SaveNitroLevel, "NitroUpgrade");
    }

    public void BuyMagnet()
    {
        buyUpgrade(magnetLevels, GameData.LoadMagnetLevel, GameData.SaveMagnetLevel, "MagnetUpgrade");
    }

    public void BuyMultScore()
    {
        buyUpgrade(multScoreLevels, GameData.LoadMultScoreLevel, GameData.SaveMultScoreLevel, "MultScoreUpgrade");
    }

    /// <summary>
    /// Pays the next level's price in its currency, saves the level and shows the next price and bars;
    /// with too little of the currency it offers a pack instead, and at the last level it buys nothing.
    /// </summary>
    private void buyUpgrade(ItemData[] levels, Func<int, int> load, Action<int, int> save, string concept)
    {
        int vehicle = GetIndexSelect();
        int level = load(vehicle);
        if (level >= levels.Length)
        {
            return;
        }
        ItemData next = levels[level];
        if (next.priceType == CurrencyType.Coin)
        {
            if (GameData.LoadCoinsAmount() < next.price)
            {
                AskForCoinPackage(next.price, 1);
                return;
            }
            AddCoins(-next.price, concept);
        }
        else
        {
            if (GameData.LoadBucksAmount() < next.price)
            {
                AskForBuckPackage(next.price);
                return;
            }
            AddBucks(-next.price, concept);
        }
        save(vehicle, level + 1);
        GameData.SaveToDisk();
        StartCoroutine(SetItemsCost());
    }

    /// <summary>
    /// The garage again: every player's car stands in line, at rest.
    /// </summary>
    public void Init()
    {
        foreach (CharacterData character in players)
        {
            character.player.SetActive(true);
            animate(character.player, "Race", 0);
        }
    }

    /// <summary>
    /// The intro: the cars start their engines, the police car arrives, the selected car races off.
    /// </summary>
    public void StartAnimation()
    {
        foreach (CharacterData character in players)
        {
            animate(character.player, "Start", 1);
        }
    }

    public void StartEnemyAnimation()
    {
        enemyFollow.SetActive(true);
        animate(enemyFollow, "Start", 1);
    }

    public void AnimatorRace(int playerIndex, int value)
    {
        animate(players[playerIndex].player, "Race", value);
    }

    public void EndEnemyAnimation()
    {
        animate(enemyFollow, "Start", 0);
    }

    public void EndAnimation()
    {
        foreach (CharacterData character in players)
        {
            animate(character.player, "Start", 0);
        }
    }

    /// <summary>
    /// The score screen shows the selected car.
    /// </summary>
    public void ShowCarOnScore()
    {
        GetPlayer().SetActive(true);
    }

    private static void animate(GameObject car, string parameter, int value)
    {
        Animator animator = car.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.SetFloat(parameter, value);
        }
    }

    public GameObject GetPlayer()
    {
        return players[GetSelectedPlayer()].player;
    }

    /// <summary>
    /// Adds coins, or spends them when negative, and shows the new total; with a concept the change is
    /// reported to analytics.
    /// </summary>
    public void AddCoins(int amount, string concept)
    {
        GameData.SaveCoinsAmount(GameData.LoadCoinsAmount() + amount);
        GameData.SaveToDisk();
        if (GUIControllerGP.instance != null)
        {
            GUIControllerGP.instance.SetTotalCoins(GameData.LoadCoinsAmount());
        }
        if (!string.IsNullOrEmpty(concept))
        {
            AnalyticsManager.GenerateOneCurrencyBalance(concept, amount, CurrencyType.Coin);
        }
    }

    public void AddBucks(int amount, string concept)
    {
        GameData.SaveBucksAmount(GameData.LoadBucksAmount() + amount);
        GameData.SaveToDisk();
        if (GUIControllerGP.instance != null)
        {
            GUIControllerGP.instance.SetTotalBills(GameData.LoadBucksAmount());
        }
        if (!string.IsNullOrEmpty(concept))
        {
            AnalyticsManager.GenerateOneCurrencyBalance(concept, amount, CurrencyType.Buck);
        }
    }

    public void AddImpulses(int amount)
    {
        addBooster("Impulses", amount);
    }

    public void AddShields(int amount)
    {
        addBooster("Shields", amount);
    }

    public void AddFullMultipliers(int amount)
    {
        addBooster("FullMultipliers", amount);
    }

    private static void addBooster(string key, int amount)
    {
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + amount);
        GameData.SaveToDisk();
    }

    public BoxItem ToBoxItem(string name)
    {
        return (BoxItem)Enum.Parse(typeof(BoxItem), name, true);
    }

    public void GiveBoxReward(BoxItemInfo info)
    {
        switch (info.item)
        {
            case BoxItem.Impulse:
                AddImpulses(info.amount);
                break;
            case BoxItem.Shield:
                AddShields(info.amount);
                break;
            case BoxItem.FullMultiply:
                AddFullMultipliers(info.amount);
                break;
            case BoxItem.Coin:
            case BoxItem.Superpack_Coins:
                AddCoins(info.amount, null);
                break;
            default:
                AddBucks(info.amount, null);
                break;
        }
    }

    /// <summary>
    /// Buys the character with its game currency price; the purchase asks for what is missing.
    /// </summary>
    public void BuySkin(int index)
    {
        Purchases.CharacterData character = PurchasesManager.Instance.Characters[index];
        if (character.GameCurrencyPurchase.Buy(character.Id))
        {
            PurchasesManager.Instance.UnlockCharacter(index);
        }
    }

    public void BuyCar(int index)
    {
        VehicleData vehicle = PurchasesManager.Instance.Vehicles[index];
        if (vehicle.GameCurrencyPurchase.Buy(vehicle.Id))
        {
            PurchasesManager.Instance.UnlockVehicle(index);
        }
    }

    /// <summary>
    /// Offers the smallest coin pack that covers the coins missing for the amount.
    /// </summary>
    public void AskForCoinPackage(int amount, int quantity)
    {
        askForPackage(CurrencyType.Coin, PurchasesManager.Instance.CoinPacks, amount - GameData.LoadCoinsAmount(), pack => pack.CoinAmount);
    }

    public void AskForBuckPackage(int amount)
    {
        askForPackage(CurrencyType.Buck, PurchasesManager.Instance.BuckPacks, amount - GameData.LoadBucksAmount(), pack => pack.BuckAmount);
    }

    private static void askForPackage(CurrencyType currency, Pack[] packs, int missing, Func<Pack, int> amountOf)
    {
        int index = Array.FindIndex(packs, pack => amountOf(pack) >= missing);
        if (index < 0)
        {
            index = packs.Length - 1;
        }
        GameData.SavePackageToBuy(packs[index].ProductId);
        CurrencyOfferPopUp.SetOfferInfo(currency, index);
        Singleton<GUIManager>.Instance.OpenPopUpWithIdWithoutClosePanel("Currency Offer");
    }

    /// <summary>
    /// Shows the rewarded video for a mail reward; its completion reaches AdsManager's events.
    /// </summary>
    public void MailSystemAd(string tag)
    {
        AdManagerFactory.MediationManager.ShowRewardedVideo(tag);
    }

    public void BuyMoreCoinsCancelled()
    {
        buying = false;
    }
}
