/*
 * Builds minimum and maximum amount limits from the ValueLimits worksheet. Each entry is keyed by
 * a string that joins a row's mission type with its numbered category and parameter columns. Load
 * stores the callback, and onDataReceived fills the dictionary and returns it through that
 * callback.
 */
using System.Collections.Generic;
using NiceJson;
using UnityEngine;

namespace MissionSystem
{
	public class GSMissionAmountLimitsLoader : IMissionAmountLimitsLoader
	{
		private const string WorksheetName = "ValueLimits";
		private const string SpreadsheetInstanceName = "MissionAmountLimitsSpreadsheet";
		private const string SpreadsheetInfoPath = "Google Spread Sheets Info Live";

		private Dictionary<string, KeyValuePair<float, float>> missionAmountLimits;
		private MissionAmountLimitsLoadedCallback dataLoadedCallback;

		public GSMissionAmountLimitsLoader()
		{
			missionAmountLimits = new Dictionary<string, KeyValuePair<float, float>>();
		}

		public Dictionary<string, KeyValuePair<float, float>> MissionAmountLimits
		{
			get { return missionAmountLimits; }
		}

		public void Load(MissionAmountLimitsLoadedCallback dataLoadedCallback)
		{
			this.dataLoadedCallback = dataLoadedCallback;
			GSLoader.LoadSpreadsheet(Resources.Load<GoogleSpreadSheetsInfo>(SpreadsheetInfoPath),
				SpreadsheetInstanceName, WorksheetName, onDataReceived);
		}

		private void onDataReceived(JsonArray rows)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				string missionType = (string) rows[i]["Mission Type"];
				// Reads Category 0, 1, 2 and on until the first missing index, so columns after a
				// gap are ignored. For example, type M with Category 0 = C, Parameter 0 = P and
				// Category 1 = D gives the key M_0_CP_1_D.
				for (int categoryIndex = 0; rows[i].ContainsKey("Category " + categoryIndex); categoryIndex++)
				{
					missionType += "_" + categoryIndex + "_" + (string) rows[i]["Category " + categoryIndex];
					if (rows[i].ContainsKey("Parameter " + categoryIndex))
					{
						missionType += (string) rows[i]["Parameter " + categoryIndex];
					}
				}

				// Key holds the minimum and Value the maximum. A repeated composite key keeps the
				// last row.
				missionAmountLimits[missionType] = new KeyValuePair<float, float>(
					(float) rows[i]["Minimum Value"], (float) rows[i]["Maximum Value"]);
			}

			if (dataLoadedCallback != null)
			{
				dataLoadedCallback(missionAmountLimits);
			}
		}
	}
}
