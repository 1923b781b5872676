/*
 * Drives the wheel of fortune panel: it shows token and piece counts, fills the wheel segments
 * with the current prizes and spins the wheel when tokens are spent. A spin asks
 * WheelPrizeController for prizes and computes a final angle in selectPrizes. A coroutine then
 * turns the wheel along spinAnimation while inputBlocker is active. endSpinning opens the reward
 * pop-up, refreshes counts, buttons and segments, and lowers the main music while the prize sound
 * plays. An active WheelOfFortuneEventController event hides the all-tokens button and shows a
 * countdown that is rewritten every frame.
 */
using UnityEngine;
using CustomExtensions;

public class WheelOfFortunePanelController : PanelController {
	
	[System.Serializable]
	public class WheelPrizeSprite {
		public Purchases.CurrencyType itemType;
		[Sprite]public string iconName;
	}

	[System.Serializable]
	public class WheelAlternativePrizeSprite {
		public ShopCharacter.BoxItem itemType;
		[Sprite]public string iconName;
	}

	[System.Serializable]
	public class WheelSegment {
		public UISprite sprite;
		public UILabel amount;
	}

	[Header("Wheel Of Fortune Panel")]
	[Space(10f)][SerializeField]private AudioClip[] rouletteNeedlesAudio;
	[SerializeField]private GameObject wheelRotatoryPart;
	[SerializeField]private WheelSegment[] wheelSegments;
	[Space(10f)][SerializeField]private AnimationCurve spinAnimation;
	[SerializeField]private int spinSlowDuration;
	[SerializeField]private int spinFastDuration;
	[SerializeField]private GameObject inputBlocker;

	[SerializeField]private TweenRotation arrowTweenAnimation;
	[SerializeField]private BoxCollider2D arrowPhysicsAnimation;
	
	[Space(10f)][SerializeField]private UILabel tokensAmount;
	[SerializeField]private UILabel commonPiecesAmount;
	[SerializeField]private UILabel rarePiecesAmount;
	[SerializeField]private UILabel epicPiecesAmount;
	[SerializeField]private UIButton allTokensButton;
	[SerializeField]private UIButton oneTokenButton;
	[SerializeField]private UIWidget[] buttonElements;

	[Space(10f)][SerializeField]private GameObject eventContainer;
	[SerializeField]private UILabel eventDescription;
	[SerializeField]private UILabel eventTimer;
	
	[Space(10f)][SerializeField]private WheelPrizeSprite[] prizeSprites;
	[SerializeField]private WheelAlternativePrizeSprite[] alternativeSprites;

	[Space(10f)][SerializeField]private WheelOfFortuneAnimationController animationController;

	/// <summary>
	/// Filled once in Start from the inspector arrays; a lookup throws if a prize type has no
	/// entry.
	/// </summary>
	private System.Collections.Generic.Dictionary<Purchases.CurrencyType, string> piecesSpriteDictionary;
	private System.Collections.Generic.Dictionary<ShopCharacter.BoxItem, string> alternativePrizeSpriteDictionary;

	/// <summary>
	/// Degrees per segment, from integer division: 8 prizes give 45, and 7 give 51.
	/// </summary>
	private int itemAngle;

	private int prizeSelected;
	private float endAngle;
	private float initialAnimationDuration;

	private void Start(){
		this.itemAngle = 360 / Prizes.WheelPrizeLoader.Instance.GetNumberOfPossiblePrizes();
		this.initialAnimationDuration = this.arrowTweenAnimation.duration;
		this.initSpritesDictionary();
		
		WheelOfFortuneEventController.OnEventStarted += this.checkEvent;
		WheelOfFortuneEventController.OnEventFinished += this.checkEvent;
		PopUpController.OnPopUpDeactivation += this.setPiecesWonAmount;
	}

