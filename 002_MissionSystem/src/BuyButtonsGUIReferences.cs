/*
 * Holds inspector-assigned widgets for a two-button purchase panel and switches which price
 * display is visible. SetPrice shows either a single game-currency price or the real-money label,
 * while SetPrices shows a pair of costs in two currencies.
 */
using UnityEngine;

[System.Serializable]
public class BuyButtonsGUIReferences 
{
	public UIButton Button_GameCurrency;
	public UIButton Button_IAP;
	public UILabel PriceLabel_GameCurrency;
	public UILabel PriceLabel_IAP;
	public UISprite GameCurrencyIcon;

	public CostGUIReferences CostReferences;

	public void HideBuyButtons()
	{
		Button_GameCurrency.gameObject.SetActive(false);
		Button_IAP.gameObject.SetActive(false);
	}

	public void SetPrice(Purchases.CurrencyType priceType, string price)
	{
		if (priceType != Purchases.CurrencyType.RealMoney)
		{
			enableRealMoneyPrice(false);

			// The two-cost container is optional here, so a null one is skipped.
			if (CostReferences.TwoCostsContainer != null)
				CostReferences.TwoCostsContainer.SetActive(false);

            GameCurrencyIcon.gameObject.SetActive(true);
			PriceLabel_GameCurrency.gameObject.SetActive(true);

			GameCurrencyIcon.spriteName = GUIConstantData.GetSpriteForCurrencyType(priceType);
			PriceLabel_GameCurrency.text = price;
		}
		else
		{
			// Only the real-money label changes in this branch; the game-currency icon and label
			// keep whatever visibility they already had.
			enableRealMoneyPrice(true, price);
		}
	}

	public void SetPrices(Purchases.GameCurrencyPurchase.PurchaseUnit[] purchaseUnits)
	{
		// Expects at least two purchase units and two TwoCosts entries; indexes 0 and 1 are filled
		// pairwise.
		CostReferences.TwoCostsContainer.SetActive(true);
		GameCurrencyIcon.gameObject.SetActive(false);
		PriceLabel_GameCurrency.gameObject.SetActive(false);

		CostReferences.TwoCosts[0].CostIcon.spriteName = GUIConstantData.GetSpriteForCurrencyType(purchaseUnits[0].Currency);
		CostReferences.TwoCosts[0].CostLabel.text = purchaseUnits[0].Amount.ToString();

		CostReferences.TwoCosts[1].CostIcon.spriteName = GUIConstantData.GetSpriteForCurrencyType(purchaseUnits[1].Currency);
		CostReferences.TwoCosts[1].CostLabel.text = purchaseUnits[1].Amount.ToString();
	}

	void enableRealMoneyPrice(bool enable, string price = null)
	{
		// Disabling passes no price, so the label text is also cleared to null.
		if (PriceLabel_IAP != null)
		{
			PriceLabel_IAP.gameObject.SetActive(enable);
			PriceLabel_IAP.text = price;
		}
	}

	[System.Serializable]
	public class CostGUIReferences
	{
		public GameObject TwoCostsContainer;

		public PieceGUI[] TwoCosts;

		[System.Serializable]
		public class PieceGUI
		{
			public UISprite CostIcon;
			public UILabel CostLabel; 
		}
	}
}
