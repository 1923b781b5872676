using System;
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
