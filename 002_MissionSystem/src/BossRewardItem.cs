/*
 * Pickup that hands out a BossReward: once Reward is set, touching it as the player credits the
 * amount to pieces, coins or bucks, records the gain for analytics, raises OnBossRewardPicked and
 * hides the object.
 */
using UnityEngine;
using System;

public class BossRewardItem : Item {
	/// <summary>
	/// Starts as an empty handler so it can be invoked without a null check.
	/// </summary>
	public static Action<BossReward> OnBossRewardPicked = (reward) => {};

	private BossReward reward;
	public BossReward Reward {
		get {
			return reward;
		}
		set {
			reward = value;
		}
	}

	public override void Enable() {
		base.Enable();
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].gameObject.SetActive(true);
			particles[i].Play();
		}
	}

	public override void ItemGet(Controller controller) {
		// Exact type match: only a plain Controller counts, not subclasses, and only while the
		// item is active.
		if(controller.GetType() == typeof(Controller) && itemActive) {
			SoundManager.Instance.Play("GetItem");
		
			if(PiecesManager.CurrencyIsAPiece(reward.Currency))
			{
				PiecesManager.Instance.AddPiecesOfType(reward.Currency,reward.Amount);
				AnalyticsManager.GenerateOneCurrencyBalance("GameplayBoss" + (BossManager.Instance.GameLevel - 1), reward.Amount, reward.Currency);
			}
			else if(reward.Currency == Purchases.CurrencyType.Coin)
			{
				GameAttribute.Instance.coin += reward.Amount;
				AnalyticsManager.GenerateOneCurrencyBalance("GameplayBoss" + (BossManager.Instance.GameLevel - 1), reward.Amount, Purchases.CurrencyType.Coin);
			}
			else if(reward.Currency == Purchases.CurrencyType.Buck)
			{
				GameAttribute.Instance.GameplayBucksAmount += reward.Amount;
				AnalyticsManager.GenerateOneCurrencyBalance("GameplayBoss" + (BossManager.Instance.GameLevel - 1), reward.Amount, Purchases.CurrencyType.Buck);
			}

			OnBossRewardPicked(reward);
			HideObj();
		}
	}

}
