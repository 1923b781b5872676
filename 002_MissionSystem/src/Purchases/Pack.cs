using System;
using UnityEngine;

namespace Purchases
{
    /// <summary>
    /// A store product: what it gives, and the banner that offers it. Bought packs are saved.
    /// </summary>
    [Serializable]
    public class Pack
    {
        public string Id;
        public string ProductId;
        public string RelatedBanner;
        public int CoinAmount;
        public int BuckAmount;
        public int NitroAmount;
        public int ShieldAmount;
        public int MultiplierAmount;
        public bool UnlocksCharacters;

        public bool IsPackUnlocked()
        {
            return PlayerPrefs.GetInt("PackBought" + Id, 0) == 1;
        }
    }
}
