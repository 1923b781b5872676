/*
 * Checks how missions are built and completed: MissionBuilder missions and their completion rules,
 * the MissionSystemController start that fills each loader from the cached spreadsheets, the
 * current mission saved and restored across relaunches, and how an accumulative completion format
 * counts games. Relaunch sits between steps to show what survives a restart through PlayerPrefs
 * and saved files. StartMissionSystem is the shared way to get a started controller, and the tests
 * that read Dependencies or CurrentMission go through it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MissionSystem;
using UnityEngine;
using Xunit;

public class MissionTests : SceneTest
{
    [Fact]
    public void KeyMissionsAreBuiltByCategoryAndCompleteByTheirOwnRules()
    {
        // Progress is keyed by mission name. DISTANCE starts short of 1000, while TOTAL_DISTANCE
        // already meets 5000.
        var progress = new Dictionary<string, float> { { "DISTANCE", 900 }, { "TOTAL_DISTANCE", 5000 } };

        // An unknown key falls back to a one-race mission.
        Assert.IsType<OneRaceMission>(MissionBuilder.GetNewMission("SOMETHING_NEW", 1));
        // DISTANCE completes once progress reaches the target: 900 fails and exactly 1000 passes.
        Assert.False(MissionBuilder.GetNewMission("DISTANCE", 1000).CheckMissionCompleted(progress));
        progress["DISTANCE"] = 1000;
        Assert.True(MissionBuilder.GetNewMission("DISTANCE", 1000).CheckMissionCompleted(progress));

        // A completed TOTAL_DISTANCE mission resets its progress entry to 0. It also stores 0
        // under MultipleRacesMissionTOTAL_DISTANCE, which is still there after a relaunch.
        global::Mission total = MissionBuilder.GetNewMission("TOTAL_DISTANCE", 5000);
        Assert.IsType<MultipleRacesMission>(total);
        Assert.True(total.CheckMissionCompleted(progress));
        Assert.Equal(0, progress["TOTAL_DISTANCE"]);
        Relaunch();
        Assert.Equal(0, PlayerPrefs.GetInt("MultipleRacesMissionTOTAL_DISTANCE", -1));

        var first = new GameObject("First");
        var second = new GameObject("Second");
        ShopCharacter.Instance.players = new[] { new ShopCharacter.CharacterData { player = first }, new ShopCharacter.CharacterData { player = second } };
        // Nitro level 4 meets NITRO 4, a missing magnet level fails MAGNET 2, and multiplier level
        // 3 meets MULT_SCORE 3. USE_CAR 1 passes only after SelectedVehicle becomes 1.
        PlayerPrefs.SetInt("NitroLevel1", 4);
        PlayerPrefs.SetInt("MultScoreLevel1", 3);
        Assert.IsType<ShopMission>(MissionBuilder.GetNewMission("NITRO", 4));
        Assert.True(MissionBuilder.GetNewMission("NITRO", 4).CheckMissionCompleted(progress));
        Assert.False(MissionBuilder.GetNewMission("MAGNET", 2).CheckMissionCompleted(progress));
        Assert.True(MissionBuilder.GetNewMission("MULT_SCORE", 3).CheckMissionCompleted(progress));
        Assert.False(MissionBuilder.GetNewMission("USE_CAR", 1).CheckMissionCompleted(progress));
        PlayerPrefs.SetInt("SelectedVehicle", 1);
        Assert.True(MissionBuilder.GetNewMission("USE_CAR", 1).CheckMissionCompleted(progress));
    }

    /// <summary>
    /// Adds the controller and steps one frame, so its start has run before the caller reads it.
    /// </summary>
    private static MissionSystemController StartMissionSystem()
    {
        var start = new GameObject("Missions").AddComponent<MissionSystemController>();
        Host.Step();
        return start;
    }

    [Fact]
    public void TheStartLoadsEverySheetIntoItsLoader()
    {
        // The last online answer, as cached: the bundled sheets, with one element the game does not know.
        string cache = Path.Combine(Application.persistentDataPath, "Spreadsheets", "live");
        Directory.CreateDirectory(cache);
        foreach (string sheet in Directory.GetFiles(Path.Combine(BundledSheets, "live")))
            File.Copy(sheet, Path.Combine(cache, Path.GetFileName(sheet)));
        string elements = Path.Combine(cache, "MissionElements.json");
        // Appends a Kill element named Laser before the JSON array's closing bracket. The start
        // must report it on the error stream ("Element ID Laser not found") and still load
        // everything else.
        File.WriteAllText(elements, File.ReadAllText(elements).Replace("\n]", ",\n  {\"Mission Type\": \"Kill\", \"Category\": \"0\", \"Element\": \"Laser\", \"Difficulty\": \"5\"}\n]"));
        PlayerPrefs.SetString("SpreadsheetLastVersion", AppEventHandlerData.Instance.BundleVersion);
        var errors = new StringWriter();
        // Console.Error is redirected only around the start and restored in finally, so a throwing
        // start still leaves the console in place.
        TextWriter console = Console.Error;
        Console.SetError(errors);
        DependencyContainer loaded;
        try { loaded = StartMissionSystem().Dependencies; }
        finally { Console.SetError(console); }

        // Each following assert pins one value from a different loader in the container, showing
        // that every sheet was parsed and registered.
        var missions = loaded.GetInstance<IMissionsLoader>().Missions;
        Assert.Equal(new[] { new KeyValuePair<int, int>(1, 10), new KeyValuePair<int, int>(20, 30) }, missions["Distance"].LevelRanges);
        Assert.Equal(new[] { new KeyValuePair<int, int>(1, 1000) }, missions["Kill"].LevelRanges);
        Assert.Equal(0, missions["Coins"].Difficulty);
        Assert.Equal(typeof(MissionSystem.Mission), missions["Kill"].MissionType);
        var categories = loaded.GetInstance<IMissionCategoriesLoader>().MissionCategories;
        Assert.Equal(new[] { "WeaponSword", "WeaponBat" }, categories["Kill"][0].Select(data => data.element.ParameterisedElemendId));
        Assert.Equal(new KeyValuePair<int, int>(5, 50), categories["Kill"][1][0].LevelRanges.Single());
        Assert.Contains("Element ID Laser not found", errors.ToString());
        // Limit keys join the mission id with category index and element, as in
        // Kill_0_WeaponSword. Coins has a key of its own id alone.
        Assert.Equal(new[] { "Distance_0_Road", "Kill_0_WeaponSword_1_Zone", "Kill_0_WeaponSword", "Coins" }, loaded.GetInstance<IMissionAmountLimitsLoader>().MissionAmountLimits.Keys);
        Assert.Equal(new KeyValuePair<float, float>(3, 30), loaded.GetInstance<IMissionAmountLimitsLoader>().MissionAmountLimits["Kill_0_WeaponSword"]);
        var formats = loaded.GetInstance<ICompletionFormatsLoader>();
        Assert.IsType<AccumulativeCompletionFormat>(formats.CompletionFormats["Accumulative"]);
        Assert.Equal(2, formats.CompletionFormatDifficulties["Kill"]["Accumulative"]);
        Assert.Equal(2.5f, loaded.GetInstance<IMissionDifficultiesLoader>().DifficultiesRewardInfo[1][1].RewardAmount);
        Assert.Equal(0.8f, loaded.GetInstance<IDifficultyBalanceDataLoader>().DifficultyBalanceData[3]);
        Assert.Equal(2, loaded.GetInstance<IMissionAmountMultipliersLoader>().MissionAmountMultipliers["Distance"].Count);
        Assert.Equal(50f, loaded.GetInstance<IRewardTypeConversionFactorLoader>().ConversionFactors[1]);
        Assert.Equal(2.5f, loaded.GetInstance<ISkippedMissionsPenaltyLoader>().SkippedMissionsPenalties[100].Quantity);
        Assert.Equal(new KeyValuePair<int, int>(40, 5), loaded.GetInstance<IMissionRewardsLoader>().MissionRewardsInfo[10][1]);
    }

    [Fact]
    public void TheCurrentMissionIsSavedWithItsCategoriesFormatAndTriesAndRestoredOnANewStart()
    {
        MissionSystemController start = StartMissionSystem();
        // A fresh start has no current mission.
        Assert.Null(start.CurrentMission);
        DependencyContainer loaded = start.Dependencies;
        MissionSystem.Mission kill = loaded.GetInstance<MissionsDictionary>()["Kill"];
        // Kill gets target 20 at difficulty 2 and progress 5. Its categories are WeaponBat (the
        // second element of category 0) and a zone element whose data is set to Harbor, and it
        // uses the Accumulative format with two tries. All of this must come back after Relaunch,
        // the zone as ZoneHarbor.
        kill.SetTargetAmount(20, 2);
        kill.CurrentAmount = 5;
        var categories = loaded.GetInstance<IMissionCategoriesLoader>().MissionCategories["Kill"];
        kill.AddCategory(categories[0][1].element);
        categories[1][0].element.ElementData = "Harbor";
        kill.AddCategory(categories[1][0].element);
        loaded.GetInstance<MissionCompletionFormatSelector>().SetCompletionFormatFor(kill, "Accumulative");
        kill.CompletionFormat.AttempCount = 2;
        loaded.GetInstance<ICurrentMissionStorage>().Save(kill);

        Relaunch();
        MissionSystem.Mission restored = StartMissionSystem().CurrentMission;

        Assert.Equal(new object[] { "Kill", 20, 2, 5 }, new object[] { restored.Id, restored.TargetAmount, restored.TargetAmountDifficulty, restored.CurrentAmount });
        Assert.Equal(new[] { "WeaponBat", "ZoneHarbor" }, restored.Categories.Select(category => category.ParameterisedElemendId));
        Assert.Equal(new object[] { "Accumulative", 2 }, new object[] { restored.CompletionFormat.Id, restored.CompletionFormat.AttempCount });
        // Ending a game adds a third try, and losing focus before the relaunch keeps it, so the
        // next start restores a count of 3.
        GameController.Instance.EndPlaying();
        Host.SetFocus(false);
        Relaunch();
        loaded = StartMissionSystem().Dependencies;
        Assert.Equal(3, loaded.GetInstance<MissionsDictionary>()["Kill"].CompletionFormat.AttempCount);

        // The saved file is XML. Two damaged copies, one with an unknown category name and one
        // with an unknown mission id, must each make Load report null instead of a mission.
        string file = Path.Combine(Application.persistentDataPath, "CurrentMission.data"), xml = File.ReadAllText(file);
        foreach (string stale in new[] { xml.Replace(">Zone<", ">Gone<"), xml.Replace("<Id>Kill</Id>", "<Id>Gone</Id>") })
        {
            File.WriteAllText(file, stale);
            bool reportedNone = false;
            loaded.GetInstance<ICurrentMissionStorage>().Load(loaded, mission => reportedNone = mission == null);
            Assert.True(reportedNone);
        }
    }

    [Fact]
    public void AnAccumulativeFormatCountsFinishedGamesUntilItsMissionCompletesOrIsSkipped()
    {
        // An empty container is enough for the format on its own.
        var format = new AccumulativeCompletionFormat("Accumulative", new DependencyContainer());
        var mission = new MissionSystem.Mission("Distance");
        mission.SetTargetAmount(10, 1);
        format.AssignMission(mission);

        // Two games end short of the target of 10 and count as tries. The third ends at 10,
        // completing the mission, and leaves the count at 2.
        GameController.Instance.EndPlaying();
        GameController.Instance.EndPlaying();
        mission.CurrentAmount = 10;
        GameController.Instance.EndPlaying();
        Assert.Equal(2, format.AttempCount);

        // After a new mission is assigned, one game ends, the mission is skipped, and another game
        // ends; the count is 1. The skipped mission still points at this format.
        var skipped = new MissionSystem.Mission("Kill");
        skipped.SetTargetAmount(5, 1);
        format.AssignMission(skipped);
        GameController.Instance.EndPlaying();
        format.OnMissionSkipped();
        GameController.Instance.EndPlaying();
        Assert.Equal(1, format.AttempCount);
        Assert.Same(format, skipped.CompletionFormat);
    }
}
