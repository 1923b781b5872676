/*
 * Keeps an AudioSource's clip matched to the current theme. Awake subscribes to the theme-change
 * event, records its own thread, and applies the clip once right away.
 */
using System.Threading;
using CustomExtensions;
using AlleTro.Timer;
using UnityEngine;

public class AudioSelectorByTheme : MonoBehaviour
{
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private AudioClip[] audiosByTheme;

    private Thread mainThread;

    private void Awake() {
        PatternSystem.Instance.OnCurrentThemeIndexChanged += enableAppropriateSound;
        mainThread = Thread.CurrentThread;
        enableAppropriateSound();
    }

    private void enableAppropriateSound() {
        // Theme-change calls from any thread other than the one that ran Awake are ignored.
        // CurrentThemeIndex must be a valid index into audiosByTheme.
        if (Thread.CurrentThread == mainThread && audioSource != null) {
            audioSource.clip = audiosByTheme[PatternSystem.Instance.CurrentThemeIndex];
        }
    }
}
