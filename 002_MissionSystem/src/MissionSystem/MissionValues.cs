/*
 * Read-only records filled by the loaders: each field is readonly and set once in the constructor,
 * and currencies are plain ints, not enums.
 */
using System;
using System.Collections.Generic;

namespace MissionSystem
{
    /// <summary>
    /// A kind of mission: the class that plays it, its difficulty and the player level ranges it is offered in.
    /// </summary>
    public class MissionData
    {
        /// <summary>
        /// This type must derive from Mission and take a single string id, since
        /// MissionSystemController creates it with Activator.CreateInstance and casts the result.
        /// </summary>
        public readonly Type MissionType;
        public readonly int Difficulty;
        /// <summary>
        /// Readonly fixes only the reference: the list is stored as passed in, so its pairs can
        /// still be changed through it.
        /// </summary>
        public readonly List<KeyValuePair<int, int>> LevelRanges;

        public MissionData(Type missionType, int difficulty, List<KeyValuePair<int, int>> levelRanges)
        {
            MissionType = missionType;
            Difficulty = difficulty;
            LevelRanges = levelRanges;
        }
    }

    /// <summary>
    /// The two bounds of a difficulty span, stored as given, with no check on their order.
    /// </summary>
    public class MissionDifficulty
    {
        public readonly int MinDifficulty;
        public readonly int MaxDifficulty;

        public MissionDifficulty(int minDifficulty, int maxDifficulty)
        {
            MinDifficulty = minDifficulty;
            MaxDifficulty = maxDifficulty;
        }
    }

    /// <summary>
    /// The reward of a difficulty, and what skipping costs as a percentage of it.
    /// </summary>
    public class MissionEconomyInfo
    {
        public readonly MissionDifficulty Difficulty;
        public readonly int RewardType;
        public readonly float RewardAmount;
        public readonly int SkipCostPercentage;

        public MissionEconomyInfo(MissionDifficulty difficulty, int rewardType, float rewardAmount, int skipCostPercentage)
        {
            Difficulty = difficulty;
            RewardType = rewardType;
            RewardAmount = rewardAmount;
            SkipCostPercentage = skipCostPercentage;
        }
    }

    /// <summary>
    /// A multiplier paired with the difficulty it belongs to; IMissionAmountMultipliersLoader
    /// groups lists of these by mission type.
    /// </summary>
    public class MissionAmountMultiplier
    {
        public readonly float Multiplier;
        public readonly int Difficulty;

        public MissionAmountMultiplier(float multiplier, int difficulty)
        {
            Multiplier = multiplier;
            Difficulty = difficulty;
        }
    }

    /// <summary>
    /// One penalty: a currency code and how much of it is charged, as a float.
    /// </summary>
    public class SkippedMissionsPenalty
    {
        public readonly int CurrencyType;
        public readonly float Quantity;

        public SkippedMissionsPenalty(int currencyType, float quantity)
        {
            CurrencyType = currencyType;
            Quantity = quantity;
        }
    }
}
