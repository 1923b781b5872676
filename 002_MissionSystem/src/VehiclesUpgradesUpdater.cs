/*
 * Copies each vehicle's booster upgrade settings from the VehicleUpgrades subtable of the game
 * settings sheet into PurchasesManager's vehicles. It then calls Init on every vehicle and
 * InitUnlock on every pack. Each vehicle owns a pair of columns, starting at column 1 and moving
 * two columns per vehicle: the left column holds booster names and the right one holds numbers.
 * Upgrade rows begin three rows below the subtable title. The first block of
 * NumberOfUpgradeTypesPerCar rows gives initial levels and the block directly below it gives
 * maximum levels, both clamped to 0 through 10.
 */
using UnityEngine;
using System;
using Purchases;
using GSSNiceJson;

public class VehiclesUpgradesUpdater
{

    #region Private fields

    private static readonly int maxUpgradeLevel = 10;
    private static readonly int startingColumn = 1;
    private static JsonArray rows;

    #endregion

    public static void UpdateVehiclesUpgrades()
    {
        GoogleSheet sheet = GoogleSheetGameSettings.Instance.Sheet;
        int startingRow = sheet.GetStartingRowForSubtable(GoogleSheet.SubtableId.VehicleUpgrades);
        startingRow += 3;
        rows = sheet.Rows;
        PurchasesManager pManager = PurchasesManager.Instance;
        int carIndex = 0;
        int rowNumber;
        int colNumber = startingColumn;
        string initialValueCol = (colNumber + 1).ToString();
        string boosterTypeCol = colNumber.ToString();
        while (carIndex < pManager.Vehicles.Length)
        {
            VehicleData vehicle = pManager.Vehicles[carIndex];
            for (int n = 0; n < VehicleData.NumberOfUpgradeTypesPerCar; n++)
            {
                rowNumber = startingRow + n;
                // A row with an empty booster cell is skipped and leaves its upgrade slot
                // unchanged.
                if (rows[rowNumber].ContainsKey(boosterTypeCol))
                {
                    // getInsertionIndex may choose an earlier slot whose booster is still Null
                    // instead of slot n.
                    int insertionIndex = getInsertionIndex(n, vehicle.upgrades);
                    vehicle.upgrades[insertionIndex].boosterType = Equivalences.GetBoosterTypeFromSpreadsheetString((string)rows[rowNumber][boosterTypeCol]);
                    vehicle.upgrades[insertionIndex].initialValue = Mathf.Clamp(getIntFromCell(rowNumber, initialValueCol), 0, maxUpgradeLevel);
                    // The maximum level sits NumberOfUpgradeTypesPerCar rows below the initial
                    // level, in the same column. For example, with 3 upgrade types, row r's
                    // maximum is in row r + 3.
                    vehicle.upgrades[insertionIndex].maxValue = Mathf.Clamp(getIntFromCell(rowNumber + VehicleData.NumberOfUpgradeTypesPerCar, initialValueCol), 0, maxUpgradeLevel);
                }
            }
            carIndex++;

            // Vehicle 0 uses columns 1 and 2, vehicle 1 uses columns 3 and 4, and vehicle 2 uses
            // columns 5 and 6.
            colNumber = startingColumn + 2 * carIndex;
            boosterTypeCol = colNumber.ToString();
            initialValueCol = (colNumber + 1).ToString();
        }
        // Runs only after every vehicle's upgrades are written; packs are initialized after
        // vehicles.
        for (int n = 0; n < pManager.Vehicles.Length; n++)
        {
            pManager.Vehicles[n].Init(n);
        }

        for (int n = 0; n < pManager.Packs.Length; n++)
        {
            pManager.Packs[n].InitUnlock();
        }
    }

    /// <summary>
    /// Any exception during the lookup or cast is swallowed, so a missing or non-numeric cell reads
    /// as 0, which the caller's clamp keeps at 0.
    /// </summary>
    private static int getIntFromCell(int rowNumber, string column)
    {
        try
        {
            return (int)rows[rowNumber][column];
        }
        catch (Exception)
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns the lowest index below upgradeIndex whose booster is Null, or upgradeIndex itself if
    /// there is none. For example, boosters [Shield, Null, Null] with upgradeIndex 2 give 1.
    /// </summary>
    private static int getInsertionIndex(int upgradeIndex, VehicleData.Upgrade[] upgrades)
    {
        int insertionIndex = upgradeIndex;
        while (upgradeIndex > 0)
        {
            upgradeIndex--;
            if (upgrades[upgradeIndex].boosterType == Item.TypeItem.Null)
            {
                insertionIndex = upgradeIndex;
            }
        }
        return insertionIndex;
    }

    private static void printBoosterData()
    {
        string result = "--- Booster data ---" + Environment.NewLine;
        foreach (VehicleData vData in PurchasesManager.Instance.Vehicles)
        {
            result += vData.Id + Environment.NewLine;
            foreach (VehicleData.Upgrade upgrade in vData.upgrades)
            {
                result += upgrade.boosterType + Environment.NewLine;
                result += upgrade.initialValue + Environment.NewLine;
                result += upgrade.maxValue + Environment.NewLine;
                result += Environment.NewLine;
            }
            result += Environment.NewLine;
            result += Environment.NewLine;
        }
        Debug.Log(result);
    }
}
