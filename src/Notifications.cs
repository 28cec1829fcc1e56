using UnityEngine;

public class Notifications {

	#if UNITY_ANDROID
	private static AndroidJavaObject currentActivity;

	/// <summary>
	/// Keeps the activity that mobileIntegration passes; until then notifications are dropped.
	/// </summary>
	public static void inicializar(AndroidJavaObject activity){
		currentActivity = activity;
	}
	#endif

	/// <summary>
	/// Schedules a local notification shown after the given seconds; id names it.
	/// </summary>
	public static void createNotification(string title, string text, int seconds, string id){
		#if UNITY_ANDROID
		if (currentActivity != null) {
			currentActivity.Call ("createNotification", title, text, seconds, id);
		}
		#endif
	}
}
