using System;
using UnityEngine;

/// <summary>
/// The saved game, kept in PlayerPrefs; SaveToDisk writes it out.
/// </summary>
public static class GameData
{
    public static int LoadCoinsAmount()
    {
        return PlayerPrefs.GetInt("Coins", 0);
    }

    public static void SaveCoinsAmount(int amount)
    {
        PlayerPrefs.SetInt("Coins", amount);
    }

    public static int LoadBucksAmount()
    {
        return PlayerPrefs.GetInt("Bucks", 0);
    }

    public static void SaveBucksAmount(int amount)
    {
        PlayerPrefs.SetInt("Bucks", amount);
    }

    public static int LoadTokens()
    {
        return PlayerPrefs.GetInt("Tokens", 0);
    }

    public static void SaveTokens(int amount)
    {
        PlayerPrefs.SetInt("Tokens", amount);
    }

    /// <summary>
    /// How many races the player has run.
    /// </summary>
    public static int RacesCount
    {
        get { return PlayerPrefs.GetInt("RacesCount", 0); }
    }

    /// <summary>
    /// The bought options and settings: double coins, no ads, multiplayer, sound.
    /// </summary>
    public static bool LoadCoinsx2()
    {
        return PlayerPrefs.GetInt("Coinsx2", 0) == 1;
    }

    public static bool LoadNoAds()
    {
        return PlayerPrefs.GetInt("NoAds", 0) == 1;
    }

    public static bool LoadMultiplayerMode()
    {
        return PlayerPrefs.GetInt("MultiplayerMode", 0) == 1;
    }

    public static bool LoadSound()
    {
        return PlayerPrefs.GetInt("Sound", 1) == 1;
    }

    public static void SaveSound(bool on)
    {
        PlayerPrefs.SetInt("Sound", on ? 1 : 0);
    }

    /// <summary>
    /// How many news the main menu's badge announces.
    /// </summary>
    public static int LoadBadgeNumber()
    {
        return PlayerPrefs.GetInt("BadgeNumber", 0);
    }

    /// <summary>
    /// The upgrade levels of a vehicle.
    /// </summary>
    public static int LoadNitroLevel(int carIndex)
    {
        return PlayerPrefs.GetInt("NitroLevel" + carIndex, 0);
    }

    public static int LoadMagnetLevel(int carIndex)
    {
        return PlayerPrefs.GetInt("MagnetLevel" + carIndex, 0);
    }

    public static int LoadMultScoreLevel(int carIndex)
    {
        return PlayerPrefs.GetInt("MultScoreLevel" + carIndex, 0);
    }

    public static void SaveNitroLevel(int carIndex, int level)
    {
        PlayerPrefs.SetInt("NitroLevel" + carIndex, level);
    }

    public static void SaveMagnetLevel(int carIndex, int level)
    {
        PlayerPrefs.SetInt("MagnetLevel" + carIndex, level);
    }

    public static void SaveMultScoreLevel(int carIndex, int level)
    {
        PlayerPrefs.SetInt("MultScoreLevel" + carIndex, level);
    }

    public static int LoadHighScore()
    {
        return PlayerPrefs.GetInt("HighScore", 0);
    }

    public static void SaveHighScore(int score)
    {
        PlayerPrefs.SetInt("HighScore", score);
    }

    /// <summary>
    /// The store product the player last asked for.
    /// </summary>
    public static string LoadPackageToBuy()
    {
        return PlayerPrefs.GetString("PackageToBuy", string.Empty);
    }

    public static void SavePackageToBuy(string productId)
    {
        PlayerPrefs.SetString("PackageToBuy", productId);
    }

    public static int LoadFreeBoxCount()
    {
        return PlayerPrefs.GetInt("FreeBoxCount", 0);
    }

    public static void SaveFreeBoxCount(int count)
    {
        PlayerPrefs.SetInt("FreeBoxCount", count);
    }

    /// <summary>
    /// When the last free box was used, in UTC ticks; 0 when never.
    /// </summary>
    public static long LoadFreeBoxUsedTime()
    {
        return long.Parse(PlayerPrefs.GetString("FreeBoxUsedTime", "0"));
    }

    public static void SaveFreeBoxUsedTime()
    {
        PlayerPrefs.SetString("FreeBoxUsedTime", DateTime.UtcNow.Ticks.ToString());
    }

    /// <summary>
    /// When the free box count was last reset, in UTC ticks; 0 when never.
    /// </summary>
    public static long LoadFreeBoxResetTime()
    {
        return long.Parse(PlayerPrefs.GetString("FreeBoxResetTime", "0"));
    }

    public static void SaveFreeBoxResetTime()
    {
        PlayerPrefs.SetString("FreeBoxResetTime", DateTime.UtcNow.Ticks.ToString());
    }

    /// <summary>
    /// The first visit to the main menu ends the first-time behaviour.
    /// </summary>
    public static void DisableFirstTimeUseBehaviourIfNecessary()
    {
        if (PlayerPrefs.GetInt("FirstTimeUse", 1) == 1)
        {
            PlayerPrefs.SetInt("FirstTimeUse", 0);
            SaveToDisk();
        }
    }

    public static void SaveMultipleRacesMissionProgress(string key, int progress)
    {
        PlayerPrefs.SetInt("MultipleRacesMission" + key, progress);
    }

    public static void SaveToDisk()
    {
        PlayerPrefs.Save();
    }
}
