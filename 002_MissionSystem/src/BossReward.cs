/*
 * Picks a boss reward: the constructor takes the per-level table from BossDataLoader and its
 * highest level, and each EvaluateRewardForBoss call draws one currency by weight from a level's
 * row, keeping it and its amount in Currency and Amount.
 */
using System.Collections.Generic;
using UnityEngine;
using Purchases;
using CustomExtensions;


public class BossReward {
	private Dictionary<int,Dictionary<CurrencyType,KeyValuePair<int,int>>> rewardsInfoByLevel;

	private CurrencyType currency;
	public CurrencyType Currency {
		get {
			return currency;
		}
	}

	private int amount;
	public int Amount {
		get {
			return amount;
		}
	}

	private int maxBossLevel;

	public BossReward() {
		rewardsInfoByLevel = Singleton<BossDataLoader>.Instance.RewardsInfoByLevel;
		maxBossLevel = new List<int>(rewardsInfoByLevel.Keys).Max();
	}

	public void EvaluateRewardForBoss(int bossLevel) {
		Dictionary<CurrencyType,KeyValuePair<int,int>> infoForLevel = rewardsInfoByLevel[bossLevel.Enclose(1,maxBossLevel)];
		int randomValue = Random.Range(0,101);

		List<CurrencyType> currencies = new List<CurrencyType>(infoForLevel.Keys);
		
		int currencyIndex = 0;
		currency = currencies[currencyIndex];
		int probabilitySum = 0;

		// Key is a weight and Value the amount. The 0–100 roll walks the cumulative weights, so
		// weights 60 and 40 with a roll of 75 skip the first and take the second. The last
		// currency takes any leftover roll.
		while(currencyIndex < currencies.Count - 1 && infoForLevel[currency].Key + probabilitySum < randomValue)
		{
			probabilitySum += infoForLevel[currency].Key;
			currency = currencies[++currencyIndex];
		}

		amount = infoForLevel[currency].Value;
	}
}
