/*
 * Mission is complete once the progress recorded for its key reaches the objective. A key with no
 * recorded progress counts as not complete.
 */
using System.Collections.Generic;

public class OneRaceMission : Mission
{
    public OneRaceMission(string key, int objective) : base(key, objective) {}

    public override bool CheckMissionCompleted(Dictionary<string, float> registeredMissionProgresses)
    {
        return registeredMissionProgresses.ContainsKey(key) && registeredMissionProgresses[key] >= objectiveAmount;
    }
}
