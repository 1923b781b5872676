/*
 * Holds the mail system's shared state in one lazily created instance: the offer slots, the reward
 * bars with their goals, the reward odds, the piece-to-reward equivalences, the cooldowns and the
 * position within the bars. InitMailSystem copies bars, odds, equivalences and cooldowns from
 * GSMailSystem.Instance, and GetNewMailSystem appends fresh offers and resets the position.
 * IncrementProgress advances the position and pays each goal's reward as it is reached.
 * BarFillAmount turns the same position into a slider value for the progress bar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MailSystem
{
	public class MailSystemContainer
	{
		/// <summary>
		/// Offer slots, indexed by the same index that offer controllers pass to SaveState; the XML
		/// storage loads and saves them in this order.
		/// </summary>
		public List<MailSystemOffer> Offers;
		public List<MailSystemBar> Bars;
		public List<MailSystemProbs> Probs;
		public List<MailSystemEquivalence> Eqs;

		/// <summary>
		/// Steps counted toward the current goal; reset to zero each time that goal's EndValue is
		/// reached.
		/// </summary>
		public int PartialProgress;
		/// <summary>
		/// IProgressBar indexes Bars and IGoal indexes that bar's Goals; with PartialProgress they
		/// are the position the XML storage saves.
		/// </summary>
		public int IProgressBar;
		public int IGoal;

		/// <summary>
		/// Seconds added to an offer's start time by the offer controller: the cancel cooldown
		/// after a skip, the accept cooldown after a claim.
		/// </summary>
		public int CancelCoolDown;
		public int AcceptCoolDown;

		/// <summary>
		/// Created on the first read of Instance; the private constructor keeps it the only
		/// instance.
		/// </summary>
		private static MailSystemContainer instance;

		private MailSystemContainer()
		{
			Offers = new List<MailSystemOffer>();
			Bars = new List<MailSystemBar>();
			Probs = new List<MailSystemProbs>();
			Eqs = new List<MailSystemEquivalence>();
		}

		public static MailSystemContainer Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new MailSystemContainer();
				}

				return instance;
			}
		}

		/// <summary>
		/// Appends rather than replaces, so it expects an empty offer list; status None makes each
		/// offer controller draw a new reward when it initializes.
		/// </summary>
		public void GetNewMailSystem(int numOffers)
		{
			for (int i=0; i<numOffers; i++)
			{
				AddOffer(new MailSystemOffer(MailSystemOfferController.OfferStatus.None, OfferRewardType.Coin, -1, DateTime.UtcNow));
			}
			IProgressBar = 0;
			IGoal = 0;
			PartialProgress = 0;
		}

		public void AddOffer(MailSystemOffer offer)
		{
			Offers.Add(offer);
		}

		/// <summary>
		/// Appends to the lists, so each call adds another copy of every bar, odds row and
		/// equivalence.
		/// </summary>
		public void InitMailSystem()
		{
			for (int i=0; i<GSMailSystem.Instance.Bars.Count; i++)
			{
				MailSystemBar bar = new MailSystemBar(GSMailSystem.Instance.Bars[i].EndValues.Length,
				                                      GSMailSystem.Instance.Bars[i].EndValues, 
				                                      GSMailSystem.Instance.Bars[i].RewardTypes, 
				                                      GSMailSystem.Instance.Bars[i].RewardAmounts
				);
				Bars.Add(bar);
			}
			
			// Amount[j] and Probs[j] are copied as pairs, so each config row's Probs list must be
			// at least as long as its Amount list.
			for (int i=0; i<GSMailSystem.Instance.Probs.Count; i++)
			{
				MailSystemProbs prob = new MailSystemProbs(i, GSMailSystem.Instance.Probs[i].RewardProb);
				Probs.Add(prob);
				
				for (int j=0; j<GSMailSystem.Instance.Probs[i].Amount.Count; j++)
				{
					Probs[i].Amount.Add(GSMailSystem.Instance.Probs[i].Amount[j]);
					Probs[i].Probs.Add(GSMailSystem.Instance.Probs[i].Probs[j]);
				}
			}
			
			// Order matters: IncrementProgress and the progress bar read entry 0 for common, 1 for
			// rare and 2 for epic pieces.
			for (int i=0; i<GSMailSystem.Instance.Eqs.Count; i++)
			{
				MailSystemEquivalence eq = new MailSystemEquivalence(GSMailSystem.Instance.Eqs[i].Type,
				                                                     GSMailSystem.Instance.Eqs[i].Amount);
				Eqs.Add(eq);
			}
			
			CancelCoolDown = GSMailSystem.Instance.CancelCoolDown;
			AcceptCoolDown = GSMailSystem.Instance.AcceptCoolDown;
		}

		/// <summary>
		/// Example with goal EndValues 3, 5, 7: the third call reaches goal 0, pays it, resets
		/// PartialProgress to 0 and sets IGoal to 1; five more calls reach goal 1.
		/// </summary>
		public void IncrementProgress()
		{
			PartialProgress++;
			
			if (PartialProgress == Bars[IProgressBar].Goals[IGoal].EndValue)
			{
				// The player gets the pieces while more of that type are still needed; otherwise
				// the amount is converted through the matching equivalence. Reward types other
				// than the three pieces pay nothing in the else branch.
				if (PiecesManager.Instance.NeedMorePiecesOfType(Bars[IProgressBar].Goals[IGoal].RewardType))
				{
					PiecesManager.Instance.AddPiecesOfType(Bars[IProgressBar].Goals[IGoal].RewardType, Bars[IProgressBar].Goals[IGoal].RewardAmount, "MailSystem");
				}
				else
				{
					switch (Bars[IProgressBar].Goals[IGoal].RewardType)
					{
						case Purchases.CurrencyType.CommonPiece:
						{
							giveEquivalentReward(Eqs[0], Bars[IProgressBar].Goals[IGoal].RewardAmount);
							break;
						}
						case Purchases.CurrencyType.RarePiece:
						{
							giveEquivalentReward(Eqs[1], Bars[IProgressBar].Goals[IGoal].RewardAmount);
							break;
						}
						case Purchases.CurrencyType.EpicPiece:
						{
							giveEquivalentReward(Eqs[2], Bars[IProgressBar].Goals[IGoal].RewardAmount);
							break;
						}
					}
				}
				
				PartialProgress = 0;
				IGoal ++;
				
				// Finishing the last goal wraps IGoal to 0 and moves to the next bar; on the last
				// bar IProgressBar stays put, so that bar repeats.
				if (IGoal == Bars[IProgressBar].Goals.Count)
				{
					IGoal = 0;
					
					if (IProgressBar < Bars.Count - 1)
					{
						IProgressBar++;
					}
				}
			}
		}

		/// <summary>
		/// Pays eq.Amount per piece, e.g. 3 pieces at an equivalence of 50 coins add 150 coins;
		/// types not listed pay nothing.
		/// </summary>
		private void giveEquivalentReward(MailSystemEquivalence eq, int amountPieces)
		{
			switch (eq.Type)
			{
				case OfferRewardType.Nitro:
				{
					ShopCharacter.Instance.AddImpulses(eq.Amount * amountPieces);
					break;
				}
				case OfferRewardType.Shield:
				{
					ShopCharacter.Instance.AddShields(eq.Amount * amountPieces);
					break;
				}
				case OfferRewardType.Multiplier:
				{
					ShopCharacter.Instance.AddFullMultipliers(eq.Amount * amountPieces);
					break;
				}
				case OfferRewardType.Coin:
				{
					ShopCharacter.Instance.AddCoins(eq.Amount * amountPieces, "MailSystem");
					break;
				}
				case OfferRewardType.Buck:
				{
					ShopCharacter.Instance.AddBucks(eq.Amount * amountPieces, "MailSystem");
					break;
				}
				case OfferRewardType.Token:
				{
					TokensManager.Instance.AddTokens(eq.Amount * amountPieces, "MailSystem");
					break;
				}
			}
		}

		/// <summary>
		/// Linear interpolation inside the current goal's segment: InitPos 0, EndPos 0.3, EndValue
		/// 5 and PartialProgress 2 give 0 + 0.3 / 5 * 2 = 0.12.
		/// </summary>
		public float BarFillAmount(MailSystemProgressBar.GoalBarValues[] barValues)
		{
			return barValues[IGoal].InitPos + (barValues[IGoal].EndPos - barValues[IGoal].InitPos)/Bars[IProgressBar].Goals[IGoal].EndValue * PartialProgress;
		}
	}
}
