using UnityEngine;

/// <summary>
/// The app's own data, read from the "AppEventHandlerData" asset in a Resources folder.
/// </summary>
public class AppEventHandlerData : ScriptableObject
{
    /// <summary>
    /// The publishing accounts the app can be built for.
    /// </summary>
    public enum Account
    {
        Main,
        Partner
    }

    public Account account;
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
