/*
 * Decides when to show the rating popup and reports the player's answer to analytics. onAwake
 * restores the persisted state from PlayerPrefs, counts this launch if it falls within 24 hours of
 * the first play, and writes the state back. Start loads the remote thresholds and subscribes to
 * level-up, high score, purchase and box-open events, and each of these only raises a flag. Every
 * frame, CheckState advances a state machine: a waiting state moves to PREPARESHOWING once its
 * time condition holds. The popup then opens only after a flagged event plus a short calm period
 * on the main menu or score screen. Button handlers set _userAnswer, which lets the machine close
 * the popup and settle in COMPLETED or POSTPONED.
 */
using System;

using System.Collections;

using UnityEngine;

using AlleTro;



/// <summary>

/// Manages rating popup controller

/// </summary>

public class RateMePanel : PopUpController

{

    [SerializeField]

    private GameObject MainPanel;

    [SerializeField]

    private GameObject FeedbackPanel;

    [SerializeField]

    private GameObject RatingPanel;



    private TweenScale _mainPanelScaleTweener;

    private TweenAlpha _mainPanelAlphaTweener;



    private TweenScale _feedbackPanelScaleTweener;

    private TweenAlpha _feedbackPanelAlphaTweener;



    private TweenScale _ratingPanelScaleTweener;

    private TweenAlpha _ratingPanelAlphaTweener;



    /// <summary>
    /// Never assigned before the first CheckState, so it starts at INIT, the enum's first value.
    /// </summary>
    private RateMeState _currentState;

    private DateTime _firstPlayDate;

    private DateTime _popUpLastShown;

    /// <summary>
    /// Counts launches within the first 24 hours; onAwake adds one per launch and persists the
    /// result.
    /// </summary>
    private int _currentNumSessionsFirstDay;

    private bool _postponed;

    private bool _completed;

    private int _numberTimesPopUpShown;



    /// <summary>
    /// These defaults apply only when LoadValues fails. Because LoadValues assigns in order, a
    /// failure partway keeps the values already loaded and the defaults for the rest.
    /// </summary>
    private int _numSessionsFirstDay = 2;

    private int _numSecondsFirstDay = 240;

    /// <summary>
    /// Has no default, so if the remote value never loads it stays 0. The rest-days condition then
    /// holds as soon as the first 24 hours end.
    /// </summary>
    private int _secondsAfterFirstDay;

    private int _secondsfterFirstDayPopUpShown = 172800;

    private float _calmConditionsDelay = 0.3f;

    /// <summary>
    /// Overwritten by each flagged event and used as the first part of every answer's analytics
    /// label.
    /// </summary>
    private string _analyticsLabel = "TEST";



    /// <summary>
    /// Compared with the player's BaseScoreMultiplier in CheckPlayerLevel; _minScore is compared
    /// with the saved high score.
    /// </summary>
    private int _minPlayerLevel = 4;
    private int _minScore = 15000;



    //VARIABLES

    private DateTime _calmConditionsStartedTime;

    private DateTime _firstPlayDateEnd;

    /// <summary>
    /// Together with _calmConditionsStartedTime, this forms the timer that CheckCalmConditionsTime
    /// restarts whenever the calm screens are left.
    /// </summary>
    private bool _calmConditionsStart;

    /// <summary>
    /// Cleared every frame in the waiting states, so only events raised while the machine is in
    /// PREPARESHOWING can open the popup.
    /// </summary>
    private bool _eventHappened;

    private bool _userAnswer;

    /// <summary>
    /// Stops SHOWING from reopening the popup and recounting it on every frame while it is open.
    /// </summary>
    private bool _isOpen;



    //PlayerPref String

    private static string PlayerPrefsFirstPlayDate = "RateMeFirstPlayDate";

    private static string PlayerPrefsLastShown = "RateMeLastShown";

    private static string PlayerPrefsNumSessions = "RateNumSessions";

    private static string PlayerPrefsPosponed = "RateMePosponed";

    private static string PlayerPrefsCompleted = "RateMeCompleted";

    private static string PlayerPrefsNumberTimesPopUpShown = "RateMeNumberTimesPopUpShown";



