/*
 * Runs a recurring timed event from spreadsheet settings. Once the sheet loads, onDataReceived
 * fills the schedule and calls init, which resumes, starts or schedules the event from the date
 * and flag kept in PlayerPrefs. startEvent, finishEvent and setNextEventDate hand off to each
 * other through global timers, so the event repeats every daysBetweenEvents days. The static
 * properties read the one instance set in Awake, for callers that show timers, notifications and
 * the reward multiplier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AlleTro.Timer;
using CustomExtensions;
using NiceJson;

public class WheelOfFortuneEventController : MonoBehaviour {

	/// <summary>
	/// Every setting is read from this column, at fixed row indices in onDataReceived.
	/// </summary>
	private const string ColumnName = "Prize0";
	private const string NextEventPlayerPrefsId = "NextWheelOfFortuneEvent";
	private const string EventStartedPlayerPrefsId = "WheelOfFortuneEventStarted";

	public static Action OnEventStarted = ()=>{};
	public static Action OnEventFinished = ()=>{};

	public static bool IsActive => instance.eventActive;

	public static TimeSpan EventRemainingTime => instance.eventActive ? new TimeSpan(0,0,(int)instance.eventTimer.RemainingTime) : TimeSpan.Zero;

	public static int MultiplyRewardPercentage => instance.multiplierProbability;

	public static int EventMultiplier => instance.multiplier;

	/// <summary>
	/// While active, counts to the date built from today plus daysBetweenEvents and startEventTime;
	/// otherwise counts to the stored nextEventDate.
	/// </summary>
	public static int SecondsUntillNextEvent => (int)(IsActive ? 
		DateTimeExtension.GetDateWithTime(DateTime.Now.AddDays(instance.daysBetweenEvents),instance.startEventTime)
		 - DateTime.Now : instance.nextEventDate - DateTime.Now).TotalSeconds;

	/// <summary>
	/// The window to miss the next event ends hoursOfEventAvailability after it starts.
	/// </summary>
	public static int SecondsUntillMissNextEvent => (int)(IsActive ? 
		instance.hoursOfEventAvailability * 3600 +
		(DateTimeExtension.GetDateWithTime(DateTime.Now.AddDays(instance.daysBetweenEvents),instance.startEventTime) - DateTime.Now).TotalSeconds
		: (instance.nextEventDate - DateTime.Now).TotalSeconds + 
		instance.hoursOfEventAvailability * 3600);

	public static List<KeyValuePair<int,int>> SecondsUntillNextEvents {
		get {
			if (instance == null) return new List<KeyValuePair<int,int>>();

			// The same list is cleared and refilled on each read, so a list obtained earlier
			// changes too.
			instance.secondsUntillNextEvents.Clear();

			for (int i = 0; i < instance.numberOfEventsThatWillBeNotificated; i++) {
				try {
					// Each entry pairs start and expiry offsets in seconds. For example, next
					// event in 3600 s, events 2 days apart and 4 hours available gives (3600,
					// 18000) then (176400, 190800). An entry whose computation throws is skipped.
					int notificationTime = SecondsUntillNextEvent + i * instance.daysBetweenEvents * 86400;
					int expirationNotificationTime = notificationTime + instance.hoursOfEventAvailability * 3600;

					instance.secondsUntillNextEvents.Add(new KeyValuePair<int, int>(notificationTime, expirationNotificationTime));

				}
				catch (Exception) {
					
				}
			}
			return instance.secondsUntillNextEvents;
		}
	}

	private int daysUntillFirstEvent;
	private int daysBetweenEvents;
	private int numberOfEventsThatWillBeNotificated;
	private TimeSpan startEventTime;
	private int hoursOfEventAvailability;
	private int eventDurationInMinutes;
	private int multiplier;
	private int multiplierProbability;
	private DateTime nextEventDate;
	private bool eventActive;
	private Timer eventTimer;
	private List<KeyValuePair<int,int>> secondsUntillNextEvents;

	private static WheelOfFortuneEventController instance;

	private void Awake() {
		instance = this;
		secondsUntillNextEvents = new List<KeyValuePair<int, int>>();
		// Restores the flag before the sheet arrives; the schedule fields stay zero until
		// onDataReceived.
		eventActive = PlayerPrefs.GetInt(EventStartedPlayerPrefsId,0) == 0 ? false : true;
	}

	private void Start() {
		GSLoader.LoadSpreadsheet(Resources.Load<GoogleSpreadSheetsInfo>("RobberDataGoogleSheet"),"CarPieces","Car_Pieces_LIVE",onDataReceived);
	}

	private void init() {
		// A first launch sets the first date in loadNextEventDate, which starts or schedules it.
		bool firstLaunch = string.IsNullOrEmpty(PlayerPrefs.GetString(NextEventPlayerPrefsId,string.Empty));
		loadNextEventDate();
		if(firstLaunch) return;

		DateTime now = DateTime.Now;

		if(eventActive && nextEventDate.AddMinutes(eventDurationInMinutes) > now)
		{
			continueEvent();
			return;
		}

		// A start time that passed while the app was closed still starts the event if its
		// availability window is open.
		if(!eventActive && nextEventDate < now && nextEventDate.AddHours(hoursOfEventAvailability) > now)
		{
			startEvent();
			return;
		}

		// Reached for an expired window or for an active event whose duration has passed; both
		// reset state and schedule the next one. A date still ahead gets its timer.
		if(nextEventDate.AddHours(hoursOfEventAvailability) < now || eventActive)
		{
			saveEventState(false);
			setNextEventDate();
		}
		else
		{
			TimerManager.Instance.AddGlobalTimer((float)(nextEventDate - now).TotalSeconds, startEvent, this, false);
		}
	}

	private void startEvent() {
		saveEventState(true);
		// Records the actual start as nextEventDate so that continueEvent after a restart measures
		// the duration from it.
		nextEventDate = DateTime.Now;
		saveNextEventDate();
		eventTimer = TimerManager.Instance.AddGlobalTimer(eventDurationInMinutes * 60,finishEvent,this,false);
		OnEventStarted();
	}

	private void continueEvent() {
		// For example, an event started at 10:00 with a 30-minute duration, now at 10:12, gives
		// 1080 s.
		float remainingTime = (float)(nextEventDate.AddMinutes(eventDurationInMinutes) - DateTime.Now).TotalSeconds;
		print(this);
		eventTimer = TimerManager.Instance.AddGlobalTimer(remainingTime,finishEvent,this,false);
		OnEventStarted();
	}

	private void finishEvent() {
		saveEventState(false);
		setNextEventDate();
		OnEventFinished();
	}

	/// <summary>
	/// Also reached from finishEvent and from init, where it advances from the stored date.
	/// </summary>
	private void setNextEventDate(bool setFirstEventDate = false) {
		DateTime now = DateTime.Now;

		if(setFirstEventDate)
		{
			nextEventDate = now;
		}

		// Steps forward until the availability window is still open, skipping every event missed
		// while the app was closed; only the first step of a first date counts daysUntillFirstEvent.
		do {
			nextEventDate = DateTimeExtension.GetDateWithTime(nextEventDate.AddDays(setFirstEventDate ? daysUntillFirstEvent : daysBetweenEvents),startEventTime);	
			setFirstEventDate = false;
		} while (nextEventDate.AddHours(hoursOfEventAvailability) < now);

		saveNextEventDate();

		// A date already passed but inside its window starts the event at once; a later one gets a
		// timer.
		if(nextEventDate < now) startEvent(); else 
		TimerManager.Instance.AddGlobalTimer((float)(nextEventDate - now).TotalSeconds, startEvent, this, false);
	}

	private void saveNextEventDate() {
		// Written with DateTime.ToString and read back with DateTime.Parse in loadNextEventDate,
		// both in the current culture.
		PlayerPrefs.SetString(NextEventPlayerPrefsId, nextEventDate.ToString());
		PlayerPrefs.Save();
	}

	private void saveEventState(bool eventState) {
		eventActive = eventState;
		PlayerPrefs.SetInt(EventStartedPlayerPrefsId, Convert.ToInt32(eventActive));
		PlayerPrefs.Save();
	}

	private void onDataReceived(JsonArray rows) {
		daysUntillFirstEvent = (int)rows[10][ColumnName];
		daysBetweenEvents = (int)rows[12][ColumnName];
		numberOfEventsThatWillBeNotificated = (int)rows[13][ColumnName];
		// The start time is "hours:minutes" text, so "18:30" gives 18 h 30 min; seconds are set to
		// zero.
		string[] startTime = ((string)rows[11][ColumnName]).Split(':');
		startEventTime = new TimeSpan(int.Parse(startTime[0]),int.Parse(startTime[1]),0);
		hoursOfEventAvailability = (int)rows[6][ColumnName];
		eventDurationInMinutes = (int)rows[8][ColumnName];
		multiplier = (int)rows[7][ColumnName];
		multiplierProbability = (int)rows[9][ColumnName];

		init();
	}

	private void loadNextEventDate() {
		string savedNextEventDate = PlayerPrefs.GetString(NextEventPlayerPrefsId,string.Empty);
		if(string.IsNullOrEmpty(savedNextEventDate))
			setNextEventDate(true);
		else
			nextEventDate = DateTime.Parse(savedNextEventDate);
	}
}
