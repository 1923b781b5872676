/*
 * Progress lives in CurrentAmount and is checked against TargetAmount on every write; the
 * completion format is attached from outside by MissionCompletionFormat.AssignMission, and
 * categories are added one at a time.
 */
using System;
using System.Collections.Generic;

namespace MissionSystem
{
    /// <summary>
    /// A mission: reach the target amount, within its categories, in its completion format.
    /// Reaching the target raises OnMissionComplete.
    /// </summary>
    public class Mission
    {
        private readonly List<MissionCategoryValidator> categories = new List<MissionCategoryValidator>();
        private int currentAmount;

        public Mission(string id)
        {
            Id = id;
        }

        /// <summary>
        /// Starts as an empty delegate, so raising it needs no null check even when nothing has
        /// subscribed.
        /// </summary>
        public event Action OnMissionComplete = () => { };

        public string Id { get; private set; }

        public int TargetAmount { get; private set; }

        public int TargetAmountDifficulty { get; private set; }

        public List<MissionCategoryValidator> Categories { get { return categories; } }

        public MissionCompletionFormat CompletionFormat { get; set; }

        public int CurrentAmount
        {
            get { return currentAmount; }
            set
            {
                // The event fires only when the target is crossed. With TargetAmount 10, writing
                // 10 after 9 fires it, and writing 12 after 10 does not. Before SetTargetAmount
                // the target is 0, so no write fires it.
                bool wasComplete = currentAmount >= TargetAmount;
                currentAmount = value;
                if (!wasComplete && currentAmount >= TargetAmount)
                {
                    OnMissionComplete();
                }
            }
        }

        public void SetTargetAmount(int targetAmount, int targetAmountDifficulty)
        {
            TargetAmount = targetAmount;
            TargetAmountDifficulty = targetAmountDifficulty;
        }

        public void AddCategory(MissionCategoryValidator category)
        {
            categories.Add(category);
        }
    }
}
