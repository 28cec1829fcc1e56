/*
 * Picks the first configured ad network that has a video ready, and limits how many videos each
 * game zone may show. Start builds the static platform list and gives every platform
 * awardedVideoViewed as its reward handler. The Show methods store the caller's callback in shared
 * static state, record the view and start the video; the platform's reward later comes back
 * through awardedVideoViewed to that callback. Per-zone counts and window start times persist in
 * PlayerPrefsEncrypted, and the JS methods wrap the public calls for a scene object named
 * JSVideos.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdVideoManager : MonoBehaviour
{

    /// <summary>
    /// Used as the zone by every JS call, so those calls share one rate-limit counter.
    /// </summary>
    public static string DEFAULT_VIDEO_ZONE = "renmetra-test-zone";

    public delegate void OnVideoViewed(string name, int n);

    static OnVideoViewed callback = null;
    static string gameZoneVideo = "";

    static List<AdVideoPlatform> plataformas;
    static Dictionary<string, int> hk;

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);

        plataformas = new List<AdVideoPlatform>();

        // Empty leaves plataformas empty, so every availability check returns false.
        string platformNames = RenmetraConfiguration.VIDEO_PLATFORMS_AVAILABLE;
        if (!string.IsNullOrEmpty(platformNames))
        {
            // Entries are matched exactly, spaces included; unknown names are skipped, and list
            // order sets which network is tried first.
            string[] split = platformNames.Split(",".ToCharArray());
            foreach (string s in split)
            {
                switch (s)
                {
                    case "adcolony":
                        plataformas.Add(new AdVideoPlatformAdcolony());
                        break;
                    case "unityads":
                        plataformas.Add(new AdVideoPlatformUnityAds());
                        break;
                }
            }
        }


        foreach (AdVideoPlatform plataforma in plataformas)
        {
            // Each platform reports rewards to awardedVideoViewed, which forwards them to
            // whichever callback the last ShowAwardedVideo stored.
            plataforma.Init(awardedVideoViewed);

        }


    }


    void OnApplicationPause(bool pause)
    {
        if (plataformas == null) return;

        foreach (AdVideoPlatform plataforma in plataformas)
        {
            plataforma.onApplicationPause(pause);
        }
    }


    #region JAVASCRIPT CALLS
    public void isAwardedVideoAvailableJS(string callbackName)
    {
        bool isAvailable = isAwardedVideoAvailable(AdVideoManager.DEFAULT_VIDEO_ZONE);
        // Requires a JSVideos object with a method named by callbackName, which receives the
        // availability bool.
        GameObject.Find("JSVideos").SendMessage(callbackName, isAvailable);
    }

    public void isInterstitialVideoAvailableJS(string callbackName)
    {
        bool isAvailable = isInterstitialVideoAvailable(DEFAULT_VIDEO_ZONE);
        GameObject.Find("JSVideos").SendMessage(callbackName, isAvailable);
    }

    public void ShowAwardedVideoJS(string callbackName)
    {
        ShowAwardedVideo(DEFAULT_VIDEO_ZONE, delegate (string videozone, int num)
        {
            GameObject.Find("JSVideos").SendMessage(callbackName, videozone);
        });
    }

    public void ShowInterstitialVideoJS()
    {
        ShowInterstitialVideo(DEFAULT_VIDEO_ZONE);
    }
    #endregion

    #region PUBLIC CALLS
    public static bool isAwardedVideoAvailable(string gameZone)
    {
        // The zone limit is checked before any platform, so a capped zone reports false even when
        // videos are ready.
        if (!userCanSeeVideo(gameZone)) return false;

        if (plataformas == null) return false;
        foreach (AdVideoPlatform plataforma in plataformas)
        {
            if (plataforma.isRewardedVideoAvailable()) return true;
        }

        return false;
    }

    public static bool isInterstitialVideoAvailable(string gameZone)
    {

        if (!userCanSeeVideo(gameZone)) return false;

        if (plataformas == null) return false;

        foreach (AdVideoPlatform plataforma in plataformas)
        {
            if (plataforma.isAdVideoAvailable()) return true;
        }

        return false;
    }

    public static void ShowAwardedVideo(string gameZone, OnVideoViewed _callb = null)
    {
        // Stored before the null check and kept after the call, so it replaces any earlier
        // callback; passing null leaves later rewards untracked and dropped.
        callback = _callb;
        if (plataformas == null) return;

        foreach (AdVideoPlatform plataforma in plataformas)
        {
            if (plataforma.isRewardedVideoAvailable())
            {
                // Only the first ready platform is used, and the view is counted when the show
                // starts, before any reward.
                Tracker.trackVideos("viewed", gameZone);
                registerVideoShown(gameZone);
                plataforma.showRewardedVideo();
                return;
            }
        }


    }

    public static void ShowInterstitialVideo(string gameZone)
    {
        if (plataformas == null) return;

        foreach (AdVideoPlatform plataforma in plataformas)
        {
            if (plataforma.isAdVideoAvailable())
            {
                Tracker.trackVideos("viewed", gameZone);
                registerVideoShown(gameZone);
                plataforma.showAdVideo();

                return;
            }
        }
    }
    #endregion



    /// <summary>
    /// Tracks and forwards only while a callback is stored; the callback is not cleared, so
    /// repeated rewards reach it again.
    /// </summary>
    public static void awardedVideoViewed(string nombre, int num)
    {
        if (callback != null)
        {
            Tracker.trackVideos("awarded", nombre);
            callback(nombre, num);
        }


    }

    /// <summary>
    /// Keeps a per-zone count and window start. With the 4-video, 60-minute settings, shows at
    /// minutes 0, 10, 20 and 30 store count 4 with start 0; a show at minute 61 is more than 60
    /// minutes after start, so the count resets to 1 and the start becomes 61.
    /// </summary>
    public static void registerVideoShown(string idGameLocation)
    {
        int numVideos = PlayerPrefsEncrypted.GetInt("Num-userCanSeeVideo-" + idGameLocation, 0);
        numVideos++;

        string timeStart = PlayerPrefsEncrypted.GetString("Start-userCanSeeVideo-" + idGameLocation, string.Empty);
        if (!string.IsNullOrEmpty(timeStart))
        {
            System.DateTime tsStart = System.DateTime.Parse(timeStart);
            // The cast truncates, so 60.9 minutes counts as 60 and does not yet reopen the window.
            int minutesElapsed = (int)(System.DateTime.Now - tsStart).TotalMinutes;
            if (minutesElapsed > RenmetraConfiguration.MINUTES_UNTIL_NEW_VIDEOAVAILABLE)
            {//si estamos fuera de margen
                PlayerPrefsEncrypted.SetInt("Num-userCanSeeVideo-" + idGameLocation, 1);
                PlayerPrefsEncrypted.SetString("Start-userCanSeeVideo-" + idGameLocation, System.DateTime.Now.ToString());
            }
            else
            {
                PlayerPrefsEncrypted.SetInt("Num-userCanSeeVideo-" + idGameLocation, numVideos);
            }
        }
        else
        {
            PlayerPrefsEncrypted.SetInt("Num-userCanSeeVideo-" + idGameLocation, 1);
            PlayerPrefsEncrypted.SetString("Start-userCanSeeVideo-" + idGameLocation, System.DateTime.Now.ToString());
        }
    }




    /// <summary>
    /// Returns true while the zone's count is below MAX_VIDEOS_PER_TIMEDIFF; once the count reaches
    /// it, returns true only after more than MINUTES_UNTIL_NEW_VIDEOAVAILABLE whole minutes since
    /// the stored start, or when no start is stored.
    /// </summary>
    public static bool userCanSeeVideo(string idGameLocation)
    {
        int numVideos = PlayerPrefsEncrypted.GetInt("Num-userCanSeeVideo-" + idGameLocation, 0);
        if (numVideos < RenmetraConfiguration.MAX_VIDEOS_PER_TIMEDIFF)
        {//si aún no le he mostrado los videos
            return true;
        }
        else
        { //si le he mostrado suficientes videos, miro si estoy en el margen
            string timeStart = PlayerPrefsEncrypted.GetString("Start-userCanSeeVideo-" + idGameLocation, string.Empty);
            if (!string.IsNullOrEmpty(timeStart))
            {
                System.DateTime tsStart = System.DateTime.Parse(timeStart);
                int minutesElapsed = (int)Mathf.Abs((float)(System.DateTime.Now - tsStart).TotalMinutes);
                if (minutesElapsed > RenmetraConfiguration.MINUTES_UNTIL_NEW_VIDEOAVAILABLE)
                {//si estamos fuera de margen
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
    }



  





}
