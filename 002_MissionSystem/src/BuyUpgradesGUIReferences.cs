/*
 * Drives a single upgrade purchase button. SetPrice enables it and shows a currency icon and
 * price, while DisableButton with a message greys it out, hides the price and shows the message in
 * the optional max-level label.
 */
using UnityEngine;

[System.Serializable]
public class BuyUpgradesGUIReferences 
{
	public UIButton Button;
	public UILabel GameCurrencyPriceLabel;
    public UILabel MaxLevelLabel;
    public UISprite GameCurrencyIcon;

	public void DisableButton()
	{
		Button.isEnabled = false;
	}

    public void DisableButton(string disabledMessage)
    {
        DisableButton();
        GameCurrencyIcon.gameObject.SetActive(false);
        GameCurrencyPriceLabel.gameObject.SetActive(false);

        if (MaxLevelLabel != null)
        {
            MaxLevelLabel.text = disabledMessage;
            MaxLevelLabel.gameObject.SetActive(true);
        }
    }

    public void SetPrice(ShopCharacter.ItemData purchaseInfo)
    {
        // Forwards the item's price type and its price as text, marking the call as a car upgrade.
        SetPrice(purchaseInfo.priceType, purchaseInfo.price.ToString(), isCarUpgrade : true);
    }

	public void SetPrice(Purchases.CurrencyType priceType, string price, bool isCarUpgrade = false)
	{
        enableButton();

        if (MaxLevelLabel != null)
        {
            MaxLevelLabel.gameObject.SetActive(false);
        }

        GameCurrencyIcon.gameObject.SetActive(true);
        GameCurrencyPriceLabel.gameObject.SetActive(true);

        GameCurrencyIcon.spriteName = GUIConstantData.GetSpriteForCurrencyType(priceType);
		GameCurrencyPriceLabel.text = price;
	}

	void enableButton()
	{
		// Activating the GameObject as well as enabling the button makes a previously hidden
		// button reappear.
		Button.gameObject.SetActive(true);
		Button.isEnabled = true;
	}
}
