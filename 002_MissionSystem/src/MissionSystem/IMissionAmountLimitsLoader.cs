using System.Collections.Generic;

namespace MissionSystem
{
    public delegate void MissionAmountLimitsLoadedCallback(Dictionary<string, KeyValuePair<float, float>> missionAmountLimits);

    /// <summary>
    /// Loads the minimum and maximum amount by mission type and its category elements.
    /// </summary>
    public interface IMissionAmountLimitsLoader
    {
        Dictionary<string, KeyValuePair<float, float>> MissionAmountLimits { get; }

        void Load(MissionAmountLimitsLoadedCallback dataLoadedCallback);
    }
}
