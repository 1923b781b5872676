using System;
using UnityEngine;

namespace Audio
{
    /// <summary>
    /// A named sound: its clip, its length, its full volume and the volume it plays at.
    /// </summary>
    [Serializable]
    public class Audio
    {
        public string Name;
        public AudioClip Clip;
        public float Duration;
        public float MaxVolume = 1f;
        public float Volume;
        public bool IsPlaying;
    }
}

/// <summary>
/// Plays and stops the game's sounds by name.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    [SerializeField] private Audio.Audio[] sounds = new Audio.Audio[0];

    public Audio.Audio GetAudioWithName(string name)
    {
        return Array.Find(sounds, sound => sound.Name == name);
    }

    /// <summary>
    /// Starts the sound at its full volume; an unknown name, or any while the sound setting is off,
    /// plays nothing.
    /// </summary>
    public void Play(string name)
    {
        Audio.Audio sound = GetAudioWithName(name);
        if (sound != null && GameData.LoadSound())
        {
            sound.Volume = sound.MaxVolume;
            sound.IsPlaying = true;
        }
    }

    public void Stop(string name)
    {
        Audio.Audio sound = GetAudioWithName(name);
        if (sound != null)
        {
            sound.IsPlaying = false;
        }
    }
}
