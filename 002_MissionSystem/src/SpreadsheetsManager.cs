/*
 * Singleton that loads every GoogleSpreadsheet component on its GameObject and serves their sheets
 * by name. onAwake counts the components, and Start asks each one for data. Each reply adds its
 * sheets, decrements the count and keeps the version string that sorts last. GetSheet appends
 * "_LIVE" to the requested name and answers at once when every spreadsheet has reported. Before
 * that it queues the callback, and the reply that brings the count to zero runs all queued
 * callbacks and clears the queue.
 */
using GSSNiceJson;
using AlleTro;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SpreadsheetsManager : Singleton<SpreadsheetsManager>
{
    #region Private fields

    private GoogleSpreadsheet[] spreadsheetComponents;
    private string dataVersion;
    private int spreadsheetsNotInitializedCount;
    private Dictionary<string, GoogleSheet> sheetsDictionary;
    private StringBuilder stringBuilder;
    private Dictionary<string, List<Action<GoogleSheet>>> pendingSheetRequests;
    private const string SheetNameSuffix = "_LIVE";

    #endregion

    #region Public API

    public bool IsSystemInitialized
    {
        get
        {
            return spreadsheetsNotInitializedCount == 0;
        }
    }

    public void GetSheet(string sheetName, Action<GoogleSheet> onSheetLoaded)
    {
        // One builder is reused for every request. The name is turned into a string before it is
        // stored, so later reuse does not change queued keys.
        stringBuilder.Length = 0;
        stringBuilder.Append(sheetName);
        stringBuilder.Append(SheetNameSuffix);
        if (IsSystemInitialized)
        {
            // Throws KeyNotFoundException if no loaded spreadsheet has the suffixed name.
            onSheetLoaded(sheetsDictionary[stringBuilder.ToString()]);
        }
        else
        {
            string sheetFullName = stringBuilder.ToString();
            if(pendingSheetRequests.ContainsKey(sheetFullName))
            {
                pendingSheetRequests[sheetFullName].Add(onSheetLoaded);
            }
            else
            {
                pendingSheetRequests.Add(sheetFullName, new List<Action<GoogleSheet>>() { onSheetLoaded });
            }
        }
    }

    public string DataVersion
    {
        get { return dataVersion; }
    }

    #endregion

    #region Singleton implementation

    protected override void onAwake()
    {
        spreadsheetComponents = GetComponents<GoogleSpreadsheet>();
        spreadsheetsNotInitializedCount = spreadsheetComponents.Length;
        pendingSheetRequests = new Dictionary<string, List<Action<GoogleSheet>>>();
        sheetsDictionary = new Dictionary<string, GoogleSheet>();
        stringBuilder = new StringBuilder(2);
        dataVersion = string.Empty;
    }

    #endregion

    // MonoBehaviour API

    private void Start()
    {
        foreach(GoogleSpreadsheet googleSpreadsheet in spreadsheetComponents)
        {
            googleSpreadsheet.GetData(onDataReceived, null);
        }
    }

    private void onDataReceived(GoogleSpreadsheet.Data data)
    {
        foreach(string sheetName in data.sheets.Keys)
        {
            // Sheets whose name contains "data" in any letter case get their subtables indexed;
            // Data_LIVE, for example, does.
            bool containsSubtables = sheetName.ToLower().Contains("data");
            // Dictionary.Add throws if two spreadsheets provide a sheet with the same name.
            sheetsDictionary.Add(sheetName, new GoogleSheet(data.sheets[sheetName] as JsonArray, containsSubtables));
        }
        spreadsheetsNotInitializedCount--;

        // Keeps whichever version string sorts later, starting from an empty string.
        if (dataVersion.CompareTo(data.version) == -1)
        {
            dataVersion = data.version;
        }

        if (IsSystemInitialized)
        {
            foreach (var requestInfo in pendingSheetRequests)
            {
                // A queued request for a sheet that no spreadsheet provided throws here.
                GoogleSheet sheet = sheetsDictionary[requestInfo.Key];
                foreach (Action<GoogleSheet> onCompleted in requestInfo.Value)
                {
                    onCompleted(sheet);
                }
            }
            pendingSheetRequests.Clear();
        }
    }
}
