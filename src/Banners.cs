using UnityEngine;

/// <summary>
/// Interstitial ads through the Android activity's own ad code; until inicializar gives the
/// activity, and on other platforms, the calls do nothing.
/// </summary>
public static class Banners
{
	#if UNITY_ANDROID
	private static AndroidJavaObject currentActivity;

	public static void inicializar(AndroidJavaObject activity)
	{
		currentActivity = activity;
	}
	#endif

	public static void setupInterstitial(string zoneId)
	{
		#if UNITY_ANDROID
		if (currentActivity != null) {
			currentActivity.Call("setupInterstitial", zoneId);
		}
		#endif
	}

	public static void showInterstitial(string zoneId)
	{
		#if UNITY_ANDROID
		if (currentActivity != null) {
			currentActivity.Call("showInterstitial", zoneId);
		}
		#endif
	}
}
