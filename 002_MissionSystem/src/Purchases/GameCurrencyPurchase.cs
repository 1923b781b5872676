/*
 * Models a price made of one or more currency amounts and spends it. IsPurchasable checks every
 * unit against the player's pieces, bucks or coins, and Buy deducts each unit through
 * PiecesManager or ShopCharacter. A failed Buy opens a prompt for whichever currency is short.
 * Pieces are read from PiecesManager, and coins and bucks from GameData.
 */
using System.Collections.Generic;
using UnityEngine;
using CustomExtensions;

namespace Purchases {

    [System.Serializable]
    public class GameCurrencyPurchase {

        [System.Serializable]
        public class PurchaseUnit {
            public CurrencyType Currency;
            public int Amount;

            public PurchaseUnit(int amount, CurrencyType currency) {
                Amount = amount;
                Currency = currency;
            }
        }

        public PurchaseUnit[] Price {
            get {
                return price;
            }
        }

        [SerializeField]
        private PurchaseUnit[] price;

        public GameCurrencyPurchase(PurchaseUnit[] price) {
            this.price = price;
        }

        public bool IsPurchasable {
            get {
                // Stops at the first unit the player can't afford, so the result is true only when
                // all units pass; an empty price is purchasable.
                int i = 0;
                while (i < price.Length && playerCanAffordPurchaseUnit(price[i]))
                {
                    i++;
                }

                return i == price.Length;
            }
        }

        public bool RequiresCurrencyOfType(CurrencyType currency) {
            return price.Contains(unit => unit.Currency == currency);
        }

        public int GetRequiredAmountOf(CurrencyType currency) {
            PurchaseUnit unit = price.Find(u => u.Currency == currency);
            // Gives 0 when no unit matches the currency.
            return unit == null ? 0 : unit.Amount;
        }

        /// <summary>
        /// Returns false without spending anything when any unit is unaffordable; otherwise deducts
        /// every unit and returns true. Only piece units go into the negative-balance analytics
        /// event, while coin and buck deductions pass purchaseId to ShopCharacter instead.
        /// </summary>
        public bool Buy(string purchaseId) {

			List<PurchaseUnit> purchaseUnits = new List<PurchaseUnit>();

            if (!IsPurchasable)
            {
                askForGameCurrencyIfNecessary();
                return false;
            }

			string amount = string.Empty;
			string currency = string.Empty;
			for (int i = 0; i < price.Length; i++)
			{
				if (PiecesManager.CurrencyIsAPiece(price[i].Currency))
				{
					PiecesManager.Instance.RemovePiecesOfType(price[i].Currency, price[i].Amount);
					purchaseUnits.Add(new PurchaseUnit(price[i].Amount,price[i].Currency));
				}
				else if (price[i].Currency == CurrencyType.Coin)
				{
					ShopCharacter.Instance.AddCoins(-price[i].Amount, purchaseId);
				}
				else if (price[i].Currency == CurrencyType.Buck)
				{
					ShopCharacter.Instance.AddBucks(-price[i].Amount, purchaseId);
				}
				amount += price[i].Amount + "_";
				currency += price[i].Currency.ToString() + "_";
			}
			if(purchaseUnits.Count > 0)
				AnalyticsManager.GenerateNegativeCurrencyBalance(purchaseId, purchaseUnits.ToArray());

            return true;
        }

        /// <summary>
        /// A currency that isn't a piece, buck or coin counts as unaffordable, so a price
        /// containing it can never be bought.
        /// </summary>
        private bool playerCanAffordPurchaseUnit(PurchaseUnit purchaseUnit) {
            if(PiecesManager.CurrencyIsAPiece(purchaseUnit.Currency))
            {
                return purchaseUnit.Amount <= PiecesManager.Instance.GetPiecesAmountOfType(purchaseUnit.Currency);
            }

            if (purchaseUnit.Currency == CurrencyType.Buck) {
                return purchaseUnit.Amount <= GameData.LoadBucksAmount();
            }

            if (purchaseUnit.Currency == CurrencyType.Coin) {
                return purchaseUnit.Amount <= GameData.LoadCoinsAmount();
            }

            return false;
        }

        /// <summary>
        /// Opens at most one prompt, checked in order: coins short, then bucks short, then the
        /// pieces popup whenever any piece type is in the price.
        /// </summary>
        private void askForGameCurrencyIfNecessary() {
            if(RequiresCurrencyOfType(CurrencyType.Coin) && GetRequiredAmountOf(CurrencyType.Coin) > GameData.LoadCoinsAmount()) {
                ShopCharacter.Instance.AskForCoinPackage(GetRequiredAmountOf(CurrencyType.Coin),1);
                return;
            }

            if(RequiresCurrencyOfType(CurrencyType.Buck) && GetRequiredAmountOf(CurrencyType.Buck) > GameData.LoadBucksAmount()) {
                ShopCharacter.Instance.AskForBuckPackage(GetRequiredAmountOf(CurrencyType.Buck));
                return;
            }

			if((RequiresCurrencyOfType(CurrencyType.CommonPiece) || RequiresCurrencyOfType(CurrencyType.RarePiece) || RequiresCurrencyOfType(CurrencyType.EpicPiece)))
			{
				Singleton<GUIManager>.Instance.OpenPopUpWithIdWithoutClosePanel("PurchaseWithPieces");
			}
        }

		/// <summary>
		/// True if any unit costs common, rare or epic pieces.
		/// </summary>
		public bool NeedPiecesToBuy()
		{
			return price.Contains(unit => unit.Currency == CurrencyType.CommonPiece) ||
			price.Contains(unit => unit.Currency == CurrencyType.RarePiece) ||
			price.Contains(unit => unit.Currency == CurrencyType.EpicPiece); 
		}
    }
}
