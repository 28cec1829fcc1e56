// Stand-in for Master Audio's PlaylistController: plays a playlist's clips in order (as state; no sound is made).
using System;
using System.Collections.Generic;
using UnityEngine;

// A playlist "Combo0N" holds the clips Combo0N_A, Combo0N_B, Combo0N_C and Combo0N_D, played in this order and then again from A.
public class PlaylistController : MonoBehaviour
{
    public const int SongCount = 4;

    static readonly List<PlaylistController> instances = new List<PlaylistController>();

    public string PlaylistName;
    public int SongIndex;
    public float PlaylistVolume = 1f;
    AudioSource activeSource;

    // The live controllers, in the order they woke.
    public static List<PlaylistController> Instances
    {
        get
        {
            instances.RemoveAll(p => p == null);
            return instances;
        }
    }

    // The source playing the current clip; its clip is null until a playlist starts.
    public AudioSource ActiveAudioSource
    {
        get
        {
            if (activeSource == null) activeSource = gameObject.AddComponent<AudioSource>();
            string clipName = PlaylistName == null ? null : PlaylistName + "_" + (char)('A' + SongIndex);
            if (clipName == null) activeSource.clip = null;
            else if (activeSource.clip == null || activeSource.clip.name != clipName) activeSource.clip = new AudioClip { name = clipName };
            return activeSource;
        }
    }

    void Awake()
    {
        if (!instances.Contains(this)) instances.Add(this);
    }

    void OnDestroy()
    {
        instances.Remove(this);
    }

    internal void StartPlaylist(string playlistName)
    {
        PlaylistName = playlistName;
        SongIndex = 0;
    }

    public void FadeToVolume(float targetVolume, float fadeTime, Action callback = null)
    {
        PlaylistVolume = targetVolume;
        if (callback != null) callback();
    }

    public void PlayNextSong()
    {
        if (PlaylistName != null) SongIndex = (SongIndex + 1) % SongCount;
    }

    public void RestartPlaylist()
    {
        SongIndex = 0;
    }
}
