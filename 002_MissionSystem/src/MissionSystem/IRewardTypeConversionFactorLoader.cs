using System.Collections.Generic;

namespace MissionSystem
{
    public delegate void RewardTypeConversionFactorLoadedCallback(Dictionary<int, float> conversionFactors);

    /// <summary>
    /// Loads the conversion factor of each reward currency.
    /// </summary>
    public interface IRewardTypeConversionFactorLoader
    {
        Dictionary<int, float> ConversionFactors { get; }

        void Load(RewardTypeConversionFactorLoadedCallback dataLoadedCallback);
    }
}
