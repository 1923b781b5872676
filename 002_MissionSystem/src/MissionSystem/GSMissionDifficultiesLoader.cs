/*
 * Reads the Difficulty worksheet into two dictionaries keyed by Player Level: one of difficulty
 * ranges, one of reward and skip cost data. Both lists grow together row by row, so index k in
 * each list comes from the same row. Repeated loads append to the same lists.
 */
using System.Collections.Generic;
using NiceJson;
using UnityEngine;

namespace MissionSystem
{
	public class GSMissionDifficultiesLoader : IMissionDifficultiesLoader
	{
		private const string WorksheetName = "Difficulty";
		private const string SpreadsheetInstanceName = "MissionDifficultiesSpreadsheet";
		private const string SpreadsheetInfoPath = "Google Spread Sheets Info Live";

		private Dictionary<int, List<MissionDifficulty>> difficulties;
		private Dictionary<int, List<MissionEconomyInfo>> difficultiesRewardInfo;
		private MissionDifficultiesInfoLoadedCallback dataLoadedCallback;

		public GSMissionDifficultiesLoader()
		{
			difficulties = new Dictionary<int, List<MissionDifficulty>>();
			difficultiesRewardInfo = new Dictionary<int, List<MissionEconomyInfo>>();
		}

		public Dictionary<int, List<MissionDifficulty>> Difficulties
		{
			get { return difficulties; }
		}

		public Dictionary<int, List<MissionEconomyInfo>> DifficultiesRewardInfo
		{
			get { return difficultiesRewardInfo; }
		}

		public void Load(MissionDifficultiesInfoLoadedCallback dataLoadedCallback)
		{
			this.dataLoadedCallback = dataLoadedCallback;
			GSLoader.LoadSpreadsheet(Resources.Load<GoogleSpreadSheetsInfo>(SpreadsheetInfoPath),
				SpreadsheetInstanceName, WorksheetName, onDataReceived);
		}

		private void onDataReceived(JsonArray rows)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				// Both lists are created together on a level's first row, which keeps the keys of
				// the two dictionaries identical.
				if (!difficulties.ContainsKey((int) rows[i]["Player Level"]))
				{
					difficulties[(int) rows[i]["Player Level"]] = new List<MissionDifficulty>();
					difficultiesRewardInfo[(int) rows[i]["Player Level"]] = new List<MissionEconomyInfo>();
				}

				var minDifficulty = (int) rows[i]["Min Difficulty"];
				var maxDifficulty = (int) rows[i]["Max Difficulty"];
				var newDifficulty = new MissionDifficulty(minDifficulty, maxDifficulty);
				difficulties[(int) rows[i]["Player Level"]].Add(newDifficulty);

				var rewardType = (int) rows[i]["Reward Type"];
				var rewardAmount = (float) rows[i]["Reward Amount"];
				var skipCost = (int) rows[i]["Skip Cost Percentage"];
				// Pairs the row's difficulty with its reward type, reward amount and Skip Cost
				// Percentage, which is read as an int.
				var newReward = new MissionEconomyInfo(newDifficulty, rewardType, rewardAmount, skipCost);
				difficultiesRewardInfo[(int) rows[i]["Player Level"]].Add(newReward);
			}

			if (dataLoadedCallback != null)
			{
				dataLoadedCallback(difficulties, difficultiesRewardInfo);
			}
		}
	}
}