	private void initSpritesDictionary(){
		this.piecesSpriteDictionary = new System.Collections.Generic.Dictionary<Purchases.CurrencyType, string>();
		this.alternativePrizeSpriteDictionary = new System.Collections.Generic.Dictionary<ShopCharacter.BoxItem, string>();

		for(int i=0; i < this.prizeSprites.Length; i++){
			// Add throws on a duplicate itemType, so each type may appear only once per array.
			this.piecesSpriteDictionary.Add(this.prizeSprites[i].itemType, this.prizeSprites[i].iconName);
		}

		for(int i=0; i < this.alternativeSprites.Length; i++){
			this.alternativePrizeSpriteDictionary.Add(this.alternativeSprites[i].itemType, this.alternativeSprites[i].iconName);
		}
	}

	#region Panel Setup
	protected override void openPanel(){
		this.animationController.PlayInitialAnimations();
		this.setTokensAndPiecesAmounts();
		this.enableButtons();
		this.placePrizesOnWheel();
		this.checkEvent();
	}

	/// <summary>
	/// Subscribed to every pop-up deactivation; counts are refreshed only when the wheel reward
	/// pop-up closes.
	/// </summary>
	private void setPiecesWonAmount(string popUpId){
		if(popUpId == "Wheel of Fortune Reward"){
			this.setTokensAndPiecesAmounts();
		}
	}

	private void setTokensAndPiecesAmounts(){
		this.tokensAmount.text		= TokensManager.Instance.GetTokensAmount().FormatNumberWithDots();
		this.commonPiecesAmount.text	= PiecesManager.Instance.GetPiecesAmountOfType(Purchases.CurrencyType.CommonPiece).FormatNumberWithDots();
		this.rarePiecesAmount.text		= PiecesManager.Instance.GetPiecesAmountOfType(Purchases.CurrencyType.RarePiece).FormatNumberWithDots();
		this.epicPiecesAmount.text		= PiecesManager.Instance.GetPiecesAmountOfType(Purchases.CurrencyType.EpicPiece).FormatNumberWithDots();
	}

	private void enableButtons(){
		// With no tokens, both spin buttons and their widgets turn grey and inactive.
		if(TokensManager.Instance.GetTokensAmount() == 0){
			this.allTokensButton.isEnabled = false;
			this.oneTokenButton.isEnabled = false;
			
			for(int i=0; i < this.buttonElements.Length; i++){
				this.buttonElements[i].color = Color.grey;
			}
		} else {
			this.allTokensButton.isEnabled = true;
			this.oneTokenButton.isEnabled = true;
			
			for(int i=0; i < this.buttonElements.Length; i++){
				this.buttonElements[i].color = Color.white;
			}
		}
	}

	private void placePrizesOnWheel(){
		// Segment i shows prize i, so wheelSegments needs at least as many entries as there are
		// prizes. A prize whose piece type the player still needs shows that piece; otherwise it
		// shows its alternative item and amount.
		for(int i=0; i < Prizes.WheelPrizeLoader.Instance.Prizes.Count; i++){
			if(PiecesManager.Instance.NeedMorePiecesOfType(Prizes.WheelPrizeLoader.Instance.Prizes[i].prizeType)){
				this.wheelSegments[i].sprite.spriteName	= this.piecesSpriteDictionary[Prizes.WheelPrizeLoader.Instance.Prizes[i].prizeType];
				this.wheelSegments[i].amount.text		= Prizes.WheelPrizeLoader.Instance.Prizes[i].prizeAmount.ToString();
			} else {
				this.wheelSegments[i].sprite.spriteName	= this.alternativePrizeSpriteDictionary[Prizes.WheelPrizeLoader.Instance.Prizes[i].alternativeItem];
				this.wheelSegments[i].amount.text		= Prizes.WheelPrizeLoader.Instance.Prizes[i].alternativeAmount.ToString();
			}
		}
	}

