/*
 * Defines the mail system's typed data: an offer's saved state, reward bars made of goals,
 * per-type probability tables and currency equivalences. MailSystemBar takes the same three
 * parallel arrays that GSMailSystemBar holds and turns reward names into piece currency types.
 * MailSystemProbs turns a numeric index into an offer reward type.
 */
using System;
using Purchases;

namespace MailSystem
{
	/// <summary>
	/// Mail system offer.
	/// </summary>
	public class MailSystemOffer
	{
		// Public attributes
        public int Amount;
        public DateTime StartTime;
        public OfferRewardType RewardType;
        public MailSystemOfferController.OfferStatus Status;
		
		#region Constructor's methods
		
		public MailSystemOffer(MailSystemOfferController.OfferStatus status, OfferRewardType rewardType, int amount, DateTime startTime)
		{
            // The constructor goes through SaveState, so constructing an offer and later re-saving
            // it set the same four fields.
            SaveState(status, rewardType, amount, startTime);
		}
		
		public void SaveState(MailSystemOfferController.OfferStatus status, OfferRewardType rewardType, int amount, DateTime startTime)
		{
			Status = status;
            RewardType = rewardType;
            Amount = amount;
            StartTime = startTime;
		}
		#endregion
	}

    /// <summary>
    /// Represents a goal of a bar.
    /// </summary>
    public class Goal
    {
        public int EndValue;
        public CurrencyType RewardType;
        public int RewardAmount;

        /// <summary>
        /// Maps piece rarity to a short analytics code: common gives P1, rare P2 and epic P3; any
        /// other currency gives P0.
        /// </summary>
        public string AnalyticsType()
        {
            switch (RewardType)
            {
                case CurrencyType.CommonPiece:
                    return "P1";
                case CurrencyType.RarePiece:
                    return "P2";
                case CurrencyType.EpicPiece:
                    return "P3";
                default:
                    return "P0";
            }
        }
    }

    public class MailSystemBar
    {
        public System.Collections.Generic.List<Goal> Goals;

        /// <summary>
        /// Reads the first numGoals entries of each array, so every array must be at least that
        /// long.
        /// </summary>
        public MailSystemBar(int numGoals, int[] endValues, string[] rewardTypes, int[] rewardAmounts)
        {
            Goals = new System.Collections.Generic.List<Goal>();
            for (int i = 0; i < numGoals; i++)
			{
                Goal newBar = new Goal();
                newBar.EndValue = endValues[i];
                newBar.RewardAmount = rewardAmounts[i];

                // A name other than the three listed leaves RewardType at the enum's default
                // value.
                switch (rewardTypes[i])
                {
                    case ("Normal"):
                        newBar.RewardType = CurrencyType.CommonPiece;
                        break;
                    case ("Especial"):
                        newBar.RewardType = CurrencyType.RarePiece;
                        break;
                    case ("Premium"):
                        newBar.RewardType = CurrencyType.EpicPiece;
                        break;
                }
                
                Goals.Add(newBar);
			}
            
        }
    }

    public class MailSystemProbs
    {
        public OfferRewardType Type;
        public int RewardProb;
        public System.Collections.Generic.List<int> Amount;
        public System.Collections.Generic.List<int> Probs;

        public MailSystemProbs(int type, int rewardProb)
        {
            // Indexes 0 to 5 map in order to Nitro, Shield, Multiplier, Coin, Buck and Token; any
            // other index leaves Type at the enum's default value.
            switch(type)
            {
                case (0):
                    Type = OfferRewardType.Nitro;
                    break;
                case (1):
                    Type = OfferRewardType.Shield;
                    break;
                case (2):
                    Type = OfferRewardType.Multiplier;
                    break;
                case (3):
                    Type = OfferRewardType.Coin;
                    break;
                case (4):
                    Type = OfferRewardType.Buck;
                    break;
                case (5):
                    Type = OfferRewardType.Token;
                    break;
            }

            RewardProb = rewardProb;
            // Both lists start empty, so callers can append to them without a null check.
            Amount = new System.Collections.Generic.List<int>();
            Probs = new System.Collections.Generic.List<int>();
        }
    }

    public class MailSystemEquivalence
    {
        public OfferRewardType Type;
        public int Amount;

        public MailSystemEquivalence(OfferRewardType type, int amount)
        {
            Type = type;
            Amount = amount;
        }
    }
}
