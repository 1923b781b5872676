using System.Collections.Generic;

namespace MissionSystem
{
    public delegate void DifficultyBalanceDataLoadedCallback(Dictionary<int, float> difficultyBalanceData);

    /// <summary>
    /// Loads the difficulty multiplier by number of tries.
    /// </summary>
    public interface IDifficultyBalanceDataLoader
    {
        Dictionary<int, float> DifficultyBalanceData { get; }

        void Load(DifficultyBalanceDataLoadedCallback dataLoadedCallback);
    }
}