	private void checkEvent(){
		if(WheelOfFortuneEventController.IsActive){
			this.allTokensButton.gameObject.SetActive(false);
			this.eventContainer.SetActive(true);
			
			// The translated text receives the bonus percentage with a plus sign, such as "+50%",
			// and the multiplier as format arguments.
			this.eventDescription.text	= string.Format(
				TranslationsManager.Instance.GetTranslationWithFullId("TEXTOS/ROULETTE_DESCRIPTION"),
				"+" + WheelOfFortuneEventController.MultiplyRewardPercentage + "%",
				WheelOfFortuneEventController.EventMultiplier
			);
			this.eventTimer.text		= this.getEventTimeFormatted();
		} else {
			this.allTokensButton.gameObject.SetActive(true);
			this.eventContainer.SetActive(false);
		}
	}

	private void Update(){
		if(WheelOfFortuneEventController.IsActive){
			this.eventTimer.text = this.getEventTimeFormatted();
		}
	}

	private string getEventTimeFormatted(){
		// Pads each field to two digits: 1 h 5 min 9 s becomes 01:05:09.
		return string.Format("{0:D2}:{1:D2}:{2:D2}",
		                     WheelOfFortuneEventController.EventRemainingTime.Hours,
		                     WheelOfFortuneEventController.EventRemainingTime.Minutes,
		                     WheelOfFortuneEventController.EventRemainingTime.Seconds);
	}
	#endregion

	#region Wheel Spinning
	private void selectPrizes(int numberOfPrizes){
		this.prizeSelected = Singleton<WheelPrizeController>.Instance.SelectNumberOfPrizes(numberOfPrizes);

		// Integer Random.Range excludes its maximum, so the wheel turns 4, 5 or 6 full times.
		int spinAmount = Random.Range(4, 7);
		// Full turns are negative, and the chosen segment adds its offset. A jitter of under a
		// quarter segment each way keeps the stop inside that segment. With 5 turns, segment 2,
		// itemAngle 45 and jitter 3, the result is -1800 + 90 + 3 = -1707.
		this.endAngle = -(spinAmount * 360f) + (this.prizeSelected * this.itemAngle) + Random.Range(-(this.itemAngle / 4), (this.itemAngle / 4));
	}

	private System.Collections.IEnumerator spinSlowWheel(){
		this.inputBlocker.SetActive(true);

		float time = 0;
			
		this.arrowPhysicsAnimation.enabled = false;
		this.arrowTweenAnimation.duration = this.initialAnimationDuration;
		this.arrowTweenAnimation.PlayForward();

		while(time < this.spinSlowDuration){
			// The curve maps the elapsed fraction of the duration to the fraction of endAngle
			// turned so far.
			float movement = this.endAngle * this.spinAnimation.Evaluate(time / this.spinSlowDuration);

			this.wheelRotatoryPart.transform.eulerAngles = new Vector3(0, 0, movement);
				
			time += Time.deltaTime;
			
			// spinSlowDuration is an int, so half of 5 is 2. From then on, each frame lengthens
			// the arrow tween by 0.001 s, which slows its swing.
			if(time > (this.spinSlowDuration / 2)){
				this.arrowTweenAnimation.duration += 0.001f;
			}
			
			// Once 1.5 s have passed after the halfway point, the arrow switches from its tween to
			// its BoxCollider2D, and the tween is reset for the next spin.
			if(time > (this.spinSlowDuration / 2) + 1.5f && !this.arrowPhysicsAnimation.isActiveAndEnabled){
				if(this.arrowPhysicsAnimation.gameObject.transform.localRotation.z < 1f){
					this.arrowPhysicsAnimation.enabled 	= true;
					this.arrowTweenAnimation.enabled 	= false;

					this.arrowTweenAnimation.ResetToBeginning();
				}
			} 

			yield return 0;
		}

		yield return new WaitForSeconds(1);

		this.endSpinning();
	}

