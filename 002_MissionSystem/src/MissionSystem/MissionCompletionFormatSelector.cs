/*
 * Format objects are shared by id, so giving one to a mission rebinds that single object and
 * resets its attempt count.
 */
using System.Collections.Generic;

namespace MissionSystem
{
    /// <summary>
    /// Gives missions the completion formats loaded by id.
    /// </summary>
    public class MissionCompletionFormatSelector
    {
        private readonly Dictionary<string, MissionCompletionFormat> completionFormats;

        public MissionCompletionFormatSelector(Dictionary<string, MissionCompletionFormat> completionFormats)
        {
            this.completionFormats = completionFormats;
        }

        public void SetCompletionFormatFor(Mission mission, string completionFormatId)
        {
            // An unknown id throws KeyNotFoundException from the dictionary, and any mission the
            // format held before keeps pointing at it.
            completionFormats[completionFormatId].AssignMission(mission);
        }
    }
}
