/*
 * Flight skill. Activation raises the race speed multiplier, enables the optional reactor visuals,
 * plays a sound and starts the player's flight. It then schedules the pattern system to leave the
 * next pattern empty. Air patterns are allowed from Start until this component is destroyed. Both
 * cancel and normal finish go through reset, which unsubscribes from the static reactor-stopped
 * event and restores the speed multiplier.
 */
using AlleTro.Timer;
using UnityEngine;

public class ReactorSkill : VehicleSkill
{
	[SerializeField]
	private AnimationCurve reactorStartRotation;
	[SerializeField]
	private AnimationCurve reactorFallRotation;
	[SerializeField]
	private float maxRotation;
	[SerializeField]
	private float playerHeightWhenUsingReactor;
	[SerializeField]
	private float timeUntillPlayerReachesMaxHeight;
	[SerializeField]
	private string reactorAudioName;
    [SerializeField]
    private float raceSpeedMultiplier = 2;
	
    private Controller player;
    private PlayerReactorController reactorController;

    public override void ActivateSkill()
    {
        base.ActivateSkill();
        
        GameAttribute.Instance.SetSpeedMultiplier(raceSpeedMultiplier);
        
        if (reactorController != null)
        {
            reactorController.EnableReactor();
        }
        
        // Subscribed on each activation and removed only in reset, so a path that skips reset
        // leaves this handler on the static event.
        Controller.OnReactorStopped += onReactorStopped;

        SoundManager.Instance.Play(reactorAudioName);

        // Flight time excludes the climb. For example, a 10 s skill with a 2 s climb flies for 8
        // s, and the end pattern is prepared at 4.8 s.
        player.StartFlying(reactorStartRotation, reactorFallRotation, maxRotation, DurationInSeconds - timeUntillPlayerReachesMaxHeight, playerHeightWhenUsingReactor, timeUntillPlayerReachesMaxHeight);
        // 60% of flight duration to end pattern
        TimerManager.Instance.AddGameplayTimer((DurationInSeconds - timeUntillPlayerReachesMaxHeight) * .6f,prepareReactorEndPattern,this,false);
    }
    protected override void Start()
    {
        base.Start();
        player = GetComponent<Controller>();

        reactorController = player.GetComponent<PlayerReactorController>();

        PatternSystem.Instance.AirPatternInstantiationAllowed = true;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        PatternSystem.Instance.AirPatternInstantiationAllowed = false;
    }

    protected void reset()
    {
        Controller.OnReactorStopped -= onReactorStopped;
        GameAttribute.Instance.ResetSpeedMultiplier();
    }

    protected override void cancel()
    {
        base.cancel();
        reset();
    }

    protected override void onSkillFinished()
    {
        reset();
        player.SetCharacterToGround();
        base.onSkillFinished();
    }

    void onReactorStopped()
    {
        // Restores normal speed as soon as the controller reports the reactor stopped,
        // independently of reset.
        GameAttribute.Instance.ResetSpeedMultiplier();
        if (reactorController != null)
        {
	        reactorController.DisableReactor();
        }
    }

    void prepareReactorEndPattern()
    {
        PatternSystem.Instance.SetNextPatternEmpty();
    }
}
