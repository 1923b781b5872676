// Stand-in for Stan's Assets Android Native SDK. Sign-in has no player, billing is never
// connected and has no products (nothing is ever paid), analytics records the views it is sent.
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour { }
}

public class GooglePlayerTemplate
{
    public string name { get; internal set; }
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
    /// <summary>The signed-in player: none, as no sign-in service is reached.</summary>
    public GooglePlayerTemplate player { get; private set; }
}

public class GoogleProductTemplate
{
    public string price { get; set; }
}

public class AndroidInventory
{
    /// <summary>No product was ever loaded, so none is known.</summary>
    public GoogleProductTemplate GetProductDetails(string SKU) => null;
}

public class AndroidInAppPurchaseManager
{
    public static AndroidInAppPurchaseManager instance { get; } = new AndroidInAppPurchaseManager();

    public AndroidInventory inventory { get; } = new AndroidInventory();

    public bool IsConnectd => false;

    public bool IsInventoryLoaded => false;

    /// <summary>Asks for the store, which is never reached.</summary>
    public void loadStore() { }
}

public class AndroidGoogleAnalytics
{
    public static AndroidGoogleAnalytics instance { get; } = new AndroidGoogleAnalytics();

    /// <summary>The screens sent, in order.</summary>
    public readonly List<string> Views = new List<string>();

    public void SendView(string appScreen) => Views.Add(appScreen);
}
