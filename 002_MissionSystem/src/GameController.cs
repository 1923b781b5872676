using System;
using System.Collections;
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
    private Coroutine saveMeOffer;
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
        saveMeUsed = false;
        GameAttribute.Instance.ResetRun();
        GameAttribute.Instance.isPlaying = true;
        if (CameraFollow.Instance != null && player != null)
        {
            CameraFollow.Instance.Init(player.transform);
        }
        OnPlay();
        openSection("Gameplay");
    }

    /// <summary>
    /// The player crashed: a life is lost, and with the last one the run, unless the save-me offer
    /// saves it.
    /// </summary>
    public void Crash()
    {
        GameAttribute.Instance.life--;
        if (GameAttribute.Instance.life == 0)
        {
            saveMeOffer = StartCoroutine(offerSaveMe());
        }
    }

    /// <summary>
    /// The race stands still while the save-me offer runs; when it runs out, the run is over.
    /// </summary>
    private IEnumerator offerSaveMe()
    {
        GameAttribute.Instance.Pause();
        GUIControllerGP gui = GUIControllerGP.instance;
        if (gui != null)
        {
            gui.SaveMeOn(saveMeTime);
        }
        openSection("Save Me");
        for (float left = saveMeTime; left > 0; left -= Time.deltaTime)
        {
            if (gui != null)
            {
                gui.SaveMeUpdate(left);
            }
            yield return null;
        }
        if (gui != null)
        {
            gui.SaveMeOff();
        }
        endRun();
    }

    /// <summary>
    /// The save-me offer's button: the run's first save is free, later ones cost GetSaveMeCost()
    /// bucks, paid from the run's bucks first and the rest from the wallet. A save gives the life
    /// back and the race goes on.
    /// </summary>
    public void SaveMe()
    {
        if (saveMeUsed)
        {
            int cost = GetSaveMeCost();
            if (GameData.LoadBucksAmount() + GameAttribute.Instance.GameplayBucksAmount < cost)
            {
                ShopCharacter.Instance.AskForBuckPackage(cost - GameAttribute.Instance.GameplayBucksAmount);
                return;
            }
            int fromRun = Math.Min(cost, GameAttribute.Instance.GameplayBucksAmount);
            GameAttribute.Instance.GameplayBucksAmount -= fromRun;
            if (cost > fromRun)
            {
                ShopCharacter.Instance.AddBucks(fromRun - cost, "SaveMe");
            }
        }
        StopCoroutine(saveMeOffer);
        saveMeUsed = true;
        GameAttribute.Instance.saveMeCount++;
        GameAttribute.Instance.life = GameAttribute.Instance.StartLife;
        GUIControllerGP gui = GUIControllerGP.instance;
        if (gui != null)
        {
            gui.SaveMeOff();
            gui.Resume(3);
        }
        else
        {
            GameAttribute.Instance.Resume();
        }
        openSection("Gameplay");
    }

    /// <summary>
    /// The run is over: its coins and bucks go to the wallet, its score is kept, and the score screen
    /// shows it. The race ends with Replay or the way back to the garage.
    /// </summary>
    private void endRun()
    {
        GameAttribute run = GameAttribute.Instance;
        run.score = (int)run.distance;
        if (run.score > GameData.LoadHighScore())
        {
            GameData.SaveHighScore(run.score);
            OnNewHighScoreAchieved();
        }
        ShopCharacter.Instance.AddCoins((int)run.coin, null);
        ShopCharacter.Instance.AddBucks(run.GameplayBucksAmount, null);
        if (GUIControllerGP.instance != null)
        {
            GUIControllerGP.instance.StartCoroutine(GUIControllerGP.instance.End());
        }
        openSection("Score");
    }

    /// <summary>
    /// Opens the section when the scene's GUI manager is configured with it.
    /// </summary>
    private static void openSection(string sectionId)
    {
        GUIManager gui = FindObjectOfType<GUIManager>();
        if (gui != null && gui.HasSection(sectionId))
        {
            gui.OpenSectionWithId(sectionId);
        }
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
