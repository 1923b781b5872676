using System.Collections.Generic;

namespace MissionSystem
{
    public delegate void MissionsLoadedCallback(Dictionary<string, MissionData> missions);

    /// <summary>
    /// Loads the kinds of mission by id.
    /// </summary>
    public interface IMissionsLoader
    {
        Dictionary<string, MissionData> Missions { get; }

        void Load(MissionsLoadedCallback dataLoadedCallback);
    }
}
