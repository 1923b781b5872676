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
        if (IsPlaying())
        {
            raceTime += Time.deltaTime;
        }
    }
}
