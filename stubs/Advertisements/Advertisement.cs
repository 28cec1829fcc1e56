// Stands in for Unity Ads 1.x (UnityEngine.Advertisements): no ad is ever ready unless a test puts a zone in ReadyZones, or the start's setting makes every zone ready.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public enum DebugLevel { None = 0, Error = 1, Warning = 2, Info = 4, Debug = 8 }

        /// <summary>Zones with an ad ready to show (test hook; empty: no ad anywhere).</summary>
        public static readonly HashSet<string> ReadyZones = new HashSet<string>();
        /// <summary>Every zone has an ad ready (the start's GAME_ADS_READY setting).</summary>
        public static bool AllZonesReady;
        /// <summary>Zones shown, in order ("" for the default zone) (test hook).</summary>
        public static readonly List<string> Shown = new List<string>();

        public static DebugLevel debugLevel { get; set; }
        private static string gameId;
        public static bool isInitialized { get { return gameId != null; } }

        public static void Reset() { ReadyZones.Clear(); Shown.Clear(); gameId = null; debugLevel = DebugLevel.None; }

        public static void Initialize(string appId, bool testMode = false)
        {
            gameId = appId ?? "";
            Console.WriteLine("Advertisement: Initialize " + appId + (testMode ? " (test mode)" : ""));
        }

        /// <summary>The default zone is ready when any zone is.</summary>
        public static bool isReady() { return isInitialized && (AllZonesReady || ReadyZones.Count > 0); }
        public static bool isReady(string zoneId) { return zoneId == null ? isReady() : isInitialized && (AllZonesReady || ReadyZones.Contains(zoneId)); }

        public static void Show() { Show(null, null); }

        public static void Show(string zoneId, ShowOptions options = null)
        {
            if (!isReady(zoneId)) { Console.WriteLine("Advertisement: no ad ready in " + (zoneId ?? "the default zone")); return; }
            Shown.Add(zoneId ?? "");
            Console.WriteLine("Advertisement: Show " + (zoneId ?? "default zone"));
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
