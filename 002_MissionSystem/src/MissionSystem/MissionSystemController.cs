/*
 * Every loader is registered under its interface before any Load starts, so the storage and the
 * formats resolve their parts from one container. Only three loads report back, and the last of
 * them triggers building the missions and restoring the current one.
 */
using UnityEngine;

namespace MissionSystem
{
    /// <summary>
    /// Starts the mission system: loads its sheets through the GS loaders, builds the missions and
    /// completion formats from them, restores the current mission, and saves it when focus is lost.
    /// </summary>
    public class MissionSystemController : MonoBehaviour
    {
        private ICurrentMissionStorage currentMissionStorage;
        /// <summary>
        /// Counts the three sheet loads that have callbacks still pending; the other loads are not
        /// waited for.
        /// </summary>
        private int sheetsLoading;

        public DependencyContainer Dependencies { get; private set; }

        public Mission CurrentMission { get; private set; }

        private void Start()
        {
            Dependencies = new DependencyContainer();
            currentMissionStorage = new XmlCurrentMissionStorage();
            var missions = new GSMissionsLoader();
            var categories = new GSMissionCategoriesLoader();
            var completionFormats = new GSCompletionFormatsLoader(Dependencies);
            Dependencies.AddInstance<IMissionsLoader>(missions);
            Dependencies.AddInstance<IMissionCategoriesLoader>(categories);
            Dependencies.AddInstance<ICompletionFormatsLoader>(completionFormats);
            Dependencies.AddInstance<IMissionDifficultiesLoader>(new GSMissionDifficultiesLoader());
            Dependencies.AddInstance<IDifficultyBalanceDataLoader>(new GSDifficultyBalanceDataLoader());
            Dependencies.AddInstance<IMissionAmountLimitsLoader>(new GSMissionAmountLimitsLoader());
            Dependencies.AddInstance<IMissionAmountMultipliersLoader>(new GSMissionAmountMultipliersLoader());
            Dependencies.AddInstance<IRewardTypeConversionFactorLoader>(new GSRewardTypeConversionFactorLoader());
            Dependencies.AddInstance<ISkippedMissionsPenaltyLoader>(new GSSkippedMissionsPenaltyLoader());
            Dependencies.AddInstance<IMissionRewardsLoader>(new GSMissionRewardsLoader());
            // Registered under ICurrentMissionStorage, the field's declared type, because
            // AddInstance keys on the generic argument inferred from the expression, not on the
            // runtime class.
            Dependencies.AddInstance(currentMissionStorage);

            // The current mission needs the missions, their categories and the completion formats.
            sheetsLoading = 3;
            missions.Load(loaded => onSheetLoaded());
            categories.Load(loaded => onSheetLoaded());
            completionFormats.Load((difficulties, formats) => onSheetLoaded());
            // These loads pass null callbacks, so onSheetLoaded never waits for them, and code
            // reading their data later cannot assume they have finished.
            Dependencies.GetInstance<IMissionDifficultiesLoader>().Load(null);
            Dependencies.GetInstance<IDifficultyBalanceDataLoader>().Load(null);
            Dependencies.GetInstance<IMissionAmountLimitsLoader>().Load(null);
            Dependencies.GetInstance<IMissionAmountMultipliersLoader>().Load(null);
            Dependencies.GetInstance<IRewardTypeConversionFactorLoader>().Load(null);
            Dependencies.GetInstance<ISkippedMissionsPenaltyLoader>().Load(null);
            Dependencies.GetInstance<IMissionRewardsLoader>().Load(null);
        }

        private void onSheetLoaded()
        {
            // With 3 pending, the first two calls leave 2 and then 1 and return; the third reaches
            // 0 and goes on to build.
            if (--sheetsLoading > 0)
            {
                return;
            }
            var missions = new MissionsDictionary();
            foreach (var mission in Dependencies.GetInstance<IMissionsLoader>().Missions)
            {
                // Each mission class is created by reflection with its id as the only constructor
                // argument, so every MissionType needs a public constructor taking one string; if
                // there is none, CreateInstance throws.
                missions[mission.Key] = (Mission)System.Activator.CreateInstance(mission.Value.MissionType, mission.Key);
            }
            // The dictionary and the selector are both registered before the storage Load that
            // receives the container.
            Dependencies.AddInstance(missions);
            Dependencies.AddInstance(new MissionCompletionFormatSelector(Dependencies.GetInstance<ICompletionFormatsLoader>().CompletionFormats));
            currentMissionStorage.Load(Dependencies, mission => CurrentMission = mission);
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            // Nothing is saved while CurrentMission is null, which holds both before the storage
            // callback arrives and when it restored no mission.
            if (!hasFocus && CurrentMission != null)
            {
                currentMissionStorage.Save(CurrentMission);
            }
        }
    }
}
