/*
 * Mission whose progress adds up across races. Once the stored count reaches the objective, the
 * mission is complete and its counter is reset.
 */
using System.Collections.Generic;

public class MultipleRacesMission : Mission
{
    public MultipleRacesMission(string key, int objective) : base(key, objective) {}

    public override bool CheckMissionCompleted(Dictionary<string, float> registeredMissionProgresses)
    {
        if (registeredMissionProgresses.ContainsKey(key) && registeredMissionProgresses[key] >= objectiveAmount)
        {
            // The value is zeroed before it is saved, so 0 is what gets persisted and the next
            // cycle starts over.
            registeredMissionProgresses[key] = 0;
            GameData.SaveMultipleRacesMissionProgress(key, (int)registeredMissionProgresses[key]);
            GameData.SaveToDisk();
            return true;
        }
        return false;
    }
}
