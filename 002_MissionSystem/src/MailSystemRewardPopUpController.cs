/*
 * Shows the reward of the current mail offer and lets the player claim it or watch an ad to double
 * it. openPopUp reads the reward type and amount from MailSystemCurrentReward and resets the
 * buttons and label to the single-reward look. The x2 button asks ShopCharacter for an ad. When
 * ShopCharacter or AdsManager reports the ad finished, showX2Reward logs the event, doubles the
 * shared amount and swaps in the claim-x2 button. Claiming grants whatever amount
 * MailSystemCurrentReward holds at that moment, plays the tweeners and closes half a second later.
 */
using UnityEngine;
using CustomExtensions;

public class MailSystemRewardPopUpController : PopUpController {

	[SerializeField][Header("Mail System Reward Pop Up Controller")]
	private UIButton claimButton;
	[SerializeField]private UIButton x2Button;
	[SerializeField]private UIButton claimX2Button;
	[SerializeField]private UISprite sprite;
	[SerializeField]private UISprite spriteShadow;
	[SerializeField]private UILabel amountLabel;
	[SerializeField]private Color amountX2Color;
	[SerializeField]private UITweener[] tweeners;
	[SerializeField]private MailSystemRewardAnimationController animationController;

	/// <summary>
	/// Set when the x2 ad is requested and cleared on each open; closePopUp raises
	/// OnClosePopUpIfX2Clicked only when it is set.
	/// </summary>
	private bool x2Clicked;
	private MailSystem.OfferRewardType rewardType;
	public static System.Action OnPopUpActivation = delegate(){};
	public static System.Action OnClosePopUpIfX2Clicked = delegate(){};

	void Start(){
		// Subscribed for the object's whole lifetime, not only while the pop-up is open, and
		// removed again in OnDestroy.
		ShopCharacter.OnMailSystemX2ViewAdCompleted += this.showX2Reward;
		AdsManager.OnMailSystemX2ViewAdCompleted += this.showX2Reward;
	}

	void OnDestroy(){
		ShopCharacter.OnMailSystemX2ViewAdCompleted -= this.showX2Reward;
		AdsManager.OnMailSystemX2ViewAdCompleted -= this.showX2Reward;
	}

	protected override void openPopUp(){
		this.animationController.PlayInitialAnimations();
		this.rewardType = MailSystemCurrentReward.Instance.RewardType;
		this.x2Clicked = false;
		
		this.claimButton.gameObject.SetActive(true);
		this.x2Button.gameObject.SetActive(true);
		this.claimX2Button.gameObject.SetActive(false);
		amountLabel.text = "x" + MailSystemCurrentReward.Instance.Amount.ToString();
		amountLabel.color = Color.white;
		amountLabel.fontSize = 60;

		this.findRewardSprite();

		// Re-enabled on each open because OnClaimButtonClicked disables both buttons.
		this.claimButton.enabled = this.claimX2Button.enabled = true;
	}

	protected override void closePopUp(){
		this.animationController.PlayReverseAnimations();

		if(this.x2Clicked){
			OnClosePopUpIfX2Clicked();
		}
	}

	private void showX2Reward(){
		int igoal = MailSystem.MailSystemContainer.Instance.IGoal;
		// numAttempts counts every step so far: the partial progress plus one, plus the EndValue
		// of every earlier goal. With igoal 2, earlier EndValues 3 and 5 and PartialProgress 4, it
		// is 5 + 3 + 5 = 13.
		int numAttempts = MailSystem.MailSystemContainer.Instance.PartialProgress + 1;
		MailSystem.MailSystemBar bar = MailSystem.MailSystemContainer.Instance.Bars[MailSystem.MailSystemContainer.Instance.IProgressBar];

		for(int j = 0; j < igoal; j++)
		{
			numAttempts += bar.Goals[j].EndValue;
		}

		// The goal counts as reached only when the next step equals its EndValue; otherwise "NR"
		// and a reward of 0 are logged.
		string typeReached = MailSystem.MailSystemContainer.Instance.PartialProgress + 1 == bar.Goals[igoal].EndValue ? bar.Goals[igoal].AnalyticsType() : "NR";
		int rewardReward = typeReached == "NR" ? 0 : bar.Goals[igoal].RewardAmount;
		// Built before the amount is doubled, so the label carries the original amount, e.g.
		// Coin_100_13_NR_0_x2.
		string gaLabel = rewardType.ToString() + "_" + MailSystemCurrentReward.Instance.Amount.ToString()
      		+ "_" + numAttempts.ToString() + "_" + typeReached + "_" + rewardReward.ToString() + "_" + "x2";
		AlleTro.Bridge.logEventGoogleAnalytics("MailSystem", "Mail", gaLabel, null);

		// Doubles the shared amount itself, so a later claim grants twice the reward.
		MailSystemCurrentReward.Instance.Amount *= 2;
		
		this.claimButton.gameObject.SetActive(false);
		this.x2Button.gameObject.SetActive(false);
		this.claimX2Button.gameObject.SetActive(true);
		amountLabel.text = "x" + MailSystemCurrentReward.Instance.Amount.ToString();
		amountLabel.color = this.amountX2Color;
		amountLabel.fontSize = 80;
	}

	private void findRewardSprite(){
		this.sprite.spriteName = MailSystemPanelController.Instance.getIcon(this.rewardType);
		this.spriteShadow.spriteName = MailSystemPanelController.Instance.getShadowIcon(this.rewardType);
	}

	private void giveReward(int amount){
		// Reward types not listed here grant nothing.
		switch(this.rewardType){
			case MailSystem.OfferRewardType.Nitro:{
				ShopCharacter.Instance.AddImpulses(amount);
				break;
			}
			
			case MailSystem.OfferRewardType.Multiplier:{
				ShopCharacter.Instance.AddFullMultipliers(amount);
				break;
			}
			
			case MailSystem.OfferRewardType.Shield:{
				ShopCharacter.Instance.AddShields(amount);
				break;
			}
			
			case MailSystem.OfferRewardType.Coin:{
				ShopCharacter.Instance.AddCoins(amount, "MailSystem");
				break;
			}
			
			case MailSystem.OfferRewardType.Buck:{
				ShopCharacter.Instance.AddBucks(amount, "MailSystem");
				break;
			}

			case MailSystem.OfferRewardType.Token:{
				TokensManager.Instance.AddTokens(amount, "MailSystem");
				break;
			}
		}
	}

	private System.Collections.IEnumerator waitForTweeners(){
		yield return new WaitForSeconds(0.5f);

		this.Close();
	}

	public void OnClaimButtonClicked(){
		// Both claim buttons are disabled before granting, so a repeated tap cannot give the
		// reward twice.
		this.claimButton.enabled = this.claimX2Button.enabled = false;
		this.giveReward(MailSystemCurrentReward.Instance.Amount);
		
		for(int i=0; i < this.tweeners.Length; i++){
			this.tweeners[i].PlayFromBeginning();
		}

		this.StartCoroutine(this.waitForTweeners());
	}

	public void OnX2ButtonClicked(){
		ShopCharacter.Instance.MailSystemAd("mail-system-x2");
		this.x2Clicked = true;
	}
}
