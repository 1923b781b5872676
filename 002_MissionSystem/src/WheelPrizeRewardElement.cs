/*
 * Holds the widgets of one prize tile in the wheel reward pop-up and plays its scale, colour and
 * jump tweens.
 */
using CustomExtensions;
using UnityEngine;

public class WheelPrizeRewardElement : MonoBehaviour {

	[SerializeField]private UISprite prize;
	[SerializeField]private UISprite prizeShadow;
	[SerializeField]private UILabel amount;
	[SerializeField]private TweenScale amountScale;
	[SerializeField]private UITweener[] jumpAnimations;

	[SerializeField]private TweenColor amountColor;

	public UISprite Prize {
		get {
			return this.prize;
		}
	}

	public UISprite PrizeShadow {
		get {
			return this.prizeShadow;
		}
	}

	public UILabel Amount {
		get {
			return this.amount;
		}
	}

	public TweenScale AmountScale {
		get {
			return this.amountScale;
		}
	}

	public void PlayScaleAnimation(){
		this.amountScale.PlayFromBeginning();
		this.amountColor.PlayFromBeginning();
	}

	public void PlayJumpAnimations(EventDelegate.Callback callback){
		// Only the first jump tween receives the callback, so that tween's length decides when the
		// callback fires.
		this.jumpAnimations[0].AddOnFinished(callback);

		for(int i=0; i < this.jumpAnimations.Length; i++){
			this.jumpAnimations[i].PlayFromBeginning();
		}
	}
}
