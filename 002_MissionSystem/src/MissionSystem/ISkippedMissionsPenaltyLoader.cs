using System.Collections.Generic;

namespace MissionSystem
{
    public delegate void SkippedMissionsPenaltiesLoededCallback(Dictionary<int, SkippedMissionsPenalty> skippedMissionsPenalties);

    /// <summary>
    /// Loads the penalty of skipping by the highest percentage of progress it applies to.
    /// </summary>
    public interface ISkippedMissionsPenaltyLoader
    {
        Dictionary<int, SkippedMissionsPenalty> SkippedMissionsPenalties { get; }

        void Load(SkippedMissionsPenaltiesLoededCallback dataLoadedCallback);
    }
}
