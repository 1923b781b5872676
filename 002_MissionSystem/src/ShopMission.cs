/*
 * Mission that is judged by shop state instead of race progress. Its key selects one checker,
 * which compares either the saved upgrade levels or the current car with the objective.
 */
using System.Collections.Generic;

public class ShopMission : Mission
{
    private delegate bool ShopMissionChecker(int objective);
    
    private static readonly Dictionary<string, ShopMissionChecker> missionCheckerOf = new Dictionary<string, ShopMissionChecker> {
        {MissionsType.ScoreMultiplierLevelKey, multiplierLevelChecker},
        {MissionsType.MagnetLevelKey, magnetLevelChecker},
        {MissionsType.NitroLevelKey, nitroLevelChecker},
        {MissionsType.UseCarKey, carUsedChecker},
    };

    public ShopMission(string key, int objective) : base(key, objective) {}

    public override bool CheckMissionCompleted(Dictionary<string, float> registeredMissionProgresses)
    {
        // The progress dictionary is ignored here. A key missing from missionCheckerOf throws
        // KeyNotFoundException, and the four shop keys in MissionsType all have entries.
        return missionCheckerOf[key](objectiveAmount);
    }

    private static bool nitroLevelChecker(int objective)
    {
        // Returns true as soon as any player slot has reached the level. For example, levels 1, 3,
        // 0 with objective 2 succeed at index 1.
        for (int i = 0; i < ShopCharacter.Instance.players.Length; i++)
        {
            if (GameData.LoadNitroLevel(i) >= objective)
            {
                return true;
            }
        }
        return false;
    }

    private static bool magnetLevelChecker(int objective)
    {
        for (int i = 0; i < ShopCharacter.Instance.players.Length; i++)
        {
            if (GameData.LoadMagnetLevel(i) >= objective)
            {
                return true;
            }
        }
        return false;
    }

    private static bool multiplierLevelChecker(int objective)
    {
        for (int i = 0; i < ShopCharacter.Instance.players.Length; i++)
        {
            if (GameData.LoadMultScoreLevel(i) >= objective)
            {
                return true;
            }
        }
        return false;
    }
    
    private static bool carUsedChecker(int objective)
    {
        // Here the objective is used as an index into players, so it must lie within the array.
        // The mission counts as done while that entry is the selected player.
        return ShopCharacter.Instance.GetPlayer() == ShopCharacter.Instance.players[objective].player;
    }
}
