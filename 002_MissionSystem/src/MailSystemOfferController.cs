/*
 * Drives one offer slot on screen as a small state machine held in the status field, copying its
 * state into the shared container's offer at the same index after each status change. Init
 * restores a saved offer: a None slot draws a random reward from the container's odds, and the
 * other statuses rebuild buttons, timer and sprite. SetStartTimerStatus stamps a new start time,
 * and SetShowTimerStatus shows the countdown and registers a once-per-second global timer that
 * draws a new reward when the cooldown ends. The button click properties let an owner attach
 * handlers.
 */
using System;
using AlleTro.Timer;
using UnityEngine;
using MailSystem;

public class MailSystemOfferController : MonoBehaviour
{
	[SerializeField]
	private UIButton           freeButton    = null;
	[SerializeField]
	private UIButton           skipButton    = null;
	[SerializeField]
	private UIButton           claimButton   = null;
	
	[SerializeField]
	private GameObject         timerContainer = null;
	[SerializeField]
	private UILabel            timerLabel     = null;
	
	[SerializeField]
	private UISprite           rewardSprite   = null;
	[SerializeField]
	private UISprite           rewardSpriteShadow   = null;

	[SerializeField]
	private UITweener[]        tweeners       = null;

	private OfferStatus        status;
	private OfferRewardType    rewardType;
	private int                amount;
	private DateTime           startTime;
	/// <summary>
	/// Start time plus the cooldown that matches the timer status; only set for the two timer
	/// statuses.
	/// </summary>
	private DateTime           nextRewardTime;

	/// <summary>
	/// Slot index kept for updateRewardTimer, which receives no arguments.
	/// </summary>
	private int                iButton;

	public UIButton FreeButton
	{
		get{ return freeButton; }
	}

	public UIButton SkipButton
	{
		get{ return skipButton; }
	}

	public UIButton ClaimButton
	{
		get{ return claimButton; }
	}

	public UITweener[] Tweeners
	{
		get { return tweeners; }
	}

	public OfferStatus Status
	{
		get{ return status; }
	}

	public OfferRewardType RewardType
	{
		get{ return rewardType; }
	}

	public int Amount
	{
		get{ return amount; }
	}

	/// <summary>
	/// EventDelegate.Set replaces the button's existing handlers rather than adding another one.
	/// </summary>
	public EventDelegate.Callback OnFreeButtonClick
	{
		set
		{
			EventDelegate.Set(freeButton.onClick, value);
		}
	}

	public EventDelegate.Callback OnSkipButtonClick
	{
		set
		{
			EventDelegate.Set(skipButton.onClick, value);
		}
	}

	public EventDelegate.Callback OnClaimButtonClick
	{
		set
		{
			EventDelegate.Set(claimButton.onClick, value);
		}
	}

	/// <summary>
	/// Saved fields are copied before the switch so the status handlers use them; ShowingReward
	/// keeps the saved reward instead of drawing a new one.
	/// </summary>
	public void Init(MailSystemOffer offer, int index)
	{
		status     = offer.Status;
		rewardType = offer.RewardType;
		amount     = offer.Amount;
		startTime  = offer.StartTime;

		switch (status)
		{
			case OfferStatus.None:
			{
				GenerateReward(index);
				break;
			}
			case OfferStatus.ShowingReward:
			{
				SetShowingRewardStatus(index);
				break;
			}
			case OfferStatus.ShowingTimerBecauseClaim:
			{
				SetShowTimerStatus(index, false);
				break;
			}
			case OfferStatus.ShowingTimerBecauseSkip:
			{
				SetShowTimerStatus(index, true);
				break;
			}
			case OfferStatus.WaitingForClaim:
			{
				SetWaitingForClaimStatus(index);
				break;
			}
		}

		// The timer branches already computed this; for other statuses it leaves nextRewardTime
		// unchanged.
		calculateNextRewardTime();
		
		// A slot in a timer status keeps the question mark its timer shows.
		if (status != OfferStatus.ShowingTimerBecauseClaim && status != OfferStatus.ShowingTimerBecauseSkip)
		{
			findRewardSprite();
		}
	}

	private void calculateNextRewardTime()
	{
		if (status == OfferStatus.ShowingTimerBecauseSkip)
		{
			nextRewardTime = startTime.AddSeconds(MailSystemContainer.Instance.CancelCoolDown);
		}
		else if (status == OfferStatus.ShowingTimerBecauseClaim)
		{
			nextRewardTime = startTime.AddSeconds(MailSystemContainer.Instance.AcceptCoolDown);
		}
	}
	
	private void findRewardSprite()
	{
		rewardSprite.spriteName = MailSystemPanelController.Instance.getIcon(rewardType);
		rewardSpriteShadow.spriteName = MailSystemPanelController.Instance.getShadowIcon(rewardType);
	}

	public void SetShowingRewardStatus(int index)
	{
		status = OfferStatus.ShowingReward;

		findRewardSprite();

		freeButton.gameObject.SetActive(true);
		skipButton.gameObject.SetActive(true);
		claimButton.gameObject.SetActive(false);

		timerContainer.gameObject.SetActive(false);

		rewardSprite.gameObject.SetActive(true);

		SaveState(index);
	}

