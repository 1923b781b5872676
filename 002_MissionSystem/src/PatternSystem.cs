using System;
using UnityEngine;

/// <summary>
/// Lays the road's patterns ahead of the player, in the theme in force, and the tutorial's.
/// </summary>
public class PatternSystem : Singleton<PatternSystem>
{
    /// <summary>
    /// A step of the tutorial: the pattern its items are laid with.
    /// </summary>
    [Serializable]
    public class TutorialPatternEntry
    {
        public int itemPattern;
    }

    /// <summary>
    /// The scene's PatternSystem, or null where there is none; Instance makes one on first use.
    /// </summary>
    public static PatternSystem instance { get { return FindObjectOfType<PatternSystem>(); } }

    [SerializeField] private int[] themeIds = { 0 };

    public TutorialPatternEntry[] tutorialPattern = new TutorialPatternEntry[0];

    public event Action OnCurrentThemeIndexChanged = () => { };

    public int CurrentThemeIndex { get; private set; }

    public int CurrentThemeId { get { return themeIds[CurrentThemeIndex]; } }

    public void SetCurrentThemeIndex(int themeIndex)
    {
        CurrentThemeIndex = themeIndex;
        OnCurrentThemeIndexChanged();
    }
    [SerializeField] private int patternsToLoad = 10;

    /// <summary>
    /// The road's patterns load one a frame from the start; the percent loaded and whether all are.
    /// </summary>
    public float loadingPercent;
    public bool loadingComplete;

    private System.Collections.IEnumerator Start()
    {
        for (int pattern = 0; pattern < patternsToLoad; pattern++)
        {
            loadingPercent = 100f * pattern / patternsToLoad;
            yield return null;
        }
        loadingPercent = 100f;
        loadingComplete = true;
    }

    public bool AirPatternInstantiationAllowed { get; set; }

    /// <summary>
    /// Set when the next pattern laid must be an empty one.
    /// </summary>
    public bool NextPatternEmpty { get; private set; }

    public void SetNextPatternEmpty()
    {
        NextPatternEmpty = true;
    }
}
