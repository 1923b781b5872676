using System.Collections.Generic;

namespace MissionSystem
{
    public delegate void MissionCategoriesLoededCallback(Dictionary<string, Dictionary<int, List<MissionCategoryValidatorData>>> missionCategories);

    /// <summary>
    /// Loads the category elements by mission type and category.
    /// </summary>
    public interface IMissionCategoriesLoader
    {
        Dictionary<string, Dictionary<int, List<MissionCategoryValidatorData>>> MissionCategories { get; }

        void Load(MissionCategoriesLoededCallback dataLoadedCallback);
    }
}
