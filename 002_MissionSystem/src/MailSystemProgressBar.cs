/*
 * Shows the container's progress on a slider, with one GoalBarValues entry per goal of the current
 * bar. UpdateProgressBar either snaps the slider to BarFillAmount or animates toward it, then
 * refreshes each goal's reward icon and cumulative target label. When a goal is reached its
 * tweeners play and its circle replaces its amount label; after the bar's final goal the marks are
 * cleared a second later for the next round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CustomExtensions;
using UnityEngine;

public class MailSystemProgressBar : MonoBehaviour
{
	[SerializeField]
	private UISlider         progressBar   = null;
	/// <summary>
	/// Slider units added per second while animating.
	/// </summary>
	[SerializeField]
	private float            progressSpeed = 0;

	[SerializeField]
	[Sprite]
	[Space(10)]
	private string           bronzePiece   = null;
	[SerializeField]
	[Sprite]
	private string           silverPiece   = null;
	[SerializeField]
	[Sprite]
	private string           goldPiece     = null;

	/// <summary>
	/// Widgets and slider segment per goal, in the same order as the current bar's Goals.
	/// </summary>
	[SerializeField]
	[Space(10)]
	private GoalBarValues[]  goals         = null;

	public void UpdateProgressBar(bool needAnimations)
	{
		if (needAnimations)
		{
			StartCoroutine(animateProgressBar());
		}
		else
		{
			progressBar.value = MailSystem.MailSystemContainer.Instance.BarFillAmount(goals);
			updateGoals();
			initBar();
		}
	}

	/// <summary>
	/// Marks finished goals from IGoal: 1 marks goal 0, and 2 marks goals 0 and 1. The tick colour
	/// is goal 0's colour with alpha 1.
	/// </summary>
	private void initBar()
	{
		Color c = new Color(goals[0].TickSprite.color.r,
		                    goals[0].TickSprite.color.g, 
		                    goals[0].TickSprite.color.b, 
		                    1f);

		if (MailSystem.MailSystemContainer.Instance.IGoal != 0)
		{
			goals[0].AmountLabel.gameObject.SetActive(false);
			goals[0].TickSprite.color = c;
			goals[0].CircleSprite.gameObject.SetActive(true);
		}

		if (MailSystem.MailSystemContainer.Instance.IGoal == 2)
		{
			goals[1].AmountLabel.gameObject.SetActive(false);
			goals[1].TickSprite.color = c;
			goals[1].CircleSprite.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Alpha 0 hides every tick while the amount labels return.
	/// </summary>
	private void resetBar()
	{
		Color c = new Color(goals[0].TickSprite.color.r,
		                    goals[0].TickSprite.color.g, 
		                    goals[0].TickSprite.color.b, 
		                    0f);

		for (int i = 0; i < goals.Length; i++)
		{
			goals[i].AmountLabel.gameObject.SetActive(true);
			goals[i].TickSprite.color = c;
			goals[i].CircleSprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Moves the slider each frame until the target; if the target is lower, as when IGoal wraps
	/// back to 0, the loop is skipped and the value is set directly.
	/// </summary>
	private IEnumerator animateProgressBar()
	{
		float nextStep = MailSystem.MailSystemContainer.Instance.BarFillAmount(goals);
		while (progressBar.value < nextStep) // Until the goal's position
		{
			progressBar.value += Time.deltaTime * progressSpeed;
			yield return null;
		}
		
		progressBar.value = nextStep;
		updateGoals();

		// PartialProgress 0 means a goal was just reached; IGoal already points past it, so the
		// finished one is IGoal - 1, or 2 when IGoal wrapped to 0.
		if (MailSystem.MailSystemContainer.Instance.PartialProgress == 0)
		{
			playTweeners(MailSystem.MailSystemContainer.Instance.IGoal == 0 ? 2 : MailSystem.MailSystemContainer.Instance.IGoal-1);
		}
	}

	/// <summary>
	/// Amount labels are running totals: EndValues 3, 5, 7 show 3, 8, 15. A piece icon shows while
	/// the player still needs that piece, else the equivalence icon and converted amount, e.g. 2
	/// pieces at 50 show "x100".
	/// </summary>
	private void updateGoals()
	{
		int i = MailSystem.MailSystemContainer.Instance.IProgressBar;
		int amountAcum = 0;
		for (int j=0; j<goals.Length; j++)
		{
			MailSystem.Goal goal = MailSystem.MailSystemContainer.Instance.Bars[i].Goals[j];

			switch (goal.RewardType)
			{
				case Purchases.CurrencyType.CommonPiece:
				{
					if (PiecesManager.Instance.NeedMorePiecesOfType(Purchases.CurrencyType.CommonPiece))
					{
						goals[j].PieceSprite.spriteName = bronzePiece;
						goals[j].PieceLabel.text        = "x" + goal.RewardAmount;
					}
					else
					{
						int amount = goal.RewardAmount * MailSystem.MailSystemContainer.Instance.Eqs[0].Amount;
						goals[j].PieceSprite.spriteName = MailSystemPanelController.Instance.getIcon(MailSystem.MailSystemContainer.Instance.Eqs[0].Type);
						goals[j].PieceLabel.text        = "x" + amount;
					}
					break;
				}
				case Purchases.CurrencyType.RarePiece:
				{
					if (PiecesManager.Instance.NeedMorePiecesOfType(Purchases.CurrencyType.RarePiece))
					{
						goals[j].PieceSprite.spriteName = silverPiece;
						goals[j].PieceLabel.text        = "x" + goal.RewardAmount;
					}
					else
					{
						int amount = goal.RewardAmount * MailSystem.MailSystemContainer.Instance.Eqs[1].Amount;
						goals[j].PieceSprite.spriteName = MailSystemPanelController.Instance.getIcon(MailSystem.MailSystemContainer.Instance.Eqs[1].Type);
						goals[j].PieceLabel.text        = "x" + amount;
					}
					break;
				}
				case Purchases.CurrencyType.EpicPiece:
				{
					if (PiecesManager.Instance.NeedMorePiecesOfType(Purchases.CurrencyType.EpicPiece))
					{
						goals[j].PieceSprite.spriteName = goldPiece;
						goals[j].PieceLabel.text        = "x" + goal.RewardAmount;
					}
					else
					{
						int amount = goal.RewardAmount * MailSystem.MailSystemContainer.Instance.Eqs[2].Amount;
						goals[j].PieceSprite.spriteName = MailSystemPanelController.Instance.getIcon(MailSystem.MailSystemContainer.Instance.Eqs[2].Type);
						goals[j].PieceLabel.text        = "x" + amount;
					}
					break;
				}
			}

			amountAcum += goal.EndValue;
			goals[j].AmountLabel.text       =  amountAcum.ToString();
		}
	}

	private void playTweeners(int iGoal)
	{
		for (int i=0; i<goals[iGoal].Tweeners.Length; i++)
		{
			goals[iGoal].Tweeners[i].PlayFromBeginning();
		}
		
		goals[iGoal].AmountLabel.gameObject.SetActive(false);
		goals[iGoal].CircleSprite.gameObject.SetActive(true);

		// IGoal back at 0 means the whole bar was just completed.
		if (MailSystem.MailSystemContainer.Instance.IGoal == 0)
		{
			StartCoroutine(waitForTweeners());
		}
	}

	private IEnumerator waitForTweeners()
	{
		yield return new WaitForSeconds(1f);

		resetBar();
	}

	[Serializable]
	public class GoalBarValues
	{
		public UISprite     PieceSprite    = null;
		public UISprite     CircleSprite   = null;
		public UISprite     TickSprite     = null;
		public UILabel      PieceLabel     = null;
		public UILabel      AmountLabel    = null;
		[Range(0f, 1f)]
		public float        InitPos        = 0;
		[Range(0f, 1f)]
		public float        EndPos         = 0;
		public UITweener[]  Tweeners       = null;
	}
}
