/*
 * Reads the Missions worksheet into a map from mission type ID to MissionData. Each entry holds
 * the resolved runtime type, a difficulty and level ranges. Rows whose ID has no type in the ID
 * type dictionary are logged and dropped.
 */
using System.Collections.Generic;
using NiceJson;
using UnityEngine;

namespace MissionSystem
{
	public class GSMissionsLoader : IMissionsLoader
	{
		private const string WorksheetName = "Missions";
		private const string SpreadsheetInstanceName = "MissionsSpreadsheet";
		private const string SpreadsheetInfoPath = "Google Spread Sheets Info Live";

		private Dictionary<string, MissionData> missions;
		private MissionsLoadedCallback dataLoadedCallback;
		private GSIdTypeDictionary idTypeDictionary;

		public GSMissionsLoader()
		{
			missions = new Dictionary<string, MissionData>();
			idTypeDictionary = Resources.Load<GSIdTypeDictionary>("GS Id Type Dictionary");
		}

		public Dictionary<string, MissionData> Missions
		{
			get { return missions; }
		}

		public void Load(MissionsLoadedCallback dataLoadedCallback)
		{
			this.dataLoadedCallback = dataLoadedCallback;
			GSLoader.LoadSpreadsheet(Resources.Load<GoogleSpreadSheetsInfo>(SpreadsheetInfoPath),
				SpreadsheetInstanceName, WorksheetName, onDataReceived);
		}

		private void onDataReceived(JsonArray rows)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				var missionTypeId = (string) rows[i]["Mission Type"];
				var difficulty = 0;
				// Any exception while reading Difficulty is swallowed and leaves 0, so one bad
				// cell does not stop the remaining rows.
				try
				{
					difficulty = (int) rows[i]["Difficulty"];
				}
				catch (System.Exception) { }
				// Same format as the categories loader: a default of 1-1000 and ';'-separated
				// 'min-max' pairs, so '5-9' gives (5,9).
				var levelRange = rows[i].ContainsKey("Level Range") ? (string) rows[i]["Level Range"] : "1-1000";
				List<KeyValuePair<int, int>> levelRanges = new List<KeyValuePair<int, int>>();
				string[] ranges = levelRange.Split(new char[] {';'});
				for (int elem = 0; elem < ranges.Length; elem++)
				{
					string[] rang = ranges[elem].Split(new char[] {'-'});
					levelRanges.Add(new KeyValuePair<int, int>(int.Parse(rang[0]), int.Parse(rang[1])));
				}

				var missionType = idTypeDictionary.GetMissionTypeById(missionTypeId);
				if (missionType != null)
					missions[missionTypeId] = new MissionData(missionType, difficulty, levelRanges);
				else
					Debug.LogError("Mission type with ID " + missionTypeId + " not found");
			}

			if (dataLoadedCallback != null)
			{
				dataLoadedCallback(missions);
			}
		}
	}
}
