/*
 * Holds the string keys that name each mission and sorts them into three categories: one race,
 * several races and shop. CategoryOf resolves a key to its category by searching these lists.
 * MissionBuilder uses that result to choose which Mission subclass to create.
 */
using System.Collections.Generic;

public class MissionsType
{
    public enum Category
    {
        OneRace,
        MultipleRaces,
        Shop
    }
    public static readonly string DistanceKey = "DISTANCE";
    public static readonly string CoinsKey = "COIN";
    public static readonly string BillsKey = "BILL";
    public static readonly string PoliceHitsKey = "POLICE_HIT";
    public static readonly string SaveMeKey = "SAVE_ME";
    public static readonly string RampKey = "RAMP";
    public static readonly string NitroLevelKey = "NITRO";
    public static readonly string MagnetLevelKey = "MAGNET";
    public static readonly string ScoreMultiplierLevelKey = "MULT_SCORE";
    public static readonly string UseCarKey = "USE_CAR";
    public static readonly string TotalDistanceKey = "TOTAL_DISTANCE";
    public static readonly string TotalPoliceHitsKey = "TOTAL_POLICE_HIT";
    public static readonly string TotalFullMultipliesKey = "USE_FULLMULTIPLY";
    public static readonly string TotalMagicBoxesKey = "USE_MAGIC_BOX";
    public static readonly string TotalImpulsesKey = "USE_IMPULSE";
    public static readonly string TotalShieldsKey = "USE_SHIELD";

    /// <summary>
    /// No key appears in more than one list, so at most one list can match. The order in which the
    /// dictionary yields its keys does not change what CategoryOf returns.
    /// </summary>
    private static Dictionary<Category, List<string>> missionsCategory = new Dictionary<Category, List<string>>
    {
        { Category.OneRace, new List<string>{DistanceKey, CoinsKey, BillsKey, PoliceHitsKey, SaveMeKey, RampKey} },
        { Category.MultipleRaces, new List<string>{TotalDistanceKey, TotalPoliceHitsKey, TotalFullMultipliesKey, TotalMagicBoxesKey, TotalImpulsesKey, TotalShieldsKey} },
        { Category.Shop, new List<string>{NitroLevelKey, MagnetLevelKey , ScoreMultiplierLevelKey, UseCarKey } },
    };

    public static Category CategoryOf(Mission mission)
    {
        return CategoryOf(mission.Key);
    }

    public static Category CategoryOf(string missionKey)
    {
        foreach (Category key in missionsCategory.Keys)
        {
            if (missionsCategory[key].Contains(missionKey))
            {
                return key;
            }
        }
        // A key found in no list, such as an empty or misspelled one, falls back to OneRace
        // instead of raising an error. For example "USE_CAR" returns Shop, but "FOO" returns
        // OneRace.
        return Category.OneRace;
    }
}
