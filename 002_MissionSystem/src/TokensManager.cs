/*
 * Holds the player's token balance in a lazily created instance, loaded through GameData and saved
 * after every change. Additions are logged to analytics when a concept is given and raise
 * OnTokensEarned; removals are always logged under "Roulette".
 */
using Purchases;
using UnityEngine;

public class TokensManager
{
	/// <summary>
	/// Starts as an empty delegate, so AddTokens can invoke it when nothing has subscribed.
	/// </summary>
	public static System.Action OnTokensEarned = () => {};

	private int tokensWallet;

	private static TokensManager instance;

	public static TokensManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new TokensManager();
			}
			return instance;
		}
	}

	private TokensManager()
	{
		tokensWallet = GameData.LoadTokens();
	}

	public int GetTokensAmount()
	{
		return this.tokensWallet;
	}

	public void AddTokens(int amount, string concept = null)
	{
		this.tokensWallet += amount;
		this.saveTokens();

		if (!string.IsNullOrEmpty(concept))
		{
			AnalyticsManager.GenerateOneCurrencyBalance(concept, amount, CurrencyType.Token);
		}

		OnTokensEarned();
	}

	public void RemoveOneToken()
	{
		this.tokensWallet -= 1;
		this.saveTokens();
		AnalyticsManager.GenerateOneCurrencyBalance("Roulette", -1, CurrencyType.Token);
	}

	/// <summary>
	/// Logs the whole previous balance as one negative change, e.g. 7 tokens logs -7.
	/// </summary>
	public void RemoveAllTokens()
	{
		int amount = this.tokensWallet;
		this.tokensWallet = 0;
		this.saveTokens();
		AnalyticsManager.GenerateOneCurrencyBalance("Roulette", -amount, CurrencyType.Token);
	}

	private void saveTokens()
	{
		GameData.SaveTokens(this.tokensWallet);
		PlayerPrefs.Save();
	}
}
