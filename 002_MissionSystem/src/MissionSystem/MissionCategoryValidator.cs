using System.Collections.Generic;

namespace MissionSystem
{
    /// <summary>
    /// One element a mission's category can take, such as a weapon, with its parameter as its data.
    /// </summary>
    public class MissionCategoryValidator
    {
        public MissionCategoryValidator(int difficulty, int categoryId, string elementId, string parameter)
        {
            Difficulty = difficulty;
            CategoryId = categoryId;
            ElementId = elementId;
            ElementData = parameter;
        }

        public int Difficulty { get; private set; }

        public int CategoryId { get; private set; }

        public string ElementId { get; private set; }

        public string ElementData { get; set; }

        /// <summary>
        /// The element with its data, such as "WeaponSword".
        /// </summary>
        public string ParameterisedElemendId { get { return ElementId + ElementData; } }
    }

    /// <summary>
    /// A category element with the player level ranges it is offered in.
    /// </summary>
    public class MissionCategoryValidatorData
    {
        public MissionCategoryValidator element;
        public List<KeyValuePair<int, int>> LevelRanges;

        public MissionCategoryValidatorData(MissionCategoryValidator validator, List<KeyValuePair<int, int>> levelRanges)
        {
            element = validator;
            LevelRanges = levelRanges;
        }
    }
}
