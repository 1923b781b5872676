/*
 * Loads boss rewards from a spreadsheet into a table keyed by level and then by currency type,
 * where each entry is a (probability, amount) pair. onAwake creates the empty table and requests
 * the sheet, and the table is filled when onDataReceived runs.
 */
using System.Collections.Generic;
using NiceJson;
using Purchases;
using UnityEngine;

/// <summary>
/// In charge of loading the boss rewards data
/// </summary>
public class BossDataLoader : Singleton<BossDataLoader>
{
    Dictionary<int, Dictionary<CurrencyType, KeyValuePair<int, int>>> rewardsInfoByLevel;

    protected override void onAwake()
    {
        rewardsInfoByLevel = new Dictionary<int, Dictionary<CurrencyType, KeyValuePair<int, int>>>();

        GSLoader.LoadSpreadsheet(Resources.Load<GoogleSpreadSheetsInfo>("RobberDataGoogleSheet"), "BossRewardsSheet", "BossRewards", onDataReceived);
    }

    void onDataReceived(JsonArray rows)
    {
        // Stops at the first row without a Level; a second row for the same level and currency
        // makes Dictionary.Add throw.
        for (int i = 0; i < rows.Count && rows[i].ContainsKey("Level"); i++)
        {
            int level = (int)rows[i]["Level"];
            if (!rewardsInfoByLevel.ContainsKey(level))
            {
                rewardsInfoByLevel.Add(level, new Dictionary<CurrencyType, KeyValuePair<int, int>>());
            }
            CurrencyType rewardType = PurchaseInfo.ToCurrency((string)rows[i]["RewardType"]);
            int probability = (int)rows[i]["Probability"];
            int amount = (int)rows[i]["Amount"];
            rewardsInfoByLevel[level].Add(rewardType, new KeyValuePair<int, int>(probability, amount));
        }
    }

    /// <summary>
    /// Returns the live table, not a copy.
    /// </summary>
    public Dictionary<int, Dictionary<CurrencyType, KeyValuePair<int, int>>> RewardsInfoByLevel { get { return rewardsInfoByLevel; } }
}
