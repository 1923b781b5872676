using System.Collections.Generic;

namespace MissionSystem
{
    public delegate void CompletionFormatsLoadedCallback(Dictionary<string, Dictionary<string, int>> completionFormatDifficulties, Dictionary<string, MissionCompletionFormat> completionFormats);

    /// <summary>
    /// Loads the difficulty of each completion format by mission type, and the formats by id.
    /// </summary>
    public interface ICompletionFormatsLoader
    {
        Dictionary<string, Dictionary<string, int>> CompletionFormatDifficulties { get; }

        Dictionary<string, MissionCompletionFormat> CompletionFormats { get; }

        void Load(CompletionFormatsLoadedCallback dataLoadedCallback);
    }
}
