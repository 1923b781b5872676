using UnityEngine;

/// <summary>
/// The app's own data, read from the "AppEventHandlerData" asset in a Resources folder.
/// </summary>
public class AppEventHandlerData : ScriptableObject
{
    public string BundleId;
    public string BundleVersion;
    public string GameName;

    private static AppEventHandlerData instance;

    public static AppEventHandlerData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<AppEventHandlerData>("AppEventHandlerData");
            }
            return instance;
        }
    }
}
