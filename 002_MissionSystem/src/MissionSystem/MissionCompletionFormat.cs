namespace MissionSystem
{
    /// <summary>
    /// How a mission is played out: the format counts the attempts made at the mission assigned to it.
    /// </summary>
    public abstract class MissionCompletionFormat
    {
        protected Mission assignedMission;

        protected MissionCompletionFormat(string id, DependencyContainer dependencyContainer)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public int AttempCount { get; set; }

        public virtual void AssignMission(Mission mission)
        {
            assignedMission = mission;
            mission.CompletionFormat = this;
            AttempCount = 0;
        }

        public abstract void OnMissionSkipped();

        protected void onNewAttemp()
        {
            AttempCount++;
        }
    }
}
