/*
 * Decides whether the player is premium, and keeps that state static so other components can read
 * it without a reference. Awake reads a saved flag from PlayerPrefs and, if the flag is unset,
 * waits for the sign-in callback. On successful sign-in, a Google Play player name found in the
 * fixed list marks the player premium, saves the flag and raises OnPlayerBecamePremium.
 */
using UnityEngine;
using SA.Common.Pattern;
using CustomExtensions;

/// <summary>
/// Public class Premium player controller. 
/// </summary>
namespace PremiumSystem
{
    public class PremiumPlayerController : MonoBehaviour
    {
        #region Static Variables

        private static readonly string[] PremiumUsers = { "sample_player" };
        /// <summary>
        /// Starts as an empty lambda so Invoke works when nobody has subscribed.
        /// </summary>
        public static System.Action OnPlayerBecamePremium = () => { };

        #endregion

        #region Constant Variables

        private const string PremiumUserPlayerPrefsId = "IsPremiumUser";
        public static bool IsPremiumPlayer { get { return isPremiumUser; }}

        #endregion

        #region Privte Functions and Variables

        private static bool isPremiumUser;
        private static System.Action rm;

        #endregion

        #region Private Functions

        private void Awake()
        {
            // A stored 1 means premium; a missing key defaults to 0, meaning not premium.
            isPremiumUser = PlayerPrefs.GetInt(PremiumUserPlayerPrefsId, 0) == 1;
            if (!isPremiumUser)
            {
                // Already-premium players skip the sign-in check entirely.
                AlleTro.Bridge.OnGameCenterAuth += onGameCenterAuth;
            }
        }

        private void onGameCenterAuth(bool authenticated)
        {
            if(authenticated)
            {
                string playerName = string.Empty;

                playerName = Singleton<GooglePlayManager>.Instance.player.name;
                isPremiumUser = PremiumUsers.Contains(playerName);


                if(isPremiumUser)
                {
                    // Saving at once keeps the premium state across restarts even if the game
                    // later exits abruptly.
                    PlayerPrefs.SetInt(PremiumUserPlayerPrefsId, 1);
                    PlayerPrefs.Save();

                    OnPlayerBecamePremium.Invoke();
                }
            }
        }
        #endregion
    }
}
