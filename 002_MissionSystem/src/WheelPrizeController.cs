/*
 * Draws wheel-of-fortune prizes and pays them out. SelectNumberOfPrizes clears the won list and
 * draws prizes by weight from WheelPrizeLoader, and addPrize merges each draw into prizesWon after
 * an event multiplier roll. GivePrize later grants the list as pieces or as alternative items and
 * logs it. prizesWon is created in Start and persists until the next SelectNumberOfPrizes.
 */
using System.Collections.Generic;
using UnityEngine;
using Prizes;
using Purchases;
using System.Linq;
using CustomExtensions;

public class WheelPrizeController : Singleton<WheelPrizeController> {

    public class WheelPrize {
        public CurrencyType prizeType;
        public int prizeAmount;
		public int probability;

		public ShopCharacter.BoxItem alternativeItem;
		public int alternativeAmount;
    }

    private List<WheelPrize> prizesWon;

	private bool applyMultiply;

    private void Start() {
        prizesWon = new List<WheelPrize>();
    }

    public List<WheelPrize> PrizeWon => prizesWon;

	public bool ApplyMultiply => applyMultiply;

	public int GetNumberOfPrizesReceived() {
		return prizesWon.Count;
	}

    /// <summary>
    /// Returns the loader index of the last draw only, or -1 when numberOfPrizes is 0 or less or
    /// when that draw hit nothing.
    /// </summary>
    public int SelectNumberOfPrizes(int numberOfPrizes) {
        resetPrizes();

        int indexOfPrize = -1;

        for (int i = 0; i < numberOfPrizes; i++) {
            indexOfPrize = AddPrizeToWonList();
        }
		
		return indexOfPrize;
    }

    public int AddPrizeToWonList() {
        // Rolls 0–100 inclusive against cumulative weights: weights 30, 50 and 20 give the first
        // prize for 0–30 and the second for 31–80. If the weights sum below 100, high rolls return
        // -1 and add nothing.
        int randomValue = Random.Range(0,101);

        int probabilitySum = 0;

        for (int i = 0; i < WheelPrizeLoader.Instance.GetNumberOfPossiblePrizes(); i++) {
			probabilitySum += WheelPrizeLoader.Instance.Prizes[i].probability;

			if(randomValue <= probabilitySum) {
				addPrize(WheelPrizeLoader.Instance.Prizes[i]);
				Debug.Log("PRIZES: " + WheelPrizeLoader.Instance.Prizes[i].prizeType + "   " + WheelPrizeLoader.Instance.Prizes[i].prizeAmount);
				return i;
			}
        }

		return -1;
    }

    private void addPrize(WheelPrize wheelPrize) {

		// Rolled per prize; when it hits, the prize's amount is added twice, whatever
		// EventMultiplier is.
		multiplyReward();
        //See if the prize already math any prize in the wonPrizes list and if that's possible, set the new amount
        for (int i = 0; i < prizesWon.Count; i++)
        {
            // Pieces the player still needs are merged by type; otherwise the prize is merged by
            // its alternative item into an entry that also gives that item.
            if (PiecesManager.Instance.NeedMorePiecesOfType(wheelPrize.prizeType))
            {
                if (prizesWon[i].prizeType == wheelPrize.prizeType)
                {
					if(applyMultiply) prizesWon[i].prizeAmount += wheelPrize.prizeAmount;
                    prizesWon[i].prizeAmount += wheelPrize.prizeAmount;
                    return;
                }
            }
			else {
				if (prizesWon[i].alternativeItem == wheelPrize.alternativeItem && !PiecesManager.Instance.NeedMorePiecesOfType(prizesWon[i].prizeType))
                {
					if(applyMultiply) prizesWon[i].alternativeAmount += wheelPrize.alternativeAmount;
                    prizesWon[i].alternativeAmount += wheelPrize.alternativeAmount;
                    return;
                }
			}
        }

        //In case a prize couldn't be found in the wonPrizes list, should add a new entry
        addNewListPrize(wheelPrize);
    }

	private void multiplyReward() {
		if(WheelOfFortuneEventController.IsActive)
		{
			// Rolls 0–99, so a percentage of 25 hits on 25 of 100 values; outside the event the
			// result is always false.
			int randomValue = Random.Range(0,100);

			if(randomValue < WheelOfFortuneEventController.MultiplyRewardPercentage)
			{
				applyMultiply = true;
				return;
			}
		}
		applyMultiply = false;
	}

    private void addNewListPrize(WheelPrize wheelPrize) {
		// A copy, so merges that raise amounts in prizesWon leave the loader's prize untouched.
		WheelPrize newPrize = new WheelPrize();
        newPrize.prizeType = wheelPrize.prizeType;
        newPrize.prizeAmount = wheelPrize.prizeAmount;
		if(applyMultiply) newPrize.prizeAmount += wheelPrize.prizeAmount;
		newPrize.probability = wheelPrize.probability;
		newPrize.alternativeItem = wheelPrize.alternativeItem;
		newPrize.alternativeAmount = wheelPrize.alternativeAmount;
		if(applyMultiply) newPrize.alternativeAmount += wheelPrize.alternativeAmount;
        prizesWon.Add(newPrize);
    }

    private void resetPrizes() {
        prizesWon.Clear();
    }

    /// <summary>
    /// Applies the won list as it stands; calling it again without a new SelectNumberOfPrizes
    /// grants the same prizes again.
    /// </summary>
    public void GivePrize() {

		List<GameCurrencyPurchase.PurchaseUnit> purchaseUnits = new List<GameCurrencyPurchase.PurchaseUnit>();
        for (int i = 0; i < prizesWon.Count; i++)
        {
			// Need is checked again at pay time, so pieces completed after the draw turn an entry
			// into its alternative item.
			if(PiecesManager.Instance.NeedMorePiecesOfType(prizesWon[i].prizeType))
			{
				PiecesManager.Instance.AddPiecesOfType(prizesWon[i].prizeType, prizesWon[i].prizeAmount);
				purchaseUnits.Add(new GameCurrencyPurchase.PurchaseUnit(prizesWon[i].prizeAmount,prizesWon[i].prizeType));
			}
			else
			{
				ShopCharacter.BoxItemInfo bii = new ShopCharacter.BoxItemInfo();
				bii.item = prizesWon[i].alternativeItem;
				bii.amount = prizesWon[i].alternativeAmount;
				ShopCharacter.Instance.GiveBoxReward(bii);
				// Only coin and bill alternatives go into the analytics balance, which is tagged
				// by whether the event is active.
				if(prizesWon[i].alternativeItem == ShopCharacter.BoxItem.Coin) 
					purchaseUnits.Add(new GameCurrencyPurchase.PurchaseUnit(prizesWon[i].alternativeAmount, CurrencyType.Coin));
				if(prizesWon[i].alternativeItem == ShopCharacter.BoxItem.Bill) 
					purchaseUnits.Add(new GameCurrencyPurchase.PurchaseUnit(prizesWon[i].alternativeAmount, CurrencyType.Buck));
			}
        }
		if(purchaseUnits.Count > 0)
			AnalyticsManager.GeneratePositiveCurrencyBalance(WheelOfFortuneEventController.IsActive ? "RouletteEvent" : "Roulette", purchaseUnits.ToArray());
    }
}