    private GameObject panelRateMe;



    private enum RateMeState

    {

        INIT,

        FIRSTDAY,

        RESTDAYS,

        POSTPONED,

        PREPARESHOWING,

        SHOWING,

        SHOWINGCOMPLETED,

        COMPLETED

    }


    protected override void onAwake()
    {
        _completed = PlayerPrefs.GetInt(PlayerPrefsCompleted, 0) == 1 ? true : false;
        _postponed = PlayerPrefs.GetInt(PlayerPrefsPosponed, 0) == 1 ? true : false;

        string tmpPlayDate = PlayerPrefs.GetString(PlayerPrefsFirstPlayDate, String.Empty);
        //first time check
        if (String.IsNullOrEmpty(tmpPlayDate))
        {
            // On the first run, the current time becomes the first play date. Save at the end of
            // this method persists it, so later launches read the same date.
            tmpPlayDate = System.DateTime.Now.ToString();
        }
        // If parsing fails, TryParse leaves DateTime.MinValue, so CheckFirstDay is false and the
        // player is treated as past the first day.
        DateTime.TryParse(tmpPlayDate, out _firstPlayDate);
        _firstPlayDateEnd = _firstPlayDate.AddHours(24);


        // Example: a stored count of 1 becomes 2 on this launch, which meets the default session
        // threshold of 2.
        if (CheckFirstDay())
        {
            _currentNumSessionsFirstDay = PlayerPrefs.GetInt(PlayerPrefsNumSessions, 0);
            _currentNumSessionsFirstDay++;
        }

        string tmpShown = PlayerPrefs.GetString(PlayerPrefsLastShown, String.Empty);
        if (String.IsNullOrEmpty(tmpShown))
        {
            // With nothing stored, the postponed wait is measured from this launch.
            _popUpLastShown = System.DateTime.Now;
        }
        else
        {
            DateTime.TryParse(tmpShown, out _popUpLastShown);
        }

        _numberTimesPopUpShown = PlayerPrefs.GetInt(PlayerPrefsNumberTimesPopUpShown, 0);

        Save();
    }


	private void Start()

    {

        Init();


        // The popup content is taken to be the first child; OpenMainPanel activates it when
        // present.
        panelRateMe = transform.GetChild(0).gameObject;
        PlayerProgressionController.Instance.Player.OnLeveledUp += OnPlayerLeveledUp;
        GameController.OnNewHighScoreAchieved += OnNewHighScoreAchieved;
        AppEventHandler.Instance.OnPlayerMadeAPurchase += OnPlayerMadeAPurchase;
        ShopCharacter.OnPlayerOpenedBox += OnPlayerOpenedMagicBox;

    }

    /// <summary>
    /// Level-up and high score events count only above the remote thresholds, while purchases and
    /// box openings always count.
    /// </summary>
    void OnPlayerLeveledUp()
    {
        if (CheckPlayerLevel())
        {
            EventHappened("LevelUp");
        }
        
    }
    void OnNewHighScoreAchieved()
    {
        if (CheckPlayerScore())
        {
            EventHappened("NewHighScore");
        }
    }
    void OnPlayerMadeAPurchase()
    {
        // Persisted so that RateFromSettings can report whether a purchase was ever made.
        PlayerPrefs.SetInt("PurchaseMade", 1);
        EventHappened("InAppPurchase");
    }

    void OnPlayerOpenedMagicBox()
    {
        EventHappened("MagicBox");
    }
    int HasPlayerMadeAPurchase()
    {
        return PlayerPrefs.GetInt("PurchaseMade", 0);
    }
    //initialize variables
    private void Init()

    {

        _mainPanelScaleTweener = MainPanel.GetComponent<TweenScale>();

        _mainPanelAlphaTweener = MainPanel.GetComponent<TweenAlpha>();



        _feedbackPanelScaleTweener = FeedbackPanel.GetComponent<TweenScale>();

        _feedbackPanelAlphaTweener = FeedbackPanel.GetComponent<TweenAlpha>();



        _ratingPanelScaleTweener = RatingPanel.GetComponent<TweenScale>();

        _ratingPanelAlphaTweener = RatingPanel.GetComponent<TweenAlpha>();

        LoadValues();

    }



