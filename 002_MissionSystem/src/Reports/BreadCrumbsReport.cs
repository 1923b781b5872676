using System.Collections.Generic;
using UnityEngine;

namespace Reports
{
    /// <summary>
    /// The trail of steps a crash report carries.
    /// </summary>
    public static class BreadCrumbsReport
    {
        public static readonly List<string> BreadCrumbs = new List<string>();

        public static void Log(string message)
        {
            BreadCrumbs.Add(message);
            Debug.Log(message);
        }
    }
}
