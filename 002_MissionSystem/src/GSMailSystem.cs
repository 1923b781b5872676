/*
 * Loads mail system settings from a fixed-layout spreadsheet into reward bars, probability tables,
 * two cooldowns and currency equivalences. Awake stores the static instance and requests the
 * worksheet. onDataReceived then builds new lists from hard-coded row positions, so the list
 * getters return null until that callback has run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MailSystem;
using NiceJson;

/// <summary>
/// In charge of loading the mail system data
/// </summary>
public class GSMailSystem : MonoBehaviour 
{
	// Private attributes
    private const string Worksheet = "MailSystem_LIVE";

    private List<GSMailSystemBar> bars;
    private List<GSMailSystemProb> probs;
    private List<GSMailSystemEquivalence> eqs;
    private int cancelCoolDown;
    private int acceptCoolDown;

    static GSMailSystem instance;
	
	// Getters / Setters
    public List<GSMailSystemBar> Bars { get { return bars; } }
    public List<GSMailSystemProb> Probs { get { return probs; } }
    public List<GSMailSystemEquivalence> Eqs { get { return eqs; } }
	public int CancelCoolDown { get { return cancelCoolDown; } }
	public int AcceptCoolDown { get { return acceptCoolDown; } }
	
	public static GSMailSystem Instance
	{
		get { return instance; }
	}
	
	#region MonoBehaviour's methods
	
	void Awake()
	{
		instance = this;

        GSLoader.LoadSpreadsheet(Resources.Load<GoogleSpreadSheetsInfo>("RobberDataGoogleSheet"), "MailSystemSpreadSheet02", Worksheet, onDataReceived);
	}

    void onDataReceived(JsonArray rows)
    {
        int j = 1;
        int i = 1;

        bars = new List<GSMailSystemBar>();
        probs = new List<GSMailSystemProb>();
        eqs = new List<GSMailSystemEquivalence>();

        GSMailSystemBar newBar = null;

        // Row 2 holds end values, row 3 reward types and row 4 amounts, in columns named 1, 2, 3
        // and so on. Every three consecutive columns form one bar, and reading stops at the first
        // missing column.
        while (rows[2].ContainsKey(i.ToString()))
        {
            if (j == 1)
            {
                newBar = new GSMailSystemBar();
            }

            newBar.EndValues[j - 1] = (int)rows[2][i.ToString()];
            newBar.RewardTypes[j - 1] = (string)rows[3][i.ToString()];
            newBar.RewardAmounts[j - 1] = (int)rows[4][i.ToString()];
            
            // A bar is added only when its third goal is filled, so with seven columns the bars
            // come from columns 1-3 and 4-6, and column 7 is dropped.
            if (j == 3)
            {
                bars.Add(newBar);
            }
            
            // Cycles j through 1, 2, 3 and back to 1.
            j = ((j++) % 3) + 1;

            i++;
        }
        
        int k = 6;
        // Reads one probability entry per row from row 6 down, stopping at the first row whose
        // column 1 is 100; that row is not added.
        while ((int)rows[k]["1"] != 100)
        {
            GSMailSystemProb newProb = new GSMailSystemProb();
            newProb.RewardProb = (int)rows[k]["1"];
            probs.Add(newProb);
            k++;
        }

        k = 14;
        // Reads six blocks three rows apart starting at row 14, with amounts on row k and
        // probabilities on row k + 1, so entry 0 uses rows 14-15 and entry 5 uses rows 29-30.
        // probs must already hold six entries.
        for (int l = 0; l < 6; l++)
        {
            i = 1;
            while (rows[k].ContainsKey(i.ToString()))
            {
                probs[l].Amount.Add((int)rows[k][i.ToString()]);
                probs[l].Probs.Add((int)rows[k + 1][i.ToString()]);
                i++;
            }
            k += 3;
        }

        cancelCoolDown = (int)rows[32]["1"];
        acceptCoolDown = (int)rows[33]["1"];

        for (int l = 0; l < 3; l++)
        {
            GSMailSystemEquivalence eqType = new GSMailSystemEquivalence();
            // Rows 36 to 38 each give a type name in column 1 and an amount in column 2.
            eqType.Type = fromStringToType((string)rows[36 + l]["1"]);
            eqType.Amount = (int)rows[36 + l]["2"];
            eqs.Add(eqType);
        }
    }

    MailSystem.OfferRewardType fromStringToType(string type)
    {
        switch(type)
        {
            case "Nitro":
                return MailSystem.OfferRewardType.Nitro;
            case "Escudo":
                return MailSystem.OfferRewardType.Shield;
            case "Multiplicador":
                return MailSystem.OfferRewardType.Multiplier;
            case "Monedas":
                return MailSystem.OfferRewardType.Coin;
            case "Billetes":
                return MailSystem.OfferRewardType.Buck;
            case "Tokens":
                return MailSystem.OfferRewardType.Token;
            default:
                // Any unrecognised name falls back to Coin.
                return MailSystem.OfferRewardType.Coin;
        }
    }


    public class GSMailSystemBar
    {
        public int[] EndValues;
        public string[] RewardTypes;
        public int[] RewardAmounts;
        public GSMailSystemBar()
        {
            EndValues = new int[3];
            RewardTypes = new string[3];
            RewardAmounts = new int[3];
        }
    }

    public class GSMailSystemProb
    {
        public int RewardProb;
        public List<int> Amount;
        public List<int> Probs;

        public GSMailSystemProb()
        {
            Amount = new List<int>();
            Probs = new List<int>();
        }
    }

    public class GSMailSystemEquivalence
    {
        public MailSystem.OfferRewardType Type;
        public int Amount;
    }
	#endregion
}
