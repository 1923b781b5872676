/*
 * Reads conversion factors from the Equivalences worksheet into a map from currency index to
 * factor. It hands that map to the callback stored by Load.
 */
using System.Collections.Generic;
using NiceJson;
using UnityEngine;

namespace MissionSystem
{
	public class GSRewardTypeConversionFactorLoader : IRewardTypeConversionFactorLoader
	{
		private const string WorksheetName = "Equivalences";
		private const string SpreadsheetInstanceName = "RewardTypeConversionFactors";
		private const string SpreadsheetInfoPath = "Google Spread Sheets Info Live";

		private Dictionary<int, float> conversionFactors;
		private RewardTypeConversionFactorLoadedCallback dataLoadedCallback;

		public GSRewardTypeConversionFactorLoader()
		{
			conversionFactors = new Dictionary<int, float>();
		}

		public Dictionary<int, float> ConversionFactors
		{
			get { return conversionFactors; }
		}

		public void Load(RewardTypeConversionFactorLoadedCallback dataLoadedCallback)
		{
			this.dataLoadedCallback = dataLoadedCallback;
			GSLoader.LoadSpreadsheet(Resources.Load<GoogleSpreadSheetsInfo>(SpreadsheetInfoPath),
				SpreadsheetInstanceName, WorksheetName, onDataReceived);
		}

		private void onDataReceived(JsonArray rows)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				// Reads Currency 0, 1, 2 and on until the first missing column, using the index as
				// the key. Later rows therefore overwrite earlier ones: rows {0:1, 1:0.5} then
				// {0:2} leave {0:2, 1:0.5}.
				for (int factor = 0; rows[i].ContainsKey("Currency " + factor); factor++)
				{
					conversionFactors[factor] = (float) rows[i]["Currency " + factor];
				}
			}

			if (dataLoadedCallback != null)
			{
				dataLoadedCallback(conversionFactors);
			}
		}
	}
}