	private System.Collections.IEnumerator spinFastWheel(){
		this.inputBlocker.SetActive(true);

		float time = 0;
		
		this.arrowPhysicsAnimation.enabled = false;
		this.arrowTweenAnimation.duration = this.initialAnimationDuration;
		this.arrowTweenAnimation.PlayForward();

		while(time < this.spinFastDuration){
			float movement = this.endAngle * this.spinAnimation.Evaluate(time / this.spinFastDuration);
			
			this.wheelRotatoryPart.transform.eulerAngles = new Vector3(0, 0, movement);
			
			time += Time.deltaTime;

			// After one second, unless the reward pop-up is already showing, time jumps to the
			// full duration and the wheel snaps to the curve's end value. This ends the loop on
			// the same frame.
			if(time > 1f && !Singleton<GUIManager>.Instance.IsPopUpActive("Wheel of Fortune Reward")){
				time = this.spinFastDuration;
				
				movement = this.endAngle * this.spinAnimation.Evaluate(time / this.spinFastDuration);
				
				this.wheelRotatoryPart.transform.eulerAngles = new Vector3(0, 0, movement);
			}
			
			yield return 0;
		}

		this.arrowTweenAnimation.enabled = false;
		this.arrowTweenAnimation.ResetToBeginning();

		this.endSpinning();
	}
	
	private void endSpinning(){
		this.inputBlocker.SetActive(false);
		// The panel stays open under the reward pop-up.
		Singleton<GUIManager>.Instance.OpenPopUpWithIdWithoutClosePanel("Wheel of Fortune Reward");
		
		this.setTokensAndPiecesAmounts();
		this.enableButtons();
		this.placePrizesOnWheel();

		SoundManager.Instance.Stop("WheelOfFortune");
		// Halved here; restoreMainMusicVolume sets it back to MaxVolume once the prize clip, which
		// the reward pop-up plays on opening, has had time to finish.
		SoundManager.Instance.GetAudioWithName("MainMusic").Volume /= 2f;

		this.StartCoroutine(this.restoreMainMusicVolume());
	}

	private System.Collections.IEnumerator restoreMainMusicVolume(){
		Audio.Audio prizeSound = SoundManager.Instance.GetAudioWithName("WheelOfFortunePrize");

		yield return new WaitForSeconds(prizeSound.Duration);

		Audio.Audio mainMusic = SoundManager.Instance.GetAudioWithName("MainMusic");
		mainMusic.Volume = mainMusic.MaxVolume;
	}

	private void disableButtons(){
		this.allTokensButton.isEnabled = false;
		this.oneTokenButton.isEnabled = false;
		
		for(int i=0; i < this.buttonElements.Length; i++){
			this.buttonElements[i].color = Color.grey;
		}
	}

	private void checkCallToAction(){
		// Hides the bottom bar's free alert once no tokens remain.
		if(TokensManager.Instance.GetTokensAmount() <= 0){
			Singleton<GUIManager>.Instance.BottomBar.HideFreeSafeAlert();
		}
	}

	public void OnOneSpinClicked(){
		SoundManager.Instance.Play("WheelOfFortune");
		// Prizes are chosen before the token is removed; the refreshed counts then show the spent
		// token.
		this.selectPrizes(1);
		TokensManager.Instance.RemoveOneToken();
		this.setTokensAndPiecesAmounts();
		this.StartCoroutine(this.spinSlowWheel());
		this.disableButtons();
		this.checkCallToAction();
	}

	public void OnAllSpinsClicked(){
		SoundManager.Instance.Play("WheelOfFortune");
		// The token count is read before RemoveAllTokens, so every token held becomes one prize.
		this.selectPrizes(TokensManager.Instance.GetTokensAmount());
		TokensManager.Instance.RemoveAllTokens();
		this.setTokensAndPiecesAmounts();
		this.StartCoroutine(this.spinFastWheel());
		this.disableButtons();
		this.checkCallToAction();
	}

	public void OnCollisionWithNeedle(){
		// Needle clicks sound only while inputBlocker is up, that is, during a spin. They play at
		// half volume from the main camera's position.
		if(this.inputBlocker.activeSelf){
			AudioSource.PlayClipAtPoint(
				this.rouletteNeedlesAudio[Random.Range(0, this.rouletteNeedlesAudio.Length)],
				Camera.main.transform.position,
				0.5f
			);
		}
	}
	#endregion
}
