/*
 * Shows the price of the character or vehicle held in ShopCharacter.CurrentPurchaseWithPieces and
 * lets the player either confirm the buy or see that funds are missing. openPopUp lays out one or
 * two entries from purchase.Price and colours red any currency that playerHasEnoughOf rejects.
 * OnConfirmedPurchase buys a skin or a car by index and closes. closePopUp clears the shared
 * purchase.
 */
using UnityEngine;

public class PurchaseWithPiecesPopUpController : PopUpController {

	[SerializeField][Header("Purchase With Pieces PopUp Controller")]
	private UILabel confirmLabel;
	[SerializeField]private UILabel notEnoughLabel;
	[SerializeField]private UISprite currency1Sprite;
	[SerializeField]private UILabel currency1Label;
	[SerializeField]private UISprite currency2Sprite;
	[SerializeField]private UILabel currency2Label;
	[SerializeField]private GameObject confirmButtonsContainer;
	[SerializeField]private GameObject notEnoughButtonContainer;

	protected override void openPopUp(){
		Purchases.GameCurrencyPurchase purchase = ShopCharacter.Instance.CurrentPurchaseWithPieces.GameCurrencyPurchase;

		Color white = Color.white;
		
		this.currency2Label.color = white;
		this.currency1Label.color = white;

		if(!purchase.IsPurchasable){
			// Turns the confirm label off and the not-enough label on in one statement; the else
			// branch does the reverse.
			this.notEnoughLabel.enabled = !(this.confirmLabel.enabled = false);

			this.confirmButtonsContainer.SetActive(false);
			this.notEnoughButtonContainer.SetActive(true);
			
			// Price[0] is read unconditionally, so every purchase needs at least one price entry.
			Purchases.CurrencyType currency = purchase.Price[0].Currency;

			if(!this.playerHasEnoughOf(purchase, currency)){
				this.currency1Label.color = Color.red;
			}
		} else {
			this.notEnoughLabel.enabled = !(this.confirmLabel.enabled = true);
			
			this.confirmButtonsContainer.SetActive(true);
			this.notEnoughButtonContainer.SetActive(false);
		}

		this.currency1Label.text = purchase.Price[0].Amount.ToString();
		this.currency1Sprite.spriteName = GUIConstantData.GetSpriteForCurrencyType(purchase.Price[0].Currency);

		// With one price, the first sprite takes anchor offsets 174 and -224 and the second entry
		// is hidden. With two prices, offsets 92 and -306 leave room for the second entry.
		if(purchase.Price.Length < 2){			
			this.currency1Sprite.leftAnchor.Set(0f, 174);
			this.currency1Sprite.rightAnchor.Set(1f, -224);

			this.currency2Sprite.gameObject.SetActive(false);
			this.currency2Label.gameObject.SetActive(false);
		} else {
			Purchases.CurrencyType currency = purchase.Price[1].Currency;

			// Unlike the first currency, the second is checked whether or not the purchase is
			// purchasable.
			if(!this.playerHasEnoughOf(purchase, currency)){
				this.currency2Label.color = Color.red;
			}

			this.currency1Sprite.leftAnchor.Set(0f, 92);
			this.currency1Sprite.rightAnchor.Set(1f, -306);

			this.currency2Sprite.gameObject.SetActive(true);
			this.currency2Label.gameObject.SetActive(true);

			this.currency2Label.text = purchase.Price[1].Amount.ToString();
			this.currency2Sprite.spriteName = GUIConstantData.GetSpriteForCurrencyType(purchase.Price[1].Currency);
		}
	}

	/// <summary>
	/// Returns false only when more of the currency is needed than the player holds. Pieces are
	/// counted by PiecesManager, and coins and bucks by GameData. Any other currency counts as
	/// enough. For example, needing 50 coins with 30 saved gives false.
	/// </summary>
	private bool playerHasEnoughOf(Purchases.GameCurrencyPurchase purchase, Purchases.CurrencyType currency){
		if(PiecesManager.CurrencyIsAPiece(currency)){
			if(purchase.GetRequiredAmountOf(currency) > PiecesManager.Instance.GetPiecesAmountOfType(currency)){
				return false;
			}
		} else {
			if(currency == Purchases.CurrencyType.Coin && purchase.GetRequiredAmountOf(currency) > GameData.LoadCoinsAmount()){
				return false;
			}
			if(currency == Purchases.CurrencyType.Buck && purchase.GetRequiredAmountOf(currency) > GameData.LoadBucksAmount()){
				return false;
			}
		}

		return true;
	}

	protected override void closePopUp(){
		ShopCharacter.Instance.CurrentPurchaseWithPieces = null;
	}

	public void OnConfirmedPurchase(){
		// Character data buys a skin; every other type is bought as a vehicle. The purchase is
		// read before Close because closePopUp sets it to null.
		if(ShopCharacter.Instance.CurrentPurchaseWithPieces.GetType() == typeof(Purchases.CharacterData)){
			ShopCharacter.Instance.BuySkin(Purchases.PurchasesManager.Instance.GetCharacterIndex(ShopCharacter.Instance.CurrentPurchaseWithPieces.Id));
		} else {
			ShopCharacter.Instance.BuyCar(Purchases.PurchasesManager.Instance.GetVehicleIndex(ShopCharacter.Instance.CurrentPurchaseWithPieces.Id));
		}
		this.Close();
	}
}
