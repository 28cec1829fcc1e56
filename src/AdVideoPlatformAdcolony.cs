using UnityEngine;

public class AdVideoPlatformAdcolony : AdVideoPlatform {

    private static int coins_reward;


    public override void Init(onRewarderVideoViewed _callb)
    {
        callback = _callb;

#if UNITY_ANDROID && !UNITY_EDITOR
        string app_version = "1.0";
#else
		string app_version = "1.0";
#endif

        // Configure AdColony
        string[] zones = new string[] { RenmetraConfiguration.ADCOLONY_V4VC_ZONE_ID };
        AdColony.Configure(app_version, RenmetraConfiguration.ADCOLONY_APP_ID, zones);


        AdColony.OnVideoStarted = OnVideoStarted;
        AdColony.OnVideoFinished = OnVideoFinished;
        AdColony.OnV4VCResult = OnV4VCResult;
        coins_reward = AdColony.GetV4VCAmount(RenmetraConfiguration.ADCOLONY_V4VC_ZONE_ID);
        if (coins_reward == 0)
        {
            coins_reward = 50;
        }

    }

    public override bool isRewardedVideoAvailable()
    {
        return AdColony.IsV4VCAvailable(RenmetraConfiguration.ADCOLONY_V4VC_ZONE_ID);
    }

    public override bool isAdVideoAvailable()
    {
        return AdColony.IsVideoAvailable();
    }

    public override void showRewardedVideo()
    {
        AdColony.ShowV4VC(false, RenmetraConfiguration.ADCOLONY_V4VC_ZONE_ID);
    }

    public override void showAdVideo()
    {
        AdColony.ShowVideoAd(RenmetraConfiguration.ADCOLONY_V4VC_ZONE_ID);
    }

    public override void onApplicationPause(bool pause)
    {

    }



    private void OnVideoStarted()
    {
        Debug.Log("Ad playing.");
    }

    private void OnVideoFinished(bool ad_shown)
    {
        Debug.Log("Ad finished.");
    }

    private void OnV4VCResult(bool success, string name, int amount)
    {
        if (success)
        {
            Debug.Log("Awarded " + amount + " " + name);
            if (callback != null)
            {
                callback(name, amount);
            }
        }
    }



}
