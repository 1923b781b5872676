/*
 * Multipliers, each paired with a difficulty, are grouped under a mission type string;
 * MissionSystemController calls Load with a null callback, so implementations must accept null.
 */
using System.Collections.Generic;

namespace MissionSystem
{
    public delegate void AmountMultipliersLoadedCallback(Dictionary<string, List<MissionAmountMultiplier>> missionAmountMultipliers);

    /// <summary>
    /// Loads the amount multipliers by mission type.
    /// </summary>
    public interface IMissionAmountMultipliersLoader
    {
        Dictionary<string, List<MissionAmountMultiplier>> MissionAmountMultipliers { get; }

        void Load(AmountMultipliersLoadedCallback dataLoadedCallback);
    }
}
