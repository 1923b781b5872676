/*
 * Checks GSLoader and SpreadsheetsManager against an HTTP server that each test starts on a free
 * loopback port. The server serves worksheets from a temp folder laid out as
 * spreadsheetId/worksheet.json, with an optional version.txt. The tests combine these online
 * answers with the bundled sheets and with the cache in the persistent data folder. They then
 * check which copy reaches the callback and when it arrives. Dispose stops the server before the
 * base teardown resets the host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AlleTro;
using NiceJson;
using UnityEngine;
using Xunit;

/// <summary>Sheet loading against the sheet web service stand-in, served on loopback from a folder of its own.</summary>
public class SheetLoadingTests : SceneTest
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    private readonly string url;
    private readonly SheetServer server;

    public SheetLoadingTests()
    {
        url = Serve(folder, out server);
    }

    /// <summary>
    /// version.txt is written only when a version is given, so tests that pass none serve a
    /// spreadsheet without one.
    /// </summary>
    private void Serve(string spreadsheetId, string worksheet, string rows, string version = null)
    {
        Directory.CreateDirectory(Path.Combine(folder, spreadsheetId));
        File.WriteAllText(Path.Combine(folder, spreadsheetId, worksheet + ".json"), rows);
        if (version != null) File.WriteAllText(Path.Combine(folder, spreadsheetId, "version.txt"), version);
    }

    /// <summary>
    /// Points the info at this test's server and at spreadsheet id "live", the folder that
    /// Serve("live", ...) fills.
    /// </summary>
    private GoogleSpreadSheetsInfo Info()
    {
        var info = ScriptableObject.CreateInstance<GoogleSpreadSheetsInfo>();
        info.WebServiceUrl = url;
        info.SpreadsheetId = "live";
        return info;
    }

    [Fact]
    public void FirstRunServesTheBundledSheetThenALaterRunServesTheCachedAnswer()
    {
        // The online copy says level 7, while the bundled copy's first row says 1.
        Serve("live", "MissionRewards", @"[{""Player Level"": ""7""}]");
        var received = new List<JsonArray>();

        GSLoader.LoadSpreadsheet(Info(), "MissionRewards", "MissionRewards", rows => received.Add(rows));

        // The first load answers at once with the bundled copy. The online answer then arrives in
        // the background and only updates the cache and SpreadsheetLastVersion, with no second
        // callback. The next load returns the cached level 7.
        Assert.Single(received);
        Assert.Equal(1, (int)received[0][0]["Player Level"]);
        StepUntil(() => PlayerPrefs.GetString("SpreadsheetLastVersion", "") == "1.0");
        Assert.Single(received);

        GSLoader.LoadSpreadsheet(Info(), "MissionRewards", "MissionRewards", rows => received.Add(rows));

        Assert.Equal(2, received.Count);
        Assert.Equal(7, (int)received[1][0]["Player Level"]);
    }

    [Fact]
    public void ASheetWithNoBundledOrCachedCopyReachesTheCallbackWithTheOnlineAnswer()
    {
        // This worksheet is not bundled or cached, so the callback is not called during
        // LoadSpreadsheet. It fires only after the online answer arrives.
        Serve("live", "OnlineOnly", @"[{""A"": ""1""}, {""A"": ""2""}]");
        JsonArray received = null;

        GSLoader.LoadSpreadsheet(Info(), "OnlineOnly", "OnlineOnly", rows => received = rows);
        GSLoader.LoadSpreadsheet(Info(), "MissionRewards", "MissionRewards", rows => { });

        Assert.Null(received);
        StepUntil(() => received != null);
        Assert.Equal(2, received.Count);
        Assert.Equal("1.0", PlayerPrefs.GetString("SpreadsheetLastVersion", ""));
    }

    [Fact]
    public void SpreadsheetsManagerAnswersQueuedRequestsOnceEverySpreadsheetHasReported()
    {
        // Data's "Table:Garage" row at index 1 is expected to start the Garage subtable. Banners'
        // "Prices:Shop" row is expected to give -1 for Shop.
        Serve("first", "Data_LIVE", @"[{""0"": ""Prices:Shop""}, {""0"": ""Table:Garage""}]", "3");
        Serve("second", "Banners_LIVE", @"[{""0"": ""Prices:Shop""}]", "5");
        var holder = new GameObject("Spreadsheets");
        foreach (string id in new[] { "first", "second" })
        {
            var spreadsheet = holder.AddComponent<GoogleSpreadsheet>();
            spreadsheet.webServiceUrl = url;
            spreadsheet.spreadsheetId = id;
        }
        var manager = holder.AddComponent<SpreadsheetsManager>();
        var sheets = new Dictionary<string, GoogleSheet>();

        // Both requests are queued before any spreadsheet has reported. Their callbacks come only
        // once IsSystemInitialized is true.
        manager.GetSheet("Data", sheet => sheets["Data"] = sheet);
        manager.GetSheet("Banners", sheet => sheets["Banners"] = sheet);

        Assert.False(manager.IsSystemInitialized);
        StepUntil(() => manager.IsSystemInitialized);
        Assert.Equal(1, sheets["Data"].GetStartingRowForSubtable(GoogleSheet.SubtableId.Garage));
        Assert.Equal(-1, sheets["Banners"].GetStartingRowForSubtable(GoogleSheet.SubtableId.Shop));
        // DataVersion matches the second spreadsheet's version, 5, and the manager also registers
        // itself as the Singleton instance.
        Assert.Equal("5", manager.DataVersion);
        Assert.Same(Singleton<SpreadsheetsManager>.Instance, manager);
    }

    public override void Dispose()
    {
        // The server is disposed before the base teardown, so its listener stops before the host
        // is reset.
        server.Dispose();
        base.Dispose();
    }
}
