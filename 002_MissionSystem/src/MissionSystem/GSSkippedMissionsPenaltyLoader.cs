/*
 * Reads the SkipMissions worksheet into a map from Max Percentage to a penalty made of a currency
 * type and a quantity. It then hands the map to the callback stored by Load.
 */
using System.Collections.Generic;
using NiceJson;
using UnityEngine;

namespace MissionSystem
{
	public class GSSkippedMissionsPenaltyLoader : ISkippedMissionsPenaltyLoader
	{
		private const string WorksheetName = "SkipMissions";
		private const string SpreadsheetInstanceName = "SkippedMissionsPenaltySpreadsheet";
		private const string SpreadsheetInfoPath = "Google Spread Sheets Info Live";

		private SkippedMissionsPenaltiesLoededCallback dataLoadedCallback;
		private Dictionary<int, SkippedMissionsPenalty> skippedMissionsPenalties;

		public GSSkippedMissionsPenaltyLoader()
		{
			skippedMissionsPenalties = new Dictionary<int, SkippedMissionsPenalty>();
		}

		public Dictionary<int, SkippedMissionsPenalty> SkippedMissionsPenalties
		{
			get { return skippedMissionsPenalties; }
		}

		public void Load(SkippedMissionsPenaltiesLoededCallback dataLoadedCallback)
		{
			this.dataLoadedCallback = dataLoadedCallback;
			GSLoader.LoadSpreadsheet(Resources.Load<GoogleSpreadSheetsInfo>(SpreadsheetInfoPath),
				SpreadsheetInstanceName, WorksheetName, onDataReceived);
		}

		private void onDataReceived(JsonArray rows)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				var maxPercentage = (int)rows[i]["Max Percentage"];
				// Keyed by the percentage, so two rows with the same Max Percentage keep only the
				// later one. Entries from earlier loads stay in the map.
				skippedMissionsPenalties[maxPercentage] = new SkippedMissionsPenalty((int) rows[i]["Currency Type"],
					(float) rows[i]["Quantity"]);
			}

			if (dataLoadedCallback != null)
			{
				dataLoadedCallback(skippedMissionsPenalties);
			}
		}
	}
}
