/*
 * Collects, per MISSION TYPE, a list of amount multipliers paired with difficulties from the
 * MissionAmountMultipliers worksheet. It hands the whole dictionary to the callback stored by
 * Load.
 */
using System.Collections.Generic;
using NiceJson;
using UnityEngine;

namespace MissionSystem
{
	public class GSMissionAmountMultipliersLoader : IMissionAmountMultipliersLoader
	{
		private const string WorksheetName = "MissionAmountMultipliers";
		private const string SpreadsheetInstanceName = "MissionAmountMultipliersSpreadsheet";
		private const string SpreadsheetInfoPath = "Google Spread Sheets Info Live";

		private Dictionary<string, List<MissionAmountMultiplier>> missionAmountMultipliers;
		private AmountMultipliersLoadedCallback dataLoadedCallback;

		public GSMissionAmountMultipliersLoader()
		{
			missionAmountMultipliers = new Dictionary<string, List<MissionAmountMultiplier>>();
		}

		public Dictionary<string, List<MissionAmountMultiplier>> MissionAmountMultipliers
		{
			get { return missionAmountMultipliers; }
		}

		public void Load(AmountMultipliersLoadedCallback dataLoadedCallback)
		{
			this.dataLoadedCallback = dataLoadedCallback;
			GSLoader.LoadSpreadsheet(Resources.Load<GoogleSpreadSheetsInfo>(SpreadsheetInfoPath),
				SpreadsheetInstanceName, WorksheetName, onDataReceived);
		}

		private void onDataReceived(JsonArray rows)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				// Lists are created on a type's first row and appended to afterwards. Their order
				// follows the worksheet, and duplicate rows are kept rather than overwritten.
				if (!missionAmountMultipliers.ContainsKey((string) rows[i]["MISSION TYPE"]))
				{
					missionAmountMultipliers[(string) rows[i]["MISSION TYPE"]] = new List<MissionAmountMultiplier>();
				}

				var multiplier = (float) rows[i]["MULTIPLIER"];
				var difficulty = (int) rows[i]["DIFFICULTY"];

				// The dictionary is never cleared, so a second load appends every row again to the
				// same lists.
				missionAmountMultipliers[(string) rows[i]["MISSION TYPE"]].Add(
					new MissionAmountMultiplier(multiplier, difficulty));
			}

			if (dataLoadedCallback != null)
			{
				dataLoadedCallback(missionAmountMultipliers);
			}
		}
	}
}
