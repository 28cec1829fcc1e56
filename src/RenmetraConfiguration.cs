/*
 * Holds static ad, analytics and server settings and, as a persistent singleton, configures in-app
 * products at startup. Awake keeps the first instance across scenes, destroys later copies and
 * then hands the product list to the inappsRenmetra reference, which has to be assigned for Init
 * to run.
 */
using UnityEngine;

public class RenmetraConfiguration : MonoBehaviour
{
    #region STATIC PARAMETERS
    //ADCOLONY
    public const string ADCOLONY_APP_ID = "YOUR_ADCOLONY_APP_ID";
    public const string ADCOLONY_V4VC_ZONE_ID = "YOUR_ADCOLONY_ZONE_ID";
    /// <summary>
    /// Comma-separated list, with no spaces, read by AdVideoManager.Start; its order sets which
    /// network is tried first.
    /// </summary>
    public static string VIDEO_PLATFORMS_AVAILABLE = "adcolony,unityads";

    //UNITY ADS VIDEO
    public static string UNITY_VIDEO_APP_ID = "YOUR_UNITY_ADS_GAME_ID";

    /// <summary>
    /// Together with the next value: at most 4 videos per game zone, with the window reopening once
    /// more than 60 whole minutes have passed since its first show.
    /// </summary>
    public const int MAX_VIDEOS_PER_TIMEDIFF = 4;
    public const int MINUTES_UNTIL_NEW_VIDEOAVAILABLE = 60;


    public const int INTERSTITIALS_FLOOD_CONTROL = 30;
    public const string INTERSTITIALS_SERVER_CONFIG_NAME = "48";

    //GRUPO GAMES
    public const int in_apps_id_3 = 3;

    public static string LEADERBOARD_ID = string.Empty;

    public static string ACHIEVEMENT_1 = string.Empty;

    public const string ANALYTICS_KEY = "YOUR_ANALYTICS_KEY";

    //GAME SERVER (Server_Communication, interstitials)
    public static string GAME_SERVER = "http://203.0.113.10:8080";
    #endregion


    public InAppsRenmetra inappsRenmetra;

    public InterstitialManager interstitials;


    public static RenmetraConfiguration instance = null;



    void Awake()
    {


            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }
        
        InitInAppPayments();

    }

    void InitInAppPayments()
    {
        System.Collections.Generic.List<InAppBase.InAppProduct> inAppsToConfigure = new System.Collections.Generic.List<InAppBase.InAppProduct>();

        // Ids 1 and 3 must match the cases in InAppsRenmetra.AwardProduct, or the purchase grants nothing.
        inAppsToConfigure.Add(new InAppBase.InAppProduct(1, "compra_noads", string.Empty, "...", true, 1, 0.99f));
        inAppsToConfigure.Add(new InAppBase.InAppProduct(3, "compra_drarerex", string.Empty, "...", true, 1, 0.99f));


        this.inappsRenmetra.Init(inAppsToConfigure);

    }
}