    private void LoadValues()

    {

        var data = GoogleSheetGameSettings.Instance.Data;
        try

        {
            //get remote params
            var dataDic = data[46] as NiceJson.JsonObject;

            _numSessionsFirstDay = (int)dataDic["0"];
            _numSecondsFirstDay = (int)dataDic["1"];
            _secondsAfterFirstDay = (int)dataDic["2"];
            _secondsfterFirstDayPopUpShown = (int)dataDic["3"];
            _calmConditionsDelay = (float)dataDic["4"];
            _minPlayerLevel = (int)dataDic["5"];
            _minScore = (int)dataDic["6"];
        }
        catch (Exception error)
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogError(error.Message);
            }
        }

    }



    //if something changes will save here values in player prefs

    private void Save()
    {
        PlayerPrefs.SetString(PlayerPrefsFirstPlayDate, _firstPlayDate.ToString());
        PlayerPrefs.SetString(PlayerPrefsLastShown, _popUpLastShown.ToString());



        PlayerPrefs.SetInt(PlayerPrefsNumSessions, _currentNumSessionsFirstDay);

        PlayerPrefs.SetInt(PlayerPrefsPosponed, _postponed ? 1 : 0);

        PlayerPrefs.SetInt(PlayerPrefsCompleted, _completed ? 1 : 0);

        PlayerPrefs.SetInt(PlayerPrefsNumberTimesPopUpShown, _numberTimesPopUpShown);



        PlayerPrefs.Save();



    }



    private void Update()

    {

        //every frame we will use Updates will check current state

        CheckState();
    }



    private void EventHappened()

    {

        _eventHappened = true;

    }

    private void EventHappened(string analyticsLabel)

    {

        _eventHappened = true;
        _analyticsLabel = analyticsLabel;

    }


    //this function Check state current state

    private void CheckState()

    {

        // This switch makes at most one transition per frame, so INIT to FIRSTDAY to
        // PREPARESHOWING takes several frames.
        switch (_currentState)

        {

            case RateMeState.INIT:

                //if user doesnt make a decision yet

                if (!_completed)

                {

                    //if user request postpone

                    if (_postponed)
                    {
                        _currentState = RateMeState.POSTPONED;
                    }

                    else//no postpone request

                    {

                        //first time playing

                        if (CheckFirstDay())
                        {
                            _currentState = RateMeState.FIRSTDAY;
                        }

                        else//n time playing

                        {
                            _currentState = RateMeState.RESTDAYS;
                        }

                    }

                }

                else//user already made a decision

                {
                    // COMPLETED has no case, so once reached the machine never shows the popup
                    // again in this session.
                    _currentState = RateMeState.COMPLETED;
                }

                break;



            //if user is playing first day

            case RateMeState.FIRSTDAY:

                //if first day over

                if (!CheckFirstDay())
                {
                    // If the first day ends while waiting, the machine switches to the rest-days
                    // timing instead of the session count.
                    _currentState = RateMeState.RESTDAYS;
                }

                //if he played two times and past time threeshold

                else if (CheckFirstDayShowConditions())
                {
                    _currentState = RateMeState.PREPARESHOWING;
                }



                break;



            //if user is playing restdays

            case RateMeState.RESTDAYS:

                if (CheckRestDaysShowConditions())
                {
                    _currentState = RateMeState.PREPARESHOWING;
                }

                break;



            //if user previously made postponed

            case RateMeState.POSTPONED:

                if (CheckPostponedShowConditions())
                {
                    _currentState = RateMeState.PREPARESHOWING;
                }

                break;



            //some event happened and will check if conditions are correct

            //to show PopUp

            case RateMeState.PREPARESHOWING:
                //If conditions are correct and something happen will showPanel
                if (CheckCalmConditionsTime() && _eventHappened)
                {
                    _currentState = RateMeState.SHOWING;
                }
                break;



            //when the popup is open

            case RateMeState.SHOWING:

                //if we got results from user

                if (_userAnswer)
                {
                    _userAnswer = false;



                    _currentState = RateMeState.SHOWINGCOMPLETED;

                }

                else if (!_isOpen)
                {
                    _numberTimesPopUpShown++;
                    Save();

                    OpenMainPanel();

                }



                break;



            //when the popup is completed and user clicked close

            case RateMeState.SHOWINGCOMPLETED:

                // Resetting the calm timer forces a fresh calm period before any later showing.
                _calmConditionsStart = false;

                _calmConditionsStartedTime = System.DateTime.Now;



                //if panel was closed because he agreed on rating

                if (_completed)
                {
                    _currentState = RateMeState.COMPLETED;
                }

                else
                {
                    // Any answer other than Rate postpones the popup. The shown time is saved so
                    // that CheckPostponedShowConditions measures its wait from now.
                    _postponed = true;

                    _popUpLastShown = System.DateTime.Now;

                    Save();

                    _currentState = RateMeState.POSTPONED;

                }

                _isOpen = false;
                // _eventHappened is cleared so that a new event is needed before the popup can
                // show again, and the popup itself closes after 0.6 seconds.
                StartCoroutine(DisablePanel(0.6f));
                _eventHappened = false;

                break;

        }



        // This second switch runs after any transition, discarding events raised while in a
        // waiting state, including the state just entered.
        switch (_currentState)

        {

            case RateMeState.INIT:

            case RateMeState.FIRSTDAY:

            case RateMeState.RESTDAYS:

            case RateMeState.POSTPONED:

                _eventHappened = false;

                break;

        }



    }

    IEnumerator DisablePanel(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Singleton<GUIManager>.Instance.CloseActivePopUp();
    }
    //check current state

    private bool CheckFirstDay()

    {

        // True while under 86400 seconds have passed since the first play date.
        return ((DateTime.Now - _firstPlayDate).TotalSeconds < 24 * 60 * 60);

    }



    private bool CheckFirstDayShowConditions()

    {

        // Example: on the second launch with defaults, the popup becomes eligible once 240 seconds
        // have passed since the application started.
        return (_currentNumSessionsFirstDay >= _numSessionsFirstDay && Time.realtimeSinceStartup >= _numSecondsFirstDay);

    }



    private bool CheckRestDaysShowConditions()

    {

        // Measured from the end of the first day, not from the first play. With a value of 3600,
        // the popup becomes eligible 25 hours after the first play.
        return _secondsAfterFirstDay <= ((DateTime.Now - _firstPlayDateEnd).TotalSeconds);

    }



    private bool CheckPostponedShowConditions()

    {

        // Measured from the last time the popup was dismissed without rating, using the value
        // saved in SHOWINGCOMPLETED.
        return _secondsfterFirstDayPopUpShown <= ((DateTime.Now - _popUpLastShown).TotalSeconds);

    }

    private bool CheckPlayerLevel()
    {
        return PlayerProgressionController.Instance.Player.BaseScoreMultiplier >= _minPlayerLevel;
    }

    private bool CheckPlayerScore()
    {
        return GameData.LoadHighScore() >= _minScore;
    }
    private bool CheckCalmConditions()

    {

        // Calm means the main menu or score panel is active and neither the News nor the Box
        // Reward popup is open.
        return ((Singleton<GUIManager>.Instance.IsPanelActive("Main Menu") || Singleton<GUIManager>.Instance.IsPanelActive("Score")) 
            && !Singleton<GUIManager>.Instance.IsPopUpActive("News") && !Singleton<GUIManager>.Instance.IsPopUpActive("Box Reward"));

    }



    /// <summary>
    /// Returns true only after calm has held continuously for longer than _calmConditionsDelay.
    /// With 0.3, a calm screen left after 0.2 seconds restarts the count.
    /// </summary>
    private bool CheckCalmConditionsTime()

    {

        if (CheckCalmConditions() == false)

        {

            _calmConditionsStart = false;

        }

        else

        {

            if (_calmConditionsStart == false)

            {

                _calmConditionsStart = true;

                _calmConditionsStartedTime = System.DateTime.Now;

            }



            if (_calmConditionsStart)

            {

                if ((DateTime.Now - _calmConditionsStartedTime).TotalSeconds > _calmConditionsDelay)
                {

                    return true;

                }

            }
        }

        return false;

    }

    int GetHoursSinceInstall()
    {
        // Truncated whole hours since the first play date, used as the last part of each analytics
        // label.
        return (int)(DateTime.Now - _firstPlayDate).TotalHours;

    }

    public void Rate()
    {
        UniRate.Instance.RateIfNetworkAvailable();

        // Saved immediately, so the popup stays completed even if the app closes before
        // SHOWINGCOMPLETED runs.
        _completed = true;

        Save();



        _userAnswer = true;
        // Example label: after a "LevelUp" event, on the third showing, 50 hours after the first
        // play, the label is "LevelUp_3_50".
        Bridge.logEventGoogleAnalytics("PopUpRating", "Yes_Yes", _analyticsLabel + "_" + _numberTimesPopUpShown + "_" + GetHoursSinceInstall());
    }



    public void Feedback()
    {
        OnClickMail();

        // Leaves _completed false, so SHOWINGCOMPLETED postpones the popup instead of finishing
        // it.
        _userAnswer = true;
        Bridge.logEventGoogleAnalytics("PopUpRating", "No_Yes", _analyticsLabel + "_" + _numberTimesPopUpShown + "_" + GetHoursSinceInstall());
    }

    private void OnClickMail()
    {
        var mail = ChooseEmail();

        // The translated text is formatted with the game name and followed by the bundle version.
        var msg = string.Format(TranslationsManager.Instance.GetTranslationWithFullId("TEXTOS/TEXTO_39"), AppEventHandlerData.Instance.GameName) + " (ANDROID - V" + AppEventHandlerData.Instance.BundleVersion + ")";



    	Bridge.sendMail(msg, mail);

    }

    private string ChooseEmail()

    {

    	return "support@studio.example";

    }



    public void OpenMainPanel()

    {

        if (!_isOpen)
        {
            // The popup is opened without closing the current panel, so the calm screen underneath
            // stays active.
            Singleton<GUIManager>.Instance.OpenPopUpWithIdWithoutClosePanel("RatingDialog");
            if (panelRateMe)
            {
                panelRateMe.SetActive(true);
            }
            _mainPanelScaleTweener.PlayForward();

            _mainPanelAlphaTweener.PlayForward();

            _isOpen = true;

        }

    }



    public void CloseMainPanel()

    {

        _mainPanelScaleTweener.PlayReverse();

        _mainPanelAlphaTweener.PlayReverse();

    }



    public void OpenFeedbackPanel()

    {

        _feedbackPanelScaleTweener.PlayForward();

        _feedbackPanelAlphaTweener.PlayForward();

    }



    public void CloseFeedbackPanel()

    {

        _feedbackPanelScaleTweener.PlayReverse();

        _feedbackPanelAlphaTweener.PlayReverse();



        // Closing the feedback panel counts as an answer, just as Rate and Feedback do.
        _userAnswer = true;
        Bridge.logEventGoogleAnalytics("PopUpRating", "No_No", _analyticsLabel + "_" + _numberTimesPopUpShown + "_" + GetHoursSinceInstall());
    }



    public void OpenRatingPanel()

    {

        _ratingPanelScaleTweener.PlayForward();

        _ratingPanelAlphaTweener.PlayForward();

    }



    public void CloseRatingPanel()

    {

        _ratingPanelScaleTweener.PlayReverse();

        _ratingPanelAlphaTweener.PlayReverse();



        _userAnswer = true;
        Bridge.logEventGoogleAnalytics("PopUpRating", "Yes_No", _analyticsLabel + "_" + _numberTimesPopUpShown + "_" + GetHoursSinceInstall());
    }

    /// <summary>
    /// Call this function to submit a rating to GA from the settings
    /// </summary>
    public void RateFromSettings()
    {
        // Independent of the state machine; it reports the player's level and whether a purchase
        // was ever recorded.
        Bridge.logEventGoogleAnalytics("RatingButton", PlayerProgressionController.Instance.Player.Level.ToString(), HasPlayerMadeAPurchase() == 1 ? "Yes" : "No");
    }

}
