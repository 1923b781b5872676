using System.Collections.Generic;

/// <summary>
/// A key mission: reach the objective amount of the progress registered under its key.
/// </summary>
public abstract class Mission
{
    protected string key;
    protected int objectiveAmount;

    protected Mission(string key, int objective)
    {
        this.key = key;
        objectiveAmount = objective;
    }

    public string Key { get { return key; } }

    public abstract bool CheckMissionCompleted(Dictionary<string, float> registeredMissionProgresses);
}
