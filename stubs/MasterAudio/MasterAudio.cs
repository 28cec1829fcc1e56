// Stand-in for DarkTonic Master Audio's static API: sound groups, buses and playlists, kept as state and logged as they start (no sound is made).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MasterAudio
{
    // A sound group playing, from a transform or none, on a bus.
    public sealed class Voice
    {
        public string Group;
        public Transform Source;
        public string Bus;
    }

    public static float MasterVolumeLevel { get; set; } = 1f;
    public static float PlaylistMasterVolume { get; set; } = 1f;
    // Volume of each bus that was set or faded (the fade ends at once).
    public static Dictionary<string, float> BusVolumes = new Dictionary<string, float>();
    // Every sound group asked to play, in order.
    public static List<string> SoundsPlayed = new List<string>();
    // The voices playing now: one per group and transform; Stop* calls remove them.
    public static List<Voice> Playing = new List<Voice>();
    public static string CurrentPlaylist;

    public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f,
        string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
    {
        Play(sType, null);
    }

    public static void PlaySound3DAtTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null,
        float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
    {
        Play(sType, sourceTrans);
    }

    // The scenes' layout: music groups ("MUSIC_...") are on the "BSO" bus, the others on the bus named after the scene they play in.
    static void Play(string group, Transform source)
    {
        Debug.Log("MasterAudio sound: " + group);
        SoundsPlayed.Add(group);
        Playing.RemoveAll(v => v.Group == group && (object)v.Source == (object)source);
        Playing.Add(new Voice { Group = group, Source = source, Bus = group.StartsWith("MUSIC_", StringComparison.Ordinal) ? "BSO" : Application.loadedLevelName });
    }

    public static void StopAllOfSound(string sType)
    {
        Playing.RemoveAll(v => v.Group == sType);
    }

    public static void StopSoundGroupOfTransform(Transform sourceTrans, string sType)
    {
        Playing.RemoveAll(v => v.Group == sType && (object)v.Source == (object)sourceTrans);
    }

    public static void StopAllSoundsOfTransform(Transform sourceTrans)
    {
        Playing.RemoveAll(v => (object)v.Source == (object)sourceTrans);
    }

    public static void StopBus(string busName)
    {
        Playing.RemoveAll(v => v.Bus == busName);
    }

    public static void SetBusVolumeByName(string busName, float newVolume)
    {
        BusVolumes[busName] = newVolume;
    }

    public static void FadeBusToVolume(string busName, float newVolume, float fadeTime, Action completionCallback = null)
    {
        BusVolumes[busName] = newVolume;
        if (completionCallback != null) completionCallback();
    }

    // The bus goes; its voices play on with no bus.
    public static void DeleteBusByName(string busName)
    {
        BusVolumes.Remove(busName);
        foreach (Voice v in Playing) if (v.Bus == busName) v.Bus = null;
    }

    public static void StartPlaylist(string playlistName)
    {
        CurrentPlaylist = playlistName;
        Debug.Log("MasterAudio playlist: " + playlistName);
        List<PlaylistController> controllers = PlaylistController.Instances;
        if (controllers.Count > 0) controllers[0].StartPlaylist(playlistName);
    }
}
