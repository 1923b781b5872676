/*
 * Keeps its game object active only for premium players. Start hides the object otherwise and
 * subscribes to the premium event, whose handler reactivates the object and then unsubscribes, so
 * it acts only once.
 */
using UnityEngine;

namespace PremiumSystem
{
    public class EnableOnlyForPremiumUsers : MonoBehaviour
    {
        private void Start()
        {
            gameObject.SetActive(PremiumPlayerController.IsPremiumPlayer);

            if(!PremiumPlayerController.IsPremiumPlayer)
            {
                PremiumPlayerController.OnPlayerBecamePremium += onPlayerBecamePremium;
            }
        }

        private void onPlayerBecamePremium()
        {
            gameObject.SetActive(true);
            PremiumPlayerController.OnPlayerBecamePremium -= onPlayerBecamePremium;
        }
    }
}
