/*
 * Loads mission reward tables from a spreadsheet worksheet and indexes them by player level. Load
 * stores the callback, loads the spreadsheet info asset from Resources and asks GSLoader for the
 * worksheet. When rows arrive, onDataReceived fills the dictionary and passes it to the callback.
 * For each level, a reward slot index maps to a pair of currency probability (key) and currency
 * amount (value).
 */
using NiceJson;
using System.Collections.Generic;
using UnityEngine;

namespace MissionSystem
{
    public class GSMissionRewardsLoader : IMissionRewardsLoader
    {
        #region Constants

        private const string WorksheetName = "MissionRewards";
        private const string SpreadsheetInstanceName = "MissionRewards";
        private const string SpreadsheetInfoPath = "Google Spread Sheets Info Live";

        #endregion

        #region Private Variables

        private Dictionary<int, Dictionary<int, KeyValuePair<int, int>>> missionRewardsInfo;

        #endregion

        public Dictionary<int, Dictionary<int, KeyValuePair<int, int>>> MissionRewardsInfo { get { return missionRewardsInfo; } }

        public GSMissionRewardsLoader()
        {
            missionRewardsInfo = new Dictionary<int, Dictionary<int, KeyValuePair<int, int>>>();
        }

        /// <summary>
        /// Load data and initialize missions
        /// </summary> 
        /// <param name="dataLoadedCallback"></param> 
        public void Load(MissionRewardsLoadedCallback dataLoadedCallback)
        {
            this.dataLoadedCallback = dataLoadedCallback;

            GoogleSpreadSheetsInfo googleSpreadSheetsInfo = Resources.Load<GoogleSpreadSheetsInfo>(SpreadsheetInfoPath);
            GSLoader.LoadSpreadsheet(googleSpreadSheetsInfo, SpreadsheetInstanceName, WorksheetName, onDataReceived);
        }

        #region Private functions and variables

        private MissionRewardsLoadedCallback dataLoadedCallback;

        /// <summary>
        /// Called when data is received
        /// </summary> 
        /// <param name="rows"></param> 
        private void onDataReceived(JsonArray rows)
        {
            // Iterate all rows and construct missions
            for (int i = 0; i < rows.Count; i++)
            {
                // Reading stops at the first missing numbered column, so slots must be numbered
                // from 0 without gaps; columns 0, 1 and 3 yield only slots 0 and 1.
                for(int j = 0; rows[i].ContainsKey("Currency Probability " + j); j++)
                {
                    int playerLevel = (int)rows[i]["Player Level"];

                    if(!missionRewardsInfo.ContainsKey(playerLevel))
                    {
                        missionRewardsInfo[playerLevel] = new Dictionary<int, KeyValuePair<int, int>>();
                    }

                    KeyValuePair<int, int> newMissionReward = new KeyValuePair<int, int>((int)rows[i]["Currency Probability " + j], (int)rows[i]["Currency Amount " + j]);
                    // Dictionary.Add throws if two rows share a player level and slot, or if Load
                    // runs twice, because the dictionary is never cleared.
                    missionRewardsInfo[playerLevel].Add(j, newMissionReward);
                }
            }

            // The callback receives the same dictionary the MissionRewardsInfo property exposes.
            if (dataLoadedCallback != null)
            {
                dataLoadedCallback(missionRewardsInfo);
            }
        }
        #endregion
    }
}
