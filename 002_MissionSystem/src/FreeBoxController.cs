/*
 * Rations free safes to at most maxFreeBoxes per reset period, with a wait between uses. GameData
 * stores the state as a count, the last use time and the period start, in ticks.
 * CheckFreeSafeAvailability first resets the count when the period has ended. It then either shows
 * the free alert and text on bottom bar slot 2, or shows a countdown and starts a timer that calls
 * updateFreeSafeTimer until a box becomes available. On iOS and Android a free box goes through a
 * rewarded ad; on other platforms UseFreeBox runs at once.
 */
using AlleTro.Timer;
using System;
using UnityEngine;

public class FreeBoxController : MonoBehaviour
{
    public int maxFreeBoxes;
    public int freeBoxWaitPeriod; //minutos
    public int freeBoxResetPeriod; //horas
    /// <summary>
    /// Initialized with an empty delegate so invoking it needs no null check; Awake adds
    /// EnableFreeSafeState to it.
    /// </summary>
    public static Action OnGachaSectionActivation = () => {};

    private ConfirmationPopUpInfo videoNotAvailable;
    public ConfirmationPopUpInfo VideoNotAvailable {get { return this.videoNotAvailable; }}


    /// <summary>
    /// Set by the latest Awake; static callers reach the component through it.
    /// </summary>
    private static FreeBoxController instance;
    public static FreeBoxController Instance { get { return instance; } }

    private void Awake()
    {
        instance = this;
        GUIManager.OnClosingPopUp += onPopUpClosed;
        GUIManager.OnPanelActivation += onPanelActivation;
        OnGachaSectionActivation += EnableFreeSafeState;
    }

    private void OnDestroy()
    {
        GUIManager.OnClosingPopUp -= onPopUpClosed;
        GUIManager.OnPanelActivation -= onPanelActivation;
        OnGachaSectionActivation -= EnableFreeSafeState;
    }

    private void EnableFreeSafeState()
    {
        CheckFreeSafeAvailability();
        // Start turns this text off, and only this method turns it back on, once the Gacha section
        // has been entered.
        Singleton<GUIManager>.Instance.BottomBar.FreeSafeText.enabled = true;
    }

    private void Start()
    {
        videoNotAvailable = new ConfirmationPopUpInfo(false);
        videoNotAvailable.Title = TranslationsManager.Instance.GetTranslationWithFullId("TEXTOS/TEXTO_27");
        videoNotAvailable.Text = TranslationsManager.Instance.GetTranslationWithFullId("TEXTOS/TEXTO_28");
        // Confirming the pop-up resumes the Save Me panel if it is open, so the same pop-up also
        // serves a Save Me ad.
        videoNotAvailable.ConfirmCallback = saveMeCallback;

        Singleton<GUIManager>.Instance.BottomBar.FreeSafeText.enabled = false;
    }

    private void saveMeCallback()
    {
        if (Singleton<GUIManager>.Instance.IsPanelActive("Save Me"))
        {
            SaveMePanelController.Instance.ResumeSaveMe();
        }
    }    

    private void onPanelActivation(string panelId)
    {
        if (panelId == "Buy Box")
        {
            CheckFreeSafeAvailability();
        } 
    }

    private void onPopUpClosed(string popUpId)
    {
        // Refreshes after the Box Reward pop-up closes over the Buy Box panel, since a box may
        // just have been used.
        if (Singleton<GUIManager>.Instance.IsPanelActive("Buy Box") && popUpId == "Box Reward")
        {
            CheckFreeSafeAvailability();
        }
    }

    public void CheckFreeSafeAvailability()
    {
        if (IsFreeBoxResetTime())
            ResetFreeBox();
        if (IsFreeBoxAvailable())
        {            
            Singleton<GUIManager>.Instance.BottomBar.ShowFreeSafeAlert(2);
            Singleton<GUIManager>.Instance.BottomBar.FreeSafeText.text = TranslationsManager.Instance.GetTranslationWithFullId("TEXTOS/FREE");
        }
        else
        {
            // Only the Minutes and Seconds parts of the TimeSpan are shown, so a wait of 1 h 5 min
            // 3 s reads "5m03s".
            TimeSpan timer = this.GetNextFreeBoxTime() - System.DateTime.UtcNow;
            Singleton<GUIManager>.Instance.BottomBar.FreeSafeText.text = string.Format("{0}m{1:D2}s", timer.Minutes, timer.Seconds);
            // The timer is registered with this as owner, so RemoveAllTimersFrom(this) in
            // updateFreeSafeTimer can stop it.
            TimerManager.Instance.AddGlobalTimer(1, updateFreeSafeTimer, this, true);
            Singleton<GUIManager>.Instance.BottomBar.HideFreeSafeAlert(2);
        }
    }

