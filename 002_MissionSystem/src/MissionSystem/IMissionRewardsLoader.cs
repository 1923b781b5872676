using System.Collections.Generic;


namespace MissionSystem
{
    /// <summary>
    /// The outer key is player level, the inner key a reward slot, and each pair holds probability
    /// then amount.
    /// </summary>
    public delegate void MissionRewardsLoadedCallback(Dictionary<int, Dictionary<int, KeyValuePair<int, int>>> rewardsInfoByLevel);

    /// <summary>
    /// Abstract info loader
    /// </summary>
    public interface IMissionRewardsLoader
    {
        /// <summary>
        /// Holds the rewards loaded so far; it may be empty before loading finishes.
        /// </summary>
        Dictionary<int, Dictionary<int, KeyValuePair<int, int>>> MissionRewardsInfo { get; }

        /// <summary>
        /// Load data and initialize missions
        /// </summary> 
        /// <param name="dataLoadedCallback"></param> 
        void Load(MissionRewardsLoadedCallback dataLoadedCallback);
    }
}
