using UnityEngine;

public class Tracker {

	#if UNITY_ANDROID
	private static AndroidJavaObject androidTracker;

	/// <summary>
	/// Keeps the Java tracker that mobileIntegration creates; until then every call is dropped.
	/// </summary>
	public static void inicializar(AndroidJavaObject tracker){
		androidTracker = tracker;
	}
	#endif

	public static void trackEvent(string category, string action, string label){
		#if UNITY_ANDROID
		if (androidTracker != null) {
			androidTracker.Call ("trackEvent", category, action, label);
		}
		#endif
	}

	public static void trackEvent(string category, string action, string label, long value){
		#if UNITY_ANDROID
		if (androidTracker != null) {
			androidTracker.Call ("trackEvent", category, action, label, value);
		}
		#endif
	}

	public static void trackVideos(string action, string zone){
		#if UNITY_ANDROID
		if (androidTracker != null) {
			androidTracker.Call ("trackVideos", action, zone);
		}
		#endif
	}

	public static void trackPageView(string page){
		#if UNITY_ANDROID
		if (androidTracker != null) {
			androidTracker.Call ("trackPageView", page);
		}
		#endif
	}

	public static void trackInAppPurchaseEvent(string product, int value){
		#if UNITY_ANDROID
		if (androidTracker != null) {
			androidTracker.Call ("trackInAppPurchaseEvent", product, value);
		}
		#endif
	}

	public static void trackCoinsRewardEvent(string reward, int coins){
		#if UNITY_ANDROID
		if (androidTracker != null) {
			androidTracker.Call ("trackCoinsRewardEvent", reward, coins);
		}
		#endif
	}
}
