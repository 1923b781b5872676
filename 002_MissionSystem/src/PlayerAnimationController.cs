/*
 * A wrapper around an optional Animator. Every public method does nothing when no Animator is
 * assigned. Otherwise each one sets a trigger, bool or float parameter named by the constants
 * below, or changes playback. Pause and Resume toggle the Animator component rather than its
 * speed, so a nitro speed change is kept across a pause.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;



public class PlayerAnimationController : MonoBehaviour
{

    [SerializeField]
    Animator animatorController;

	/// <summary>
	/// These strings must match the parameter names in the Animator controller. Note the casing:
	/// Flashlight uses "FlashLight" and TakeOff uses "Takeoff".
	/// </summary>
	const string MenuIdle = "MenuIdle";
	const string Run = "Run";
	const string Jump = "Jump";
	const string Fall = "Fall";
    const string Hit = "Hit";
	const string Dead = "Dead";
	const string SwapLeft = "SwapLeft";
	const string SwapRight = "SwapRight";
	const string Flashlight = "FlashLight";
    const string TakeOff = "Takeoff";
    const string Speed = "Speed";

    /// <summary>
    /// The base playback speed, captured in Start. Nitro methods compare against it to tell whether
    /// the boost is already applied.
    /// </summary>
    private float animatorSpeed;

	void Start()
	{
        if (animatorController != null)
        {
            animatorSpeed = animatorController.speed;
        }
	}

	public void Pause()
	{
		if (animatorController == null)
			return;
		animatorController.enabled = false;
	}

	public void Resume()
	{
		if (animatorController == null)
			return;
		animatorController.enabled = true;
	}

    /// <summary>
    /// NaN serves as the no-argument marker. When called without a value, the Speed parameter
    /// follows the current race speed.
    /// </summary>
    public void UpdateSpeed(float speedValue = Single.NaN)
	{
		if (animatorController == null)
			return;

        if (Single.IsNaN(speedValue))
        {
            animatorController.SetFloat(Speed, GameAttribute.Instance.CurrentRaceSpeed);
        }
        else
        {
            animatorController.SetFloat(Speed, speedValue);
        }
       
	}

    public void NitroSpeed()
    {
        // Scales only from the base speed, so repeated calls do not stack: a base of 1 becomes 1.5
        // once.
        if (animatorController != null && animatorSpeed == animatorController.speed)
		{
			animatorController.speed *= 1.5f;
		}
    }

    public void CancelNitroSpeed()
    {
        // Undoes the 1.5 factor only while above the base speed, so 1.5 goes back to 1.
        if (animatorController != null && animatorSpeed < animatorController.speed)
		{
			animatorController.speed /= 1.5f;
		}
    }

	public void PlayMenuIdleAnimation()
	{
		if (animatorController == null)
			return;
		// Clears a pending Run trigger so it is not consumed after the switch to the menu idle
		// state.
		animatorController.ResetTrigger(Run);
		animatorController.SetTrigger(MenuIdle);
	}

	public void PlayRunAnimation()
	{
		if (animatorController == null)
			return;
		animatorController.SetTrigger(Run);
	}

	public void PlaySwapRightAnimation()
	{
		if (animatorController == null)
			return;
		animatorController.SetTrigger(SwapRight);
	}

	public void PlaySwapLeftAnimation()
	{
		if (animatorController == null)
			return;
		animatorController.SetTrigger(SwapLeft);
	}

	public void PlayJumpAnimation()
	{
		if (animatorController == null)
			return;
		animatorController.SetTrigger(Jump);
	}

	public void PlayFallAnimation()
	{
		if (animatorController == null)
			return;
		animatorController.SetTrigger(Fall);
	}

	public void PlayHitAnimation()
	{
		if (animatorController == null)
			return;
		animatorController.SetTrigger(Hit);
	}

	public void PlayDeadAnimation()
	{
		if (animatorController == null)
			return;
		animatorController.SetTrigger(Dead);
	}

	public void EnableFlashLight()
	{
		if (animatorController == null)
			return;
		animatorController.SetBool(Flashlight, true);
	}
	public void DisableFlashLight()
	{
		if (animatorController == null)
			return;
		animatorController.SetBool(Flashlight, false);
	}

    public void PlayTakeOffAnimation() {
       if (animatorController == null)
			return;
		animatorController.SetTrigger(TakeOff);
    }
}
