/*
 * Turns VictoryCondition rows into two maps: each mission type's difficulty per completion format,
 * and one completion format object per format ID. Load stores the callback and starts GSLoader.
 * onDataReceived fills both maps and passes the same dictionaries the properties expose. The maps
 * are never cleared, so repeated loads add to them.
 */
using System.Collections.Generic;
using NiceJson;
using UnityEngine;

namespace MissionSystem
{
	public class GSCompletionFormatsLoader : ICompletionFormatsLoader
	{
		private const string WorksheetName = "VictoryCondition";
		private const string SpreadsheetInstanceName = "CompletionFormatsSpreadsheet";
		private const string SpreadsheetInfoPath = "Google Spread Sheets Info Live";

		private Dictionary<string, Dictionary<string, int>> completionFormatDifficulties;
		private Dictionary<string, MissionCompletionFormat> completionFormats;
		private CompletionFormatsLoadedCallback dataLoadedCallback;
		private GSIdTypeDictionary idTypeDictionary;
		private DependencyContainer dependencyContainer;

		public GSCompletionFormatsLoader(DependencyContainer dependencyContainer)
		{
			completionFormatDifficulties = new Dictionary<string, Dictionary<string, int>>();
			completionFormats = new Dictionary<string, MissionCompletionFormat>();
			this.dependencyContainer = dependencyContainer;
			idTypeDictionary = Resources.Load<GSIdTypeDictionary>("GS Id Type Dictionary");
		}

		public Dictionary<string, Dictionary<string, int>> CompletionFormatDifficulties
		{
			get { return completionFormatDifficulties; }
		}

		public Dictionary<string, MissionCompletionFormat> CompletionFormats
		{
			get { return completionFormats; }
		}

		public void Load(CompletionFormatsLoadedCallback dataLoadedCallback)
		{
			this.dataLoadedCallback = dataLoadedCallback;
			GSLoader.LoadSpreadsheet(Resources.Load<GoogleSpreadSheetsInfo>(SpreadsheetInfoPath),
				SpreadsheetInstanceName, WorksheetName, onDataReceived);
		}

		private void onDataReceived(JsonArray rows)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				if (!completionFormatDifficulties.ContainsKey((string) rows[i]["MISSION TYPE"]))
				{
					completionFormatDifficulties[(string) rows[i]["MISSION TYPE"]] = new Dictionary<string, int>();
				}

				var completionTypeId = (string) rows[i]["CONDITION TYPE"];
				var difficulty = (int) rows[i]["DIFFICULTY"];

				// A repeated mission type and condition pair overwrites the earlier difficulty.
				// For example, rows (A, X, 2) then (A, X, 5) leave 5.
				completionFormatDifficulties[(string) rows[i]["MISSION TYPE"]][completionTypeId] = difficulty;

				// Each format ID gets a single instance, shared by every mission type that lists
				// it. Later rows with that ID reuse it.
				if (!completionFormats.ContainsKey(completionTypeId))
				{
					var completionFormatType = idTypeDictionary.GetCompletionFormatTypeById(completionTypeId);
					// Built by reflection through a (string id, DependencyContainer) constructor.
					// The as cast stores null when the created type is not a
					// MissionCompletionFormat.
					completionFormats[completionTypeId] = System.Activator.CreateInstance(completionFormatType,
						new object[]
						{
							completionTypeId,
							dependencyContainer
						}) as MissionCompletionFormat;
				}
			}

			if (dataLoadedCallback != null)
			{
				dataLoadedCallback(completionFormatDifficulties, completionFormats);
			}
		}
	}
}
