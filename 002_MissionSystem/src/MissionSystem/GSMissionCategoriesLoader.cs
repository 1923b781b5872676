/*
 * Builds, from the MissionElements worksheet, a map from mission type to category number to the
 * validators allowed there, each with the player level ranges where it applies. Validator types
 * are resolved by element ID through the ID type dictionary and then constructed by reflection.
 * Rows whose element has no type are logged and skipped.
 */
using System;
using System.Collections.Generic;
using NiceJson;
using UnityEngine;

namespace MissionSystem
{
	public class GSMissionCategoriesLoader : IMissionCategoriesLoader
	{
		private const string WorksheetName = "MissionElements";
		private const string SpreadsheetInstanceName = "MissionCategoriesSpreadsheet";
		private const string SpreadsheetInfoPath = "Google Spread Sheets Info Live";

		private Dictionary<string, Dictionary<int, List<MissionCategoryValidatorData>>> missionCategories;
		private MissionCategoriesLoededCallback dataLoadedCallback;
		private GSIdTypeDictionary idTypeDictionary;

		public GSMissionCategoriesLoader()
		{
			missionCategories = new Dictionary<string, Dictionary<int, List<MissionCategoryValidatorData>>>();
			idTypeDictionary = Resources.Load<GSIdTypeDictionary>("GS Id Type Dictionary");
		}

		public Dictionary<string, Dictionary<int, List<MissionCategoryValidatorData>>> MissionCategories
		{
			get { return missionCategories; }
		}

		public void Load(MissionCategoriesLoededCallback dataLoadedCallback)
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
				var categoryId = (int) rows[i]["Category"];
				var elementId = (string) rows[i]["Element"];
				var difficulty = (int) rows[i]["Difficulty"];

				// A missing Level Range column means 1-1000. The text holds ';'-separated
				// 'min-max' pairs, so '1-10;20-30' gives (1,10) and (20,30). A part without '-' or
				// with non-numeric bounds throws from the indexing or from int.Parse.
				var levelRange = rows[i].ContainsKey("Level Range") ? (string) rows[i]["Level Range"] : "1-1000";
				List<KeyValuePair<int, int>> levelRanges = new List<KeyValuePair<int, int>>();
				string[] ranges = levelRange.Split(new char[] {';'});
				for (int elem = 0; elem < ranges.Length; elem++)
				{
					string[] rang = ranges[elem].Split(new char[] {'-'});
					levelRanges.Add(new KeyValuePair<int, int>(int.Parse(rang[0]), int.Parse(rang[1])));
				}

				var parameter = string.Empty;
				if (rows[i].ContainsKey("Parameter"))
				{
					parameter = (string)rows[i]["Parameter"];
				}

				var validatorType = idTypeDictionary.GetCategoryTypeById(elementId);
				if (validatorType != null)
				{
					// Constructor arguments are (difficulty, categoryId, elementId, parameter), in
					// that order. The as cast yields null for a type that is not a
					// MissionCategoryValidator.
					var validator = System.Activator.CreateInstance(validatorType, new object[]
						{difficulty, categoryId, elementId, parameter}) as MissionCategoryValidator;

					// Nested containers are made only once a validator exists. A mission type
					// whose rows all name unknown elements therefore gets no entry at all.
					if (!missionCategories.ContainsKey(missionTypeId))
					{
						missionCategories[missionTypeId] = new Dictionary<int, List<MissionCategoryValidatorData>>();
					}
					if (!missionCategories[missionTypeId].ContainsKey(categoryId))
					{
						missionCategories[missionTypeId][categoryId] = new List<MissionCategoryValidatorData>();
					}

					missionCategories[missionTypeId][categoryId].Add(new MissionCategoryValidatorData(validator, levelRanges));
				}
				else
				{
					Debug.LogError("Element ID " + elementId + " not found");
				}
			}

			if (dataLoadedCallback != null)
			{
				dataLoadedCallback(missionCategories);
			}
		}
	}
}