    private void updateFreeSafeTimer()
    {
        if (IsFreeBoxResetTime())
            ResetFreeBox();
        if (IsFreeBoxAvailable())
        {
            Singleton<GUIManager>.Instance.BottomBar.FreeSafeText.text = TranslationsManager.Instance.GetTranslationWithFullId("TEXTOS/FREE");
            // Once a box is free the countdown stops; a later CheckFreeSafeAvailability starts it
            // again if needed.
            TimerManager.Instance.RemoveAllTimersFrom(this);
            Singleton<GUIManager>.Instance.BottomBar.ShowFreeSafeAlert(2);
        }
        else
        {
            TimeSpan timer = this.GetNextFreeBoxTime() - System.DateTime.UtcNow;
            Singleton<GUIManager>.Instance.BottomBar.FreeSafeText.text = string.Format("{0}m{1:D2}s", timer.Minutes, timer.Seconds);
            Singleton<GUIManager>.Instance.BottomBar.HideFreeSafeAlert(2);
        }
    }

    public void FreeBox()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (AlleTro.Bridge.isAvailableHZIncentivizedAd("free-box"))
            {
                AlleTro.Bridge.showHZIncentivizedAd("free-box");
                // On mobile this method records the ad origin and resets the ad timer but does not
                // grant the box.
                AppEventHandler.lastRequestedRewardedOrigin = "free-box";
                AppEventHandler.ResetAdvertisingTimer();
            }
            else
            {
                AlleTro.Bridge.fetchHZIncentivizedAd("free-box");
                ConfirmationPopUpController.Instance.SetConfirmationPopInfo(videoNotAvailable);
                Singleton<GUIManager>.Instance.OpenPopUpWithIdWithoutClosePanel("ConfirmationDialog");
            }
        }
        else
        {

            SoundManager.Instance.Play("BuyClick");
            this.UseFreeBox();
        }
    }

    public void UseFreeBox()
    {
        // Increments the count, stamps the use time and writes to disk before the reward pop-up
        // opens.
        GameData.SaveFreeBoxCount(GameData.LoadFreeBoxCount() + 1);
        GameData.SaveFreeBoxUsedTime();
        GameData.SaveToDisk();
        Singleton<GUIManager>.Instance.OpenPopUpWithIdWithoutClosePanel("Box Reward");
    }

    public void ResetFreeBox()
    {
        GameData.SaveFreeBoxResetTime();
        GameData.SaveFreeBoxCount(0);
        GameData.SaveToDisk();
    }

    public DateTime GetNextFreeBoxTime()
    {
        // With every box of the period used, the next one comes with the reset.
        if (MaxFreeBoxes())
            return GetNextFreeBoxResetTime();
        // Example: with freeBoxWaitPeriod 10 and a last use at 12:00, the next box comes at 12:10.
        return new DateTime(GameData.LoadFreeBoxUsedTime()).AddMinutes(freeBoxWaitPeriod);
    }

    public bool IsFreeBoxUsableTime()
    {
        return DateTime.UtcNow.Ticks > GetNextFreeBoxTime().Ticks;
    }

    public bool MaxFreeBoxes()
    {
        return GameData.LoadFreeBoxCount() >= maxFreeBoxes;
    }

    public bool IsFreeBoxAvailable()
    {
        // Both limits must hold: the count is below the cap and the wait time has passed.
        return GameData.LoadFreeBoxCount() < maxFreeBoxes && IsFreeBoxUsableTime();                
    }

    public DateTime GetNextFreeBoxResetTime()
    {
        return new DateTime(GameData.LoadFreeBoxResetTime()).AddHours(freeBoxResetPeriod);
    }

    public bool IsFreeBoxResetTime()
    {
        // A stored reset time of 0 means no period has started, so the first check always resets.
        // Otherwise the period ends freeBoxResetPeriod hours after it started.
        return GameData.LoadFreeBoxResetTime() == 0 || DateTime.UtcNow.Ticks > GetNextFreeBoxResetTime().Ticks;
    }
}
