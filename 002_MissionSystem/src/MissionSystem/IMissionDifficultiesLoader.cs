/*
 * Both dictionaries are keyed by player level and are returned together in one callback; each
 * economy entry carries its own difficulty range, which ties a reward to that range.
 */
using System.Collections.Generic;

namespace MissionSystem
{
    public delegate void MissionDifficultiesInfoLoadedCallback(Dictionary<int, List<MissionDifficulty>> difficulties, Dictionary<int, List<MissionEconomyInfo>> difficultiesRewardInfo);

    /// <summary>
    /// Loads the difficulties and their rewards by player level.
    /// </summary>
    public interface IMissionDifficultiesLoader
    {
        Dictionary<int, List<MissionDifficulty>> Difficulties { get; }

        Dictionary<int, List<MissionEconomyInfo>> DifficultiesRewardInfo { get; }

        void Load(MissionDifficultiesInfoLoadedCallback dataLoadedCallback);
    }
}
