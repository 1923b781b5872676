/*
 * Reads the DifficultyBalancing worksheet into a map from the Tries column to its float Difficulty
 * Multiplier. It then gives that map to the callback stored by Load.
 */
using System.Collections.Generic;
using NiceJson;
using UnityEngine;

namespace MissionSystem
{
	public class GSDifficultyBalanceDataLoader : IDifficultyBalanceDataLoader
	{
		private const string WorksheetName = "DifficultyBalancing";
		private const string SpreadsheetInstanceName = "DifficultyBalancingDataSpreadsheet";
		private const string SpreadsheetInfoPath = "Google Spread Sheets Info Live";

		private Dictionary<int, float> difficultyBalanceData;
		private DifficultyBalanceDataLoadedCallback dataLoadedCallback;

		public GSDifficultyBalanceDataLoader()
		{
			difficultyBalanceData = new Dictionary<int, float>();
		}

		public Dictionary<int, float> DifficultyBalanceData
		{
			get { return difficultyBalanceData; }
		}

		public void Load(DifficultyBalanceDataLoadedCallback dataLoadedCallback)
		{
			this.dataLoadedCallback = dataLoadedCallback;
			GSLoader.LoadSpreadsheet(Resources.Load<GoogleSpreadSheetsInfo>(SpreadsheetInfoPath),
				SpreadsheetInstanceName, WorksheetName, onDataReceived);
		}

		private void onDataReceived(JsonArray rows)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				int fails = (int) rows[i]["Tries"];
				float difficulty = (float) rows[i]["Difficulty Multiplier"];
				// Keyed by try count, so a repeated Tries value keeps the last row. For example,
				// rows (2, 1.5) then (2, 1.2) leave data[2] = 1.2. Entries from earlier loads stay
				// in the map.
				difficultyBalanceData[fails] = difficulty;
			}

			if (dataLoadedCallback != null)
			{
				dataLoadedCallback(difficultyBalanceData);
			}
		}
	}
}
