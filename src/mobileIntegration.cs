using UnityEngine;
using System.Runtime.InteropServices;

public class mobileIntegration:MonoBehaviour {
	public const string PREFS_NAME = "RenmetraUnityPackage";

	public static string PLATFORM = "android";
	#if UNITY_ANDROID
	public static AndroidJavaObject androidTracker;
	public static AndroidJavaObject currentActivity;
	#endif

	[DllImport ("__Internal")]
	private static extern void openShareUiC (string text, string url);

	public static bool initialized = false;
	public static float ad_time = 0.0F;
	public static bool bannerHidden = false;
	public static bool isLite = false;

	public static float Density { get; protected set; }     
	public static int DensityDPI { get; protected set; }      
	public static int HeightPixels { get; protected set; }     
	public static int WidthPixels { get; protected set; }     
	public static float ScaledDensity { get; protected set; }     
	public static float XDPI { get; protected set; }      
	public static float YDPI { get; protected set; }
	public static float RealSizeX { get { return WidthPixels / XDPI; } protected set { } }
	public static float RealSizeY { get { return HeightPixels / YDPI; } protected set { } }

	void Awake(){

		Object.DontDestroyOnLoad (this.gameObject); 
		if (this.gameObject.name != "mobileIntegration") {
			Debug.LogError ("This object MUST be called 'mobileIntegration' !");
		} else {
			inicializar (string.Empty, false);
		}
	}


	
	public static void inicializar(string url, bool lite){

		if (!initialized) {
			isLite = lite;
			#if UNITY_ANDROID && !UNITY_EDITOR
			AndroidJNI.AttachCurrentThread ();

			AndroidJavaClass UnityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			currentActivity = UnityPlayerClass.GetStatic<AndroidJavaObject> ("currentActivity");
			androidTracker = new AndroidJavaObject ("com.melrotia.androidtracker.Alerts", currentActivity, PREFS_NAME, "UA-XXXXXXX-X");

			initGame ();
			Tracker.inicializar (androidTracker);
			Notifications.inicializar (currentActivity);
			Banners.inicializar (currentActivity);
			#endif
			initialized = true;
		}
	}

	public static void initGame(){
		#if UNITY_ANDROID
		androidTracker.Call ("initialize", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty) ;
		#endif
	}

	public static int getVersionCode(){
		#if UNITY_ANDROID
		if (currentActivity != null) {
			return currentActivity.Call<int> ("getVersionCode");
		} else {
			return 0;
		}
		#else
		return 0;
		#endif
	}

	public static void shareIntent(string title, string body, string share_label){
		#if UNITY_ANDROID
		if (currentActivity != null) {
			currentActivity.Call("shareIntent", title, body, share_label);
		}
		#endif
	}

	public static void shareImageIntent(string title, string body, string path, string share_label){
		#if UNITY_ANDROID
		if (currentActivity != null) {
			currentActivity.Call("shareImageIntent", title, body, path, share_label);
		}
		#endif
	}

	public static void DisplayMetricsAndroid() // para auxiliar a calcular el tamaño de los butones etc.
	{
		if (Application.platform == RuntimePlatform.Android) {
			using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
			using (new AndroidJavaClass ("android.util.DisplayMetrics")) 
				using (var displayMetrics = new AndroidJavaObject ("android.util.DisplayMetrics"))
					using (var activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity"))
						using (var windowManager = activity.Call<AndroidJavaObject> ("getWindowManager")) 
							using (var display = windowManager.Call<AndroidJavaObject> ("getDefaultDisplay")) 
							{
					display.Call ("getMetrics", displayMetrics);
					Density = displayMetrics.Get<float> ("density");
					DensityDPI = displayMetrics.Get<int> ("densityDpi");
					HeightPixels = displayMetrics.Get<int> ("heightPixels");
					WidthPixels = displayMetrics.Get<int> ("widthPixels");
					ScaledDensity = displayMetrics.Get<float> ("scaledDensity");
					XDPI = displayMetrics.Get<float> ("xdpi");
					YDPI = displayMetrics.Get<float> ("ydpi");
								}
		}
	}

	public static bool hasInternet () {
		bool hasInternet = false;
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			hasInternet = true;
		}
		return hasInternet;
	}
	public static void setImmersiveMode(){
		#if UNITY_ANDROID
		if (currentActivity != null) {
			Debug.Log("setInmersiveMode");
			currentActivity.Call("setInmersiveMode");
		}
		#endif
	}
}
