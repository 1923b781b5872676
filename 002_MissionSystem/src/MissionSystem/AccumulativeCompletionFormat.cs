namespace MissionSystem
{
	public class AccumulativeCompletionFormat : MissionCompletionFormat
	{
		public AccumulativeCompletionFormat (string id, DependencyContainer dependencyContainer) : base(id, dependencyContainer)
		{
		}

		public override void AssignMission (Mission mission)
		{
			base.AssignMission (mission);
			assignedMission.OnMissionComplete += onMissionFinished;
			GameController.OnGameFinished     += onNewAttemp;
		}

		public override void OnMissionSkipped ()
		{
			onMissionFinished ();
		}

		void onMissionFinished ()
		{
			assignedMission.OnMissionComplete -= onMissionFinished;
			GameController.OnGameFinished     -= onNewAttemp;
		}
	}
}
