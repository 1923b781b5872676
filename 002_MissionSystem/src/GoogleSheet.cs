/*
 * Wraps one sheet's JSON rows and can index its subtables. When indexing is requested, any row
 * whose column "0" holds text with a colon followed by more text is recorded under the text after
 * the first colon. A SubtableId's name then finds its title row.
 */
using GSSNiceJson;
using System.Collections.Generic;

public class GoogleSheet
{
    #region Public types

    public enum SubtableId
    {
        Shop,
        Garage,
        Vehicles,
        VehicleUpgrades,
        UpgradesPrices,
        UpgradeDurations,
        Gameplay,
        Ads,
        Rating,
        SaveMe,
        OffersFlow
    }

    #endregion

    #region Private fields

    private Dictionary<string, int> subtableStartingRows;
    private JsonArray rows;

    #endregion

    #region Public accesors

    public JsonArray Rows { get { return rows; } }

    #endregion

    #region Public API

    public GoogleSheet(JsonArray rows, bool shouldConfigureSubtables)
    {
        this.rows = rows;
        if(shouldConfigureSubtables)
        {
            configureSubtables();
        }
    }

    private void configureSubtables()
    {
        subtableStartingRows = new Dictionary<string, int>();
        int rowsCount = rows.Count;
        for (int n = 0; n < rowsCount; n++)
        {
            JsonNode row = rows[n];
            if (row.ContainsKey("0"))
            {
                string title = (string)row["0"];
                // For example, "Table:OffersFlow" gives index 6 and the name OffersFlow. A title
                // with no colon, or ending in one, is skipped. A later row with the same name
                // overwrites the earlier one.
                int sepparationIndex = title.IndexOf(':') + 1;
                if (sepparationIndex > 0 && sepparationIndex < title.Length)
                {
                    string subTableName = title.Substring(sepparationIndex);
                    subtableStartingRows[subTableName] = n;
                }
            }
        }
    }

    public int GetStartingRowForSubtable(SubtableId subtableId)
    {
        // Returns -1 when subtables were never indexed. A name that was not found returns 0,
        // because TryGetValue leaves the default value.
        if (subtableStartingRows == null) return -1;
        int startingRow;
        subtableStartingRows.TryGetValue(subtableId.ToString(), out startingRow);
        return startingRow;
    }

    #endregion
}
