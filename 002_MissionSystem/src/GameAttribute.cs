using UnityEngine;

/// <summary>
/// The state of the race being played: whether it runs, its speed, and what the run has earned.
/// </summary>
public class GameAttribute : Singleton<GameAttribute>
{
    [SerializeField] private float raceSpeed = 10f;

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

    private float speedMultiplier = 1f;

    public float CurrentRaceSpeed { get { return raceSpeed * speedMultiplier; } }

    public void SetSpeedMultiplier(float multiplier)
    {
        speedMultiplier = multiplier;
    }

    public void ResetSpeedMultiplier()
    {
        speedMultiplier = 1f;
    }
}
