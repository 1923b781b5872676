using System;
using UnityEngine;

/// <summary>
/// App-wide events: billing start, purchases made, and the bookkeeping of rewarded ads.
/// </summary>
public class AppEventHandler : Singleton<AppEventHandler>
{
    /// <summary>
    /// Who asked for the rewarded ad being shown.
    /// </summary>
    public static string lastRequestedRewardedOrigin;

    /// <summary>
    /// When the last ad was shown, in real time since the start.
    /// </summary>
    public static float LastAdvertisingTime { get; private set; }

    public event Action OnPlayerMadeAPurchase = () => { };

    public static void ResetAdvertisingTimer()
    {
        LastAdvertisingTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Starts billing: loads the Android store.
    /// </summary>
    public void InitBilling()
    {
        AndroidInAppPurchaseManager.instance.loadStore();
    }
}