	/// <summary>
	/// Two independent rolls in 0..99: the first adds RewardProb values until the sum exceeds it,
	/// picking the type; the second does the same over that type's amount odds. Example: RewardProb
	/// 50, 30, 20 and randomType 65 give sums 50 then 80, so row 1. The loops end only on a match,
	/// so each odds list must sum above the roll.
	/// </summary>
	public void GenerateReward(int index)
	{
		int randomType   = UnityEngine.Random.Range(0, 100);
		int randomAmount = UnityEngine.Random.Range(0, 100);

		int sumTypes     = 0;
		int sumAmounts   = 0;

		bool found       = false;

		int i            = 0;

		while (!found)
		{
			sumTypes += MailSystemContainer.Instance.Probs[i].RewardProb;

			if (randomType < sumTypes)
			{
				rewardType = MailSystemContainer.Instance.Probs[i].Type;
				int j = 0;
				while (!found)
				{
					sumAmounts += MailSystemContainer.Instance.Probs[i].Probs[j];

					if (randomAmount < sumAmounts)
					{
						found  = true;
						amount = MailSystemContainer.Instance.Probs[i].Amount[j];
					}

					j++;
				}
			}

			i++;
		}

		SetShowingRewardStatus(index);
	}

	public void SetWaitingForClaimStatus(int index)
	{
		status = OfferStatus.WaitingForClaim;

		freeButton.gameObject.SetActive(false);
		skipButton.gameObject.SetActive(false);
		claimButton.gameObject.SetActive(true);

		timerContainer.gameObject.SetActive(false);

		SaveState(index);
	}

	/// <summary>
	/// Used when restoring a saved timer: it keeps the saved start time, so time passed while the
	/// app was closed counts. The label shows minutes and two-digit seconds, e.g. 125 seconds left
	/// gives "2m05s".
	/// </summary>
	public void SetShowTimerStatus(int index, bool skip)
	{
		if (skip)
		{
			status = OfferStatus.ShowingTimerBecauseSkip;
		}
		else
		{
			status = OfferStatus.ShowingTimerBecauseClaim;
		}

		calculateNextRewardTime();

		freeButton.gameObject.SetActive(false);
		skipButton.gameObject.SetActive(false);
		claimButton.gameObject.SetActive(false);

		timerContainer.gameObject.SetActive(true);

		rewardSprite.spriteName = MailSystemPanelController.Instance.getIcon(OfferRewardType.Question);
		rewardSpriteShadow.spriteName = MailSystemPanelController.Instance.getShadowIcon(OfferRewardType.Question);

		TimeSpan totalTimeToWait = nextRewardTime - DateTime.UtcNow;
		timerLabel.text = string.Format("{0}m{1:D2}s", totalTimeToWait.Minutes, totalTimeToWait.Seconds);

		iButton = index;

		TimerManager.Instance.AddGlobalTimer(1f, updateRewardTimer, this, true);

		SaveState(index);
	}

	/// <summary>
	/// Begins a fresh cooldown from now; unlike SetShowTimerStatus it registers no timer and sets
	/// no label text.
	/// </summary>
	public void SetStartTimerStatus(int index, bool skip)
	{
		if (skip)
		{
			status = OfferStatus.ShowingTimerBecauseSkip;
		}
		else
		{
			status = OfferStatus.ShowingTimerBecauseClaim;
		}

		startTime = DateTime.UtcNow;
		calculateNextRewardTime();
		
		freeButton.gameObject.SetActive(false);
		skipButton.gameObject.SetActive(false);
		claimButton.gameObject.SetActive(false);
		
		timerContainer.gameObject.SetActive(true);

		rewardSprite.spriteName = MailSystemPanelController.Instance.getIcon(OfferRewardType.Question);
		rewardSpriteShadow.spriteName = MailSystemPanelController.Instance.getShadowIcon(OfferRewardType.Question);

		SaveState(index);
	}

	/// <summary>
	/// Once the cooldown is over, a new reward is drawn for the stored slot and this object's
	/// timers are removed so the callback stops.
	/// </summary>
	private void updateRewardTimer()
	{
		if (IsNextRewardTime())
		{
			GenerateReward(iButton);
			TimerManager.Instance.RemoveAllTimersFrom(this);
		}
		else
		{
			TimeSpan difference = nextRewardTime - DateTime.UtcNow;
			timerLabel.text = string.Format("{0}m{1:D2}s", difference.Minutes, difference.Seconds);
		}
	}

	/// <summary>
	/// index must be valid in the container's Offers list.
	/// </summary>
	public void SaveState(int index)
	{
		MailSystemContainer.Instance.Offers[index].SaveState(status, rewardType, amount, startTime);
	}

	/// <summary>
	/// Strictly later: at exactly nextRewardTime the reward is not yet due.
	/// </summary>
	public bool IsNextRewardTime()
	{
		if (DateTime.UtcNow > nextRewardTime)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public enum OfferStatus
	{
		None,
		ShowingReward,
		ShowingTimerBecauseClaim,
		ShowingTimerBecauseSkip,
		WaitingForClaim
	}
}
