/*
 * Keeps the player's counts of the three piece currencies in a lazily created instance, loading
 * each count from PlayerPrefs on construction and writing it back on every change. It answers
 * whether more pieces of a type are useful, either against a cap in TotalPiecesNeeded or by
 * scanning locked vehicles and characters. Changes are reported to analytics when a concept string
 * is given.
 */
using Purchases;
using System.Collections.Generic;
using UnityEngine;

public class PiecesManager
{
    private const string PlayerPrefIdPrefix        = "PiecesAmountOfType";
    /// <summary>
    /// Lifetime total of pieces credited; removals never reduce it.
    /// </summary>
    private const string PlayerPrefTotalIdPrefix   = "TotalPiecesAmountOfType";
    
    private Dictionary<CurrencyType, int>   piecesWallet;
    
    private static PiecesManager            instance;
    
    /// <summary>
    /// Per-type cap; it starts empty and can be filled only through the TotalPiecesNeeded getter.
    /// </summary>
    private Dictionary<CurrencyType, int>   totalPiecesNeeded;

	public Dictionary<CurrencyType, int> TotalPiecesNeeded
	{
		get
		{
			return totalPiecesNeeded;
		}
	}

    public static PiecesManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PiecesManager();
            }
            return instance;
        }
    }

    private PiecesManager()
    {
        this.piecesWallet = new Dictionary<CurrencyType, int>();
        // Only piece currencies get wallet entries, so the public methods check CurrencyIsAPiece
        // before indexing the wallet.
        IEnumerable<CurrencyType> values = StaticHelpers.EnumHelpers.GetValues<CurrencyType>();
        foreach (CurrencyType currency in values)
        {
            if (CurrencyIsAPiece(currency))
            {
                this.piecesWallet[currency] = PlayerPrefs.GetInt(PlayerPrefIdPrefix + currency, 0);
            }
        }

        this.totalPiecesNeeded = new Dictionary<CurrencyType, int>();
    }

    public static bool CurrencyIsAPiece(CurrencyType currency)
    {
        return (    (currency == CurrencyType.CommonPiece)
                 || (currency == CurrencyType.RarePiece  )
                 || (currency == CurrencyType.EpicPiece  ) 
                );
    }

    /// <summary>
    /// True only when some locked vehicle or character still requires that currency; unlocked
    /// purchases are skipped.
    /// </summary>
    public bool PlayerNeedsPiecesOfType(CurrencyType pieceType)
    {
        //if pieceType isn't a piece currency return false
        if( ! CurrencyIsAPiece(pieceType) ) return false;

        //check vehicles
        if(existsPurchaseThatNeedsPiecesOfType(PurchasesManager.Instance.Vehicles, pieceType)) return true;
        
        //check characters
        if(existsPurchaseThatNeedsPiecesOfType(PurchasesManager.Instance.Characters, pieceType))  return true;
        
        return false;
    }

    public int GetPiecesAmountOfType(CurrencyType pieceType)
    {
        // -1 marks a currency that is not a piece.
        if( ! CurrencyIsAPiece(pieceType) ) return -1;
        return this.piecesWallet[pieceType];
    }

    public void AddPiecesOfType(CurrencyType pieceType, int amount, string concept = null)
    {
		if( ! CurrencyIsAPiece(pieceType) ) return;
		// Pieces beyond the cap are dropped silently; the mail container checks
		// NeedMorePiecesOfType first and converts the reward instead.
		if( ! NeedMorePiecesOfType(pieceType) ) return;
		
        this.piecesWallet[pieceType] += amount;
        this.savePiecesAmountOfType(pieceType);

		saveTotalPiecesAmountOfType(pieceType, amount);
		
		if (!string.IsNullOrEmpty(concept))
		{
			AnalyticsManager.GenerateOneCurrencyBalance(concept, amount, pieceType);
		}
    }

    /// <summary>
    /// Neither the cap nor the current count is checked before subtracting.
    /// </summary>
    public void RemovePiecesOfType(CurrencyType pieceType, int amount, string concept = null)
    {
        if(!CurrencyIsAPiece(pieceType)) return;

		this.piecesWallet[pieceType] -= amount;
		this.savePiecesAmountOfType(pieceType);

		if (!string.IsNullOrEmpty(concept))
		{
			AnalyticsManager.GenerateOneCurrencyBalance(concept, -amount, pieceType);
		}
    }
	
	public bool NeedMorePiecesOfType (CurrencyType pieceType)
	{
		if( ! CurrencyIsAPiece(pieceType) ) return false;

		// With no cap for the type, more pieces always count as needed; with a cap of 10 and 10
		// held, the answer is false.
		if (totalPiecesNeeded == null || !totalPiecesNeeded.ContainsKey(pieceType))
		{
			return true;
		}

		return GetPiecesAmountOfType(pieceType) < totalPiecesNeeded[pieceType];
	}

    private bool existsPurchaseThatNeedsPiecesOfType(PurchaseInfo[] purchases, CurrencyType pieceType)
    {
        for (int i = 0; i < purchases.Length; i++)
        {
            //skip unlocked stuff
            if( purchases[i].IsUnlocked ) continue;

            //check currencies
            if( purchases[i].GameCurrencyPurchase.RequiresCurrencyOfType(pieceType) ) return true;
        }

        return false;
    }

    private void savePiecesAmountOfType(CurrencyType pieceType)
    {
        PlayerPrefs.SetInt(PlayerPrefIdPrefix + pieceType, this.piecesWallet[pieceType]);
        PlayerPrefs.Save();
    }

	private static void saveTotalPiecesAmountOfType(CurrencyType pieceType, int amount)
	{
		int prevTotalAmount = PlayerPrefs.GetInt(PlayerPrefTotalIdPrefix + pieceType, 0);
		PlayerPrefs.SetInt(PlayerPrefTotalIdPrefix + pieceType, prevTotalAmount + amount);
	}

    /// <summary>
    /// Example result: "4_2_0" for 4 common, 2 rare and no epic pieces.
    /// </summary>
    public string GetAllPiecesTotalLabel()
    {
        return   GetPiecesAmountOfType(CurrencyType.CommonPiece) 
             + "_" 
             + GetPiecesAmountOfType(CurrencyType.RarePiece  )  
             + "_" 
             + GetPiecesAmountOfType(CurrencyType.EpicPiece  );
    }
}
