/*
 * Adapts the Unity Ads SDK to AdVideoPlatform: Init stores the reward handler and starts the SDK,
 * and availability maps to whether the rewarded placement or the default placement is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdVideoPlatformUnityAds : AdVideoPlatform {

    public override void Init(onRewarderVideoViewed _callb)
    {
        callback = _callb;
        // Configure UnityAds SDK
        Advertisement.debugLevel = Advertisement.DebugLevel.None;
        Advertisement.Initialize(RenmetraConfiguration.UNITY_VIDEO_APP_ID, false);
    }

    public override bool isRewardedVideoAvailable()
    {
        return Advertisement.isReady("rewardedVideoZone");
    }

    public override bool isAdVideoAvailable()
    {
        return Advertisement.isReady();
    }

    public override void showRewardedVideo()
    {
        Advertisement.Show("rewardedVideoZone", new ShowOptions
        {
            resultCallback = result =>
            {
                if (result == ShowResult.Finished)
                {
                    // Only a fully finished show rewards; it reports an empty name and zero
                    // amount, and skipped or failed shows give nothing.
                    if (callback != null) callback(string.Empty, 0);
                }
            }
        });
    }

    public override void showAdVideo()
    {
        Advertisement.Show();
    }

    public override void onApplicationPause(bool pause)
    {

    }
}
