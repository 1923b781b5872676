/*
 * Lists the prizes won in the last spin and lets the player claim them. openPopUp destroys the
 * previous prize elements and plays the prize sound. It then creates one WheelPrizeRewardElement
 * per prize from WheelPrizeController in the grid and centres on the first. With a single prize
 * and the multiplier applied, the tile first shows the amount divided by the event multiplier and
 * later reveals the full value. Claiming grants the prizes through WheelPrizeController and closes
 * once the centred tile's jump animation ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class WheelOfFortuneRewardPopUpController : PopUpController {

	[System.Serializable]
	public class WheelPrizeSprite {
		public Purchases.CurrencyType itemType;
		[Sprite]public string iconName;
		[Sprite]public string shadow;
	}
	
	[System.Serializable]
	public class WheelAlternativePrizeSprite {
		public ShopCharacter.BoxItem itemType;
		[Sprite]public string iconName;
		[Sprite]public string shadow;
	}

	[SerializeField][Header("Wheel Of Fortune Reward Pop Up Controller")]
	private GameObject wheelPrizePrefab;
	[SerializeField]private WheelPrizeSprite[] prizeSprites;
	[SerializeField]private WheelAlternativePrizeSprite[] alternativePrizeSprites;
	[SerializeField]private GameObject grid;
	[SerializeField]private WheelOfFortuneRewardAnimationController animationController;
	[SerializeField]private UIButton claimPrizeButton;

	/// <summary>
	/// Elements created by the last open; they are destroyed and the list is cleared at the start
	/// of the next open.
	/// </summary>
	private List<WheelPrizeRewardElement> wheelPrizeInstanced;
	
	private Dictionary<Purchases.CurrencyType, WheelPrizeSprite> piecesSpriteDictionary;
	private Dictionary<ShopCharacter.BoxItem, WheelAlternativePrizeSprite> alternativePrizeSpriteDictionary;

	private UICenterOnChild centerOnChild;

	private void Start(){
		this.wheelPrizeInstanced = new List<WheelPrizeRewardElement>();
		
		this.centerOnChild = this.grid.GetComponent<UICenterOnChild>();
		
		// Each array entry becomes one dictionary entry; a repeated itemType makes Add throw.
		this.initSpritesDictionary();
	}

	private void initSpritesDictionary(){
		this.piecesSpriteDictionary = new Dictionary<Purchases.CurrencyType, WheelPrizeSprite>();
		this.alternativePrizeSpriteDictionary = new Dictionary<ShopCharacter.BoxItem, WheelAlternativePrizeSprite>();
		
		for(int i=0; i < this.prizeSprites.Length; i++){
			this.piecesSpriteDictionary.Add(this.prizeSprites[i].itemType, this.prizeSprites[i]);
		}
		
		for(int i=0; i < this.alternativePrizeSprites.Length; i++){
			this.alternativePrizeSpriteDictionary.Add(this.alternativePrizeSprites[i].itemType, this.alternativePrizeSprites[i]);
		}
	}

	protected override void openPopUp(){
		this.resetInstanced();
		SoundManager.Instance.Play("WheelOfFortunePrize");
		this.animationController.PlayInitialAnimations();
		this.instantiatePrizePanel();
		this.claimPrizeButton.enabled = true;
	}

	private void resetInstanced(){
		for(int i=0; i < this.wheelPrizeInstanced.Count; i++){
			Destroy(this.wheelPrizeInstanced[i].gameObject);
		}
		
		this.wheelPrizeInstanced.Clear();
	}

	protected override void closePopUp(){
		this.animationController.PlayReverseAnimations();
		// Stops a pending waitForTweener so it cannot rewrite a label after the pop-up closes.
		this.StopAllCoroutines();
	}

	private void instantiatePrizePanel(){
		// Element i is configured from PrizeWon[i]; the indexes match because the list was cleared
		// just before.
		for(int i=0; i < Singleton<WheelPrizeController>.Instance.GetNumberOfPrizesReceived(); i++){
			this.wheelPrizeInstanced.Add(this.instantiatePrefab().GetComponent<WheelPrizeRewardElement>());
			this.configureWheelPrize(this.wheelPrizeInstanced[i], Singleton<WheelPrizeController>.Instance.PrizeWon[i]);
		}

		this.grid.GetComponent<UIGrid>().Reposition();

		// Reading element 0 requires at least one received prize.
		this.centerOnChild.CenterOn(this.wheelPrizeInstanced[0].transform);

		if(this.wheelPrizeInstanced.Count == 1
		   && Singleton<WheelPrizeController>.Instance.ApplyMultiply){
			// Only a single multiplied prize gets the reveal; the label swap waits half the scale
			// tween's duration, so it lands mid-scale.
			this.StartCoroutine(this.waitForTweener(this.wheelPrizeInstanced[0].AmountScale.duration / 2f));
		}
	}

	/// <summary>
	/// Waits 0.2 s, starts the scale and colour tweens, and then after the given seconds writes
	/// PrizeWon[0].prizeAmount into the label.
	/// </summary>
	private System.Collections.IEnumerator waitForTweener(float seconds){
		yield return new WaitForSeconds(0.2f);

		this.wheelPrizeInstanced[0].PlayScaleAnimation();
		
		yield return new WaitForSeconds(seconds);

		this.wheelPrizeInstanced[0].Amount.text = "x" + Singleton<WheelPrizeController>.Instance.PrizeWon[0].prizeAmount.ToString();
	}

	private GameObject instantiatePrefab(){
		GameObject obj = NGUITools.AddChild(this.grid, this.wheelPrizePrefab);
		
		return obj;
	}
	
	private void configureWheelPrize(WheelPrizeRewardElement prizeElement, WheelPrizeController.WheelPrize prize){
		// Picks the piece icon or the alternative icon by the same rule as the wheel segments.
		// With the multiplier on, the shown amount is divided by EventMultiplier, so a prize of 30
		// under x3 first shows x10.
		if(PiecesManager.Instance.NeedMorePiecesOfType(prize.prizeType)){
			prizeElement.Prize.spriteName = this.piecesSpriteDictionary[prize.prizeType].iconName;
			prizeElement.PrizeShadow.spriteName = this.piecesSpriteDictionary[prize.prizeType].shadow;

			if(Singleton<WheelPrizeController>.Instance.ApplyMultiply){
				prizeElement.Amount.text = "x" + (prize.prizeAmount / WheelOfFortuneEventController.EventMultiplier).ToString();
			} else {
				prizeElement.Amount.text = "x" + prize.prizeAmount.ToString();
			}
		} else {
			prizeElement.Prize.spriteName = this.alternativePrizeSpriteDictionary[prize.alternativeItem].iconName;
			prizeElement.PrizeShadow.spriteName = this.alternativePrizeSpriteDictionary[prize.alternativeItem].shadow;

			if(Singleton<WheelPrizeController>.Instance.ApplyMultiply){
				prizeElement.Amount.text = "x" + (prize.alternativeAmount / WheelOfFortuneEventController.EventMultiplier).ToString();
			} else {
				prizeElement.Amount.text = "x" + prize.alternativeAmount.ToString();
			}
		}
	}

	private void playCloseAnimations(){
		// Close is the callback, so the pop-up closes when the centred tile's first jump tween
		// finishes.
		this.centerOnChild.centeredObject.GetComponent<WheelPrizeRewardElement>().PlayJumpAnimations(this.Close);
	}

	public void OnClaimButtonClicked(){
		// Disabled first, so a second tap cannot grant the prize twice.
		this.claimPrizeButton.enabled = false;

		Singleton<WheelPrizeController>.Instance.GivePrize();
		
		this.playCloseAnimations();
	}
}
