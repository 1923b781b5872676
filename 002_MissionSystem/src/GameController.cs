using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the game: starts and ends the races, times them, and knows the player.
/// </summary>
public class GameController : Singleton<GameController>
{
    public static Action OnNewHighScoreAchieved = () => { };

    /// <summary>
    /// Raised when a new race starts.
    /// </summary>
    public static Action OnPlay = () => { };

    /// <summary>
    /// Raised when a game, from the start of the race to its end, is over.
    /// </summary>
    public static event Action OnGameFinished = () => { };

    public GameObject player;

    /// <summary>
    /// Seconds since the race started.
    /// </summary>
    public float raceTime;

    public int magicBoxCount;

    /// <summary>
    /// Whether coins count double, as bought.
    /// </summary>
    public bool coinsx2;

    /// <summary>
    /// Whether the player has been saved in this race, and the seconds the save-me offer lasts.
    /// </summary>
    public bool saveMeUsed;
    public float saveMeTime = 5f;

    [SerializeField] private int saveMeCost = 5;
    [SerializeField] private GameObject tutorial;

    [SerializeField] private List<ControllerEnemyRandom> enemyRandomControllers = new List<ControllerEnemyRandom>();
    [SerializeField] private ControllerEnemyRandom enemyRandomControllerXL;

    /// <summary>
    /// What each coin picked up is worth in the race.
    /// </summary>
    public int CurrenCoinMultiplier = 1;

    /// <summary>
    /// The last tutorial step the player has passed; -1 before the first.
    /// </summary>
    public int TutorialStepPassed { get; private set; } = -1;

    public List<ControllerEnemyRandom> GetEnemyRandomController()
    {
        return enemyRandomControllers;
    }

    public ControllerEnemyRandom GetEnemyRandomControllerXL()
    {
        return enemyRandomControllerXL;
    }

    public void PassColliderStep(int step)
    {
        TutorialStepPassed = step;
    }

    protected override void onAwake()
    {
        coinsx2 = GameData.LoadCoinsx2();
    }

    /// <summary>
    /// The bucks the next save-me costs, more for each one used.
    /// </summary>
    public int GetSaveMeCost()
    {
        return saveMeCost * GameAttribute.Instance.saveMeCount;
    }

    public void TutorialHide()
    {
        if (tutorial != null)
        {
            tutorial.SetActive(false);
        }
    }

    public Controller GetPlayerController()
    {
        return player == null ? null : player.GetComponent<Controller>();
    }

    public bool IsPlaying()
    {
        return GameAttribute.Instance.isPlaying;
    }

    public void StartPlaying()
    {
        raceTime = 0;
        GameAttribute.Instance.isPlaying = true;
        OnPlay();
    }

    /// <summary>
    /// Ends the game being played.
    /// </summary>
    public void EndPlaying()
    {
        GameAttribute.Instance.isPlaying = false;
        OnGameFinished();
    }

    private void Update()
    {
        if (IsPlaying() && GameAttribute.Instance.CurrentRaceSpeed > 0)
        {
            raceTime += Time.deltaTime;
        }
    }
}
