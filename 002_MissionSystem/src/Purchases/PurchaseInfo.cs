using System;
using UnityEngine;

namespace Purchases
{
    /// <summary>
    /// Where an item sits in the shop.
    /// </summary>
    [Serializable]
    public class ShopInfo
    {
        public int IndexInShop;
    }

    /// <summary>
    /// Something the player can unlock: its price in one currency, its price in game currencies
    /// and pieces, and whether it has been unlocked, which is saved.
    /// </summary>
    [Serializable]
    public class PurchaseInfo
    {
        public string Id;
        public int Price;
        public CurrencyType Currency;
        public bool HaveInAppPurchase;
        public bool UnlockedAtStart;
        public ShopInfo ShopInfo = new ShopInfo();
        public GameCurrencyPurchase GameCurrencyPurchase = new GameCurrencyPurchase(new GameCurrencyPurchase.PurchaseUnit[0]);

        public bool IsUnlocked
        {
            get { return UnlockedAtStart || PlayerPrefs.GetInt("Unlocked" + Id, 0) == 1; }
        }

        public void Unlock()
        {
            PlayerPrefs.SetInt("Unlocked" + Id, 1);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The currency with this name, in any case.
        /// </summary>
        public static CurrencyType ToCurrency(string name)
        {
            return (CurrencyType)Enum.Parse(typeof(CurrencyType), name, true);
        }
    }

    [Serializable]
    public class CharacterData : PurchaseInfo
    {
    }

    /// <summary>
    /// A vehicle, with the range of levels of each of its upgrades.
    /// </summary>
    [Serializable]
    public class VehicleData : PurchaseInfo
    {
        /// <summary>
        /// The name the vehicle is reported by.
        /// </summary>
        public string ReferenceId;

        public int NitroMinLevel;
        public int NitroMaxLevel;
        public int ShieldMinLevel;
        public int ShieldMaxLevel;
        public int ScoreMultiplierMinLevel;
        public int ScoreMultiplierMaxLevel;
    }
}
