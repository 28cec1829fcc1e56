/*
 * Static ad interface whose methods do no ad work as written. Each one checks adMobInitialized and
 * leaves that branch empty. The query methods return false or zero whichever way the flag is set.
 */
using UnityEngine;

public class AdMob : MonoBehaviour
{

	public enum BANNER_POSITION
	{
		kBannerPositionTopCenter, // Default
		kBannerPositionBottomCenter,
		kBannerPositionCustom,
	}
	
	public enum BANNER_TYPE
	{
		kBannerTypeStandard,
		kBannerTypeMedium,
		kBannerTypeSmart,
		kBannerTypeFullSizeIPAD,
		kBannerTypeLeaderboardIPAD,
		kBannerTypeUnknown = -1,
	}

    /// <summary>
    /// Shared flag read by every method below. Nothing in this class sets it, so it stays false
    /// unless other code assigns it.
    /// </summary>
    public static bool adMobInitialized = false;
        
	public static void initAds (string _bannerID, BANNER_TYPE bannerType)
	{
		if (adMobInitialized) 
        {
        }
        else
		{
			// Both paths end without using the banner ID or type: false returns at once, and true
			// falls through the empty block.
			return;
		}
	}

	public static void SetOrientationToPortrait()
	{

	}

	public static void AddInterstitial(string key)
	{

	}

	public static void showBannerAd(BANNER_POSITION pos, Vector2 customPos)
	{
		if (adMobInitialized) 
        {
		} 
	}

	public static void precacheInterstitial(string index)
	{
		if (adMobInitialized) 
        {
		} 
	}

	public static void hideAd ()
	{
		if (adMobInitialized) 
        {
		} 
	}

	public static void disableAds ()
	{
		if (adMobInitialized) 
        {
		} 
	}

	public static bool isThereBannerAd ()
	{
		if (adMobInitialized) 
        {
		} 

		// This line is reached on both branches, so callers get false regardless of the flag.
		return false;
	}

	public static float getBannerHeight ()
	{
		if (adMobInitialized) 
        {
		} 
		return 0;
	}

	public static float getBannerWidth ()
	{
		if (adMobInitialized) 
        {
		} 
		return 0;
	}

	public static bool isBannerVisible ()
	{
		if (adMobInitialized) 
        {
		} 
		return false;
	}

	public static bool isThereInterstitial (string index)
	{
		if (adMobInitialized) 
        {
		} 
		return false;
	}

	public static void showInterstitial (string index)
	{
		if (adMobInitialized) 
        {
		} 
	}
}
