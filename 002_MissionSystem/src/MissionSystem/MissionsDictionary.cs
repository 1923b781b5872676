using System.Collections.Generic;

namespace MissionSystem
{
    /// <summary>
    /// The missions, by id.
    /// </summary>
    public class MissionsDictionary : Dictionary<string, Mission>
    {
    }
}
