// Stands in for the legacy AdColony Unity plugin: no video is ever available unless a test puts a zone in AvailableZones, or the start's setting makes every zone ready.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AdColony
{
    public delegate void VideoStartedDelegate();
    public delegate void VideoFinishedDelegate(bool adShown);
    public delegate void V4VCResultDelegate(bool success, string name, int amount);

    public static VideoStartedDelegate OnVideoStarted;
    public static VideoFinishedDelegate OnVideoFinished;
    public static V4VCResultDelegate OnV4VCResult;

    /// <summary>Zones with a video ready (test hook; empty: no video anywhere).</summary>
    public static readonly HashSet<string> AvailableZones = new HashSet<string>();
    /// <summary>Every configured zone has a video ready (the start's GAME_ADS_READY setting).</summary>
    public static bool AllZonesReady;
    /// <summary>Each V4VC zone's reward, as its dashboard would set it (test hook; absent: "" and 0).</summary>
    public static readonly Dictionary<string, (string name, int amount)> V4VCRewards = new Dictionary<string, (string name, int amount)>();

    private static string[] configuredZones = new string[0];
    public static string AppId { get; private set; }

    public static void Reset()
    {
        AvailableZones.Clear(); V4VCRewards.Clear(); configuredZones = new string[0]; AppId = null;
        OnVideoStarted = null; OnVideoFinished = null; OnV4VCResult = null;
    }

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        AppId = appId;
        configuredZones = zoneIds ?? new string[0];
        Console.WriteLine("AdColony: Configure " + appId + " v" + appVersion + " zones " + string.Join(",", configuredZones));
    }

    private static bool Ready(string zone) { return AppId != null && configuredZones.Contains(zone) && (AllZonesReady || AvailableZones.Contains(zone)); }

    public static int GetV4VCAmount(string zone) { return V4VCRewards.TryGetValue(zone ?? "", out var r) ? r.amount : 0; }
    public static bool IsV4VCAvailable(string zone) { return Ready(zone); }
    public static bool IsVideoAvailable() { return configuredZones.Any(Ready); }

    public static bool ShowVideoAd(string zone = null)
    {
        zone = zone ?? configuredZones.FirstOrDefault(Ready);
        if (zone == null || !Ready(zone)) { Console.WriteLine("AdColony: no video available in " + (zone ?? "any zone")); return false; }
        Console.WriteLine("AdColony: ShowVideoAd " + zone);
        if (OnVideoStarted != null) OnVideoStarted();
        if (OnVideoFinished != null) OnVideoFinished(true);
        return true;
    }

    public static bool ShowV4VC(bool popup, string zone)
    {
        if (!Ready(zone)) { Console.WriteLine("AdColony: no V4VC video available in " + zone); return false; }
        V4VCRewards.TryGetValue(zone, out var reward);
        Console.WriteLine("AdColony: ShowV4VC " + zone + " reward " + reward.amount + " " + reward.name);
        if (OnVideoStarted != null) OnVideoStarted();
        if (OnVideoFinished != null) OnVideoFinished(true);
        if (OnV4VCResult != null) OnV4VCResult(true, reward.name ?? "", reward.amount);
        return true;
    }
}
