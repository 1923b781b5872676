/*
 * Maps booster item types to and from the strings other systems use: HUD sprites, shadow sprites,
 * multiplier badges, localization keys, and the spreadsheet and analytics names.
 * GetBoosterTypeFromSpreadsheetString and GetAnalyticsNameFromBoosterType use the same ten names,
 * so a type sent through one comes back unchanged through the other. Unknown names map to
 * Item.TypeItem.Null. Unmapped types give an empty string, except in the shadow lookup, which
 * falls back to the shield shadow.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Equivalences
{
    private static Dictionary<string, int> indexTranslator;

    /// <summary>
    /// All score multipliers share one star sprite and all coin multipliers share one coin sprite.
    /// The factor is shown separately through GetMultiplierSpriteNameFromItemType.
    /// </summary>
    public static string GetSpriteNameFromItemType(Item.TypeItem type)
    {
        switch (type)
        {
            case Item.TypeItem.ItemMagnet:
                return "Magnet";
            case Item.TypeItem.ItemMultiplyX2:
            case Item.TypeItem.ItemMultiplyX5:
            case Item.TypeItem.ItemMultiplyX10:   
                return "Multiplier_Star";
            case Item.TypeItem.ItemShield:
                return "Shield";
            case Item.TypeItem.ItemCoinMultiplyX2:                
            case Item.TypeItem.ItemCoinMultiplyX5:                
            case Item.TypeItem.ItemCoinMultiplyX10:
                return "Coin";
            case Item.TypeItem.ItemBillMultiplyX2:
                return "Bills";
            case Item.TypeItem.ItemSprint:
                return "Nitro";
            default:
                return string.Empty;
        }
    }
    public static string GetMultiplierSpriteNameFromItemType(Item.TypeItem type)
    {
        // Works from the enum name itself. The name is lower-cased and the text from the first 'x'
        // onward is matched. For example, ItemCoinMultiplyX5 becomes itemcoinmultiplyx5, whose
        // suffix x5 gives Bonus_x5. Names without an 'x', such as ItemMagnet, return an empty
        // string.
        var componentString = type.ToString().ToLower();
        int multiplierIndex = componentString.IndexOf('x');
        if (multiplierIndex >= 0)
        {
            switch (componentString.Substring(multiplierIndex))
            {
                case "x2":
                    return "Bonus_x2";
                case "x5":
                    return "Bonus_x5";
                case "x10":
                    return "Bonus_x10";
            }    
        }
        return string.Empty;
    }
    public static string GetShadowSpriteNameFromItemType(Item.TypeItem type)
    {
        switch (type)
        {
            case Item.TypeItem.ItemSprint:
                return "Nitro_Shadow";
            case Item.TypeItem.ItemShield:
                return "Shield_Shadow";
            case Item.TypeItem.ItemMultiplyX2:
            case Item.TypeItem.ItemMultiplyX5:
            case Item.TypeItem.ItemMultiplyX10:
                return "Multiplier_Shadow";
            case Item.TypeItem.ItemMagnet:
                return "Magnet_Shadow";
            // Only Null gets no shadow. Every other unlisted type, such as the coin multipliers or
            // ItemBillMultiplyX2, falls back to the shield shadow.
            case Item.TypeItem.Null:
                return string.Empty;
            default:
                return "Shield_Shadow";
        }
    }

    /// <summary>
    /// The match is exact and case-sensitive, so "magnet" or a trailing space yields Null.
    /// VehiclesUpgradesUpdater treats Null as an empty upgrade slot.
    /// </summary>
    public static Item.TypeItem GetBoosterTypeFromSpreadsheetString(string booster)
    {
        switch (booster)
        {
            case "Magnet":
                return Item.TypeItem.ItemMagnet;

            case "ScoreMultiplierx2":
                return Item.TypeItem.ItemMultiplyX2;

            case "ScoreMultiplierx5":
                return Item.TypeItem.ItemMultiplyX5;

            case "ScoreMultiplierx10":
                return Item.TypeItem.ItemMultiplyX10;

            case "Shield":
                return Item.TypeItem.ItemShield;

            case "Nitro":
                return Item.TypeItem.ItemSprint;

            case "CoinMultiplierx2":
                return Item.TypeItem.ItemCoinMultiplyX2;

            case "CoinMultiplierx5":
                return Item.TypeItem.ItemCoinMultiplyX5;

            case "CoinMultiplierx10":
                return Item.TypeItem.ItemCoinMultiplyX10;

            case "BillMultiplierx2":
                return Item.TypeItem.ItemBillMultiplyX2;

            default:
                return Item.TypeItem.Null;
        }
    }

    /// <summary>
    /// Only nitro, shield and score multipliers have text keys. Magnet and the coin and bill
    /// multipliers return an empty string.
    /// </summary>
    public static string GetLocalizationTextIdFromBoosterType(Item.TypeItem booster)
    {
        switch(booster)
        {
            case Item.TypeItem.ItemSprint:
                return "TEXTOS/NITRO";
            case Item.TypeItem.ItemShield:
                return "TEXTOS/SHIELD";
            case Item.TypeItem.ItemMultiplyX2:
            case Item.TypeItem.ItemMultiplyX5:
            case Item.TypeItem.ItemMultiplyX10:
                return "TEXTOS/MULTIPLIER";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Returns exactly the strings that GetBoosterTypeFromSpreadsheetString accepts.
    /// </summary>
    public static string GetAnalyticsNameFromBoosterType(Item.TypeItem booster)
    {
        switch(booster)
        {
            case Item.TypeItem.ItemMagnet:
                return "Magnet";
            case Item.TypeItem.ItemMultiplyX2:
                return "ScoreMultiplierx2";
            case Item.TypeItem.ItemMultiplyX5:
                return "ScoreMultiplierx5";
            case Item.TypeItem.ItemMultiplyX10:
                return "ScoreMultiplierx10";
            case Item.TypeItem.ItemShield:
                return "Shield";
            case Item.TypeItem.ItemCoinMultiplyX2:
                return "CoinMultiplierx2";
            case Item.TypeItem.ItemCoinMultiplyX5:
                return "CoinMultiplierx5";
            case Item.TypeItem.ItemCoinMultiplyX10:
                return "CoinMultiplierx10";
            case Item.TypeItem.ItemBillMultiplyX2:
                return "BillMultiplierx2";
            case Item.TypeItem.ItemSprint:
                return "Nitro";
            default:
                return string.Empty;
        }
    }
}
