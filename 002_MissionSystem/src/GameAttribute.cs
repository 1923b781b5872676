using UnityEngine;

/// <summary>
/// The state of the race being played: whether it runs, its speed, and what the run has earned.
/// </summary>
public class GameAttribute : Singleton<GameAttribute>
{
    [SerializeField] private float raceSpeed = 10f;

    /// <summary>
    /// The speed of the cars in the intro before the race.
    /// </summary>
    public float starterSpeed = 20f;

    /// <summary>
    /// Raised with where a score came from and how much it was.
    /// </summary>
    public static System.Action<string, float> OnPlayerScores = (scoreSource, score) => { };

    public bool isPlaying;

    /// <summary>
    /// How fast the camera closes in on the player along the road, from 0 to 1.
    /// </summary>
    public float speed = 0.5f;

    public int score;
    public int life = 1;
    public int saveMeCount;
    public float coin;
    public int GameplayBucksAmount;

    /// <summary>
    /// How far the player has run, the race's score.
    /// </summary>
    public float distance;

    private float speedMultiplier = 1f;
    private bool paused;

    /// <summary>
    /// The race stands still while paused.
    /// </summary>
    public float CurrentRaceSpeed { get { return paused ? 0 : raceSpeed * speedMultiplier; } }

    /// <summary>
    /// The lives a run starts with, and a save gives back.
    /// </summary>
    public int StartLife { get; private set; }

    protected override void onAwake()
    {
        StartLife = life;
    }

    /// <summary>
    /// A new run counts from nothing, with the start's life, and runs.
    /// </summary>
    public void ResetRun()
    {
        distance = coin = 0;
        score = GameplayBucksAmount = saveMeCount = 0;
        life = StartLife;
        paused = false;
    }

    public void Pause()
    {
        paused = true;
    }

    public void Resume()
    {
        paused = false;
    }

    private void Update()
    {
        if (isPlaying)
        {
            distance += CurrentRaceSpeed * Time.deltaTime;
        }
    }

    public void SetSpeedMultiplier(float multiplier)
    {
        speedMultiplier = multiplier;
    }

    public void ResetSpeedMultiplier()
    {
        speedMultiplier = 1f;
    }
}
