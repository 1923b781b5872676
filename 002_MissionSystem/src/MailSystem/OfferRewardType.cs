/*
 * Enumerates the seven reward kinds an offer in the MailSystem namespace can carry.
 */
namespace MailSystem
{
    public enum OfferRewardType
    {
         Nitro,
         Multiplier,
         Shield,
         Coin,
         Buck,
         Token,
         Question
    }
}
