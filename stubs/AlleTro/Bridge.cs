// Stand-in for the AlleTro library's native bridge (analytics, ads, store, sign-in, mail). Each
// call is recorded in Calls; the store never sells, sign-in never succeeds, and a rewarded ad
// is only ever fetched and shown, never rewarded.
using System;
using System.Collections.Generic;

namespace AlleTro
{
    public class Product
    {
        public string LocalizedPrice { get; internal set; } = string.Empty;
    }

    public static class Bridge
    {
        private static readonly HashSet<string> fetchedAds = new HashSet<string>();

        /// <summary>Every call made, as its name and arguments joined by "|".</summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>Raised by sign-in, which the stand-in never completes.</summary>
        public static event Action<bool> OnGameCenterAuth = authenticated => { };

        private static void record(string name, params object[] arguments) => Calls.Add(name + "|" + string.Join("|", arguments));

        public static void logEventGoogleAnalytics(string category, string action, string label, List<string> extraParams = null)
        {
            if (extraParams == null) record("logEventGoogleAnalytics", category, action, label);
            else record("logEventGoogleAnalytics", category, action, label, string.Join(",", extraParams));
        }

        public static void logScreenGoogleAnalytics(string screenName) => record("logScreenGoogleAnalytics", screenName);

        public static bool isAvailableHZIncentivizedAd(string tag) => fetchedAds.Contains(tag);

        public static void fetchHZIncentivizedAd(string tag)
        {
            record("fetchHZIncentivizedAd", tag);
            fetchedAds.Add(tag);
        }

        public static void showHZIncentivizedAd(string tag)
        {
            record("showHZIncentivizedAd", tag);
            fetchedAds.Remove(tag);
        }

        /// <summary>No store is reached, so no product has a price.</summary>
        public static Product GetProductById(string productId) => new Product();

        /// <summary>Asks the store, which answers unpaid: nothing is granted.</summary>
        public static void buyProduct(string productId) => record("buyProduct", productId);

        public static void openUrl(string url) => record("openUrl", url);

        public static void sendMail(string subject, string to) => record("sendMail", subject, to);
    }
}
