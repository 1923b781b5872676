/*
 * Creates the Mission subclass that matches a mission key. GetNewMission asks MissionsType for the
 * key's category, then calls the builder registered for that category with the key and objective
 * unchanged.
 */
using System.Collections.Generic;

public class MissionBuilder
{
    private delegate Mission missionBuilder(string missionKey, int missionObjective);

    private static readonly Dictionary<MissionsType.Category, missionBuilder> missionBuilders = new Dictionary<MissionsType.Category, missionBuilder>
    {
        {MissionsType.Category.MultipleRaces, multipleRacesMissionBuilder},
        {MissionsType.Category.OneRace, oneRaceMissionBuilder},
        {MissionsType.Category.Shop, shopMissionBuilder},
    };

    public static Mission GetNewMission(string missionKey, int missionObjective)
    {
        // Every Category value has a builder here, and CategoryOf only returns Category values.
        // The lookup therefore finds an entry even for an unknown key, which builds a
        // OneRaceMission.
        return missionBuilders[MissionsType.CategoryOf(missionKey)](missionKey, missionObjective);
    }

    private static Mission oneRaceMissionBuilder(string missionKey, int missionObjective)
    {
        return new OneRaceMission(missionKey, missionObjective);
    }

    private static Mission multipleRacesMissionBuilder(string missionKey, int missionObjective)
    {
        return new MultipleRacesMission(missionKey, missionObjective);
    }

    private static Mission shopMissionBuilder(string missionKey, int missionObjective)
    {
        return new ShopMission(missionKey, missionObjective);
    }
}
