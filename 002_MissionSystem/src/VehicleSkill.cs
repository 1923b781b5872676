/*
 * Base for vehicle skills that run in one of two modes. In Duration mode, a gameplay timer runs
 * the skill, and when it ends the cooldown starts. In Charges mode, each use spends a charge and
 * starts a short between-charge timer, and spending the last charge starts the full cooldown. When
 * the cooldown ends, the charges refill and OnSkillRecharged fires. All timers are registered with
 * this component as owner, so cancel can drop them together; it runs on every
 * GameController.OnPlay and on destroy.
 */
using System;
using System.Collections.Generic;
using AlleTro;
using AlleTro.Timer;
using UnityEngine;

public abstract class VehicleSkill : MonoBehaviour
{
    public enum UseType
    {
        Charges,
        Duration
    }

    [SerializeField] private string analyticsId;
    [SerializeField] protected float durationInSeconds;
    [SerializeField] protected int maxChargesCount;
    [SerializeField] protected float cooldownBetweenChargesInSeconds;
    [SerializeField] protected float cooldownInSeconds;
    [SerializeField, Sprite] protected string iconName;
    [SerializeField] protected UseType useType;

    public Action OnSkillFinished = () => { };
    public Action OnSkillRecharged = () => { };
    public Action OnChargeAvailable = () => { };

    protected TimerManager timerManager;
    protected Timer durationTimer;
    protected Timer cooldownTimer;
    protected Timer chargeCooldownTimer;

    /// <summary>
    /// Refilled to maxChargesCount only by cancel and onSkillRecharged.
    /// </summary>
    protected int currenChargesCount;

    public string IconName { get { return iconName; } }
    /// <summary>
    /// With no timer, the property reports the full duration, so a display reads it as a full bar.
    /// </summary>
    public float SkillActiveRemainingTime { get { return durationTimer == null ? DurationInSeconds : durationTimer.RemainingTime; } }
    /// <summary>
    /// This also reports the full cooldown once onSkillRecharged has cleared the timer.
    /// </summary>
    public float CooldownRemainingTime { get { return cooldownTimer == null ? CooldownInSeconds : cooldownTimer.RemainingTime; } }
    public int CurrentChargesCount { get { return currenChargesCount; } }
    public float CooldownInSeconds { get { return cooldownInSeconds; } }
    public float DurationInSeconds { get { return durationInSeconds; } }
    public UseType Type { get { return useType; } }

    public virtual void ActivateSkill()
    {
        if(useType == UseType.Duration)
        {
            durationTimer = TimerManager.Instance.AddGameplayTimer(DurationInSeconds, onSkillFinished, this);
        }
        else
        {
            // This is a pre-decrement. With three charges, the uses taking it to 2 and 1 start the
            // between-charge timer, and the use taking it to 0 starts the full cooldown.
            if(--currenChargesCount == 0)
            {
                onSkillFinished();
            }
            else
            {
                chargeCooldownTimer = timerManager.AddGameplayTimer(cooldownBetweenChargesInSeconds, onChargeAvailable, this);
            }
        }

        // The analytics label is the level string plus the save-me count. The vehicle id gets a
        // "try" suffix during a trial period.
        string level = BossManager.Instance.gameLavelAsString + "_" + GameAttribute.Instance.saveMeCount;
        string vehicle = ShopCharacter.Instance.GetSelectedVehicleData().ReferenceId + (ShopBannerController.TrialPeriodEnabled ? "try" : string.Empty);
        string idContent = vehicle + "_" + analyticsId;

        List<string> extraParams = new List<string>();
        extraParams.Add(PlayerProgressionController.Instance.Player.Level.ToString());
        extraParams.Add(Singleton<SpreadsheetsManager>.Instance.DataVersion);
        extraParams.Add(GameData.RacesCount.ToString());

        Bridge.logEventGoogleAnalytics("IUsed", level, idContent, extraParams);
    }

    protected virtual void Start()
    {
        timerManager = TimerManager.Instance;

        // Starting a new play resets the skill through cancel.
        GameController.OnPlay += cancel;
    }

    protected virtual void OnDestroy()
    {
        cancel();

        GameController.OnPlay -= cancel;
    }

    private void onChargeAvailable()
    {
        chargeCooldownTimer = null;
        OnChargeAvailable();
    }

    protected virtual void onSkillFinished()
    {
        // In Duration mode the cooldown starts only after the active time ends, so the skill is
        // unavailable for duration plus cooldown.
        cooldownTimer = TimerManager.Instance.AddGameplayTimer(CooldownInSeconds, onSkillRecharged, this);

        OnSkillFinished();
    }

    protected virtual void onSkillRecharged()
    {
        cooldownTimer = null;
        currenChargesCount = maxChargesCount;

        OnSkillRecharged();
    }

    protected virtual void cancel()
    {
        // Clearing the references makes the remaining-time properties report full values again.
        cooldownTimer = null;
        durationTimer = null;
        chargeCooldownTimer = null;

        // timerManager is null only before Start has run.
        if(timerManager != null)
        {
            timerManager.RemoveAllTimersFrom(this);
        }
        currenChargesCount = maxChargesCount;
    }
}
