namespace MissionSystem
{
    /// <summary>
    /// Called with the mission restored, or with null when there is none.
    /// </summary>
    public delegate void CurrentMissionLoadedCallback(Mission currentMission);

    /// <summary>
    /// Keeps the mission being played between runs.
    /// </summary>
    public interface ICurrentMissionStorage
    {
        void Load(DependencyContainer dependencyContainer, CurrentMissionLoadedCallback missionLoaded);

        void Save(Mission currentMission);
    }
}
