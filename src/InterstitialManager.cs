using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InterstitialManager : MonoBehaviour
{

	public enum Platform
	{
		Any=0, GooglePlay, iOS, Amazon, WindowsPhone
	}

	public enum KeyPoint
	{
		Any = 0, 
		PostGame, 
		PreGame, 
		GameDeadPoint,
		PostLoadScreen, 
		InterNavigationScreen, 
		PauseScreenExitGame, 
		PauseScreenWait, 
		PauseScreenContinue, 
		IncentivedCriticGamePoint, 
		IncentivedPreGameLost, 
		IncentivedPreGame, 
		IncentivedPrePurchase, 
		IncentivedWaitPoint, 
		MainMenu, 
		Lose, 
		EnterPoint6, 
		EnterPoint10, 
		TRANSICION_MINIJUEGO_OPCION, 
		FIN_PARTIDA_MINIJUEGO, 
		END
	}

	public enum ConditionResult
	{
		TrueAndShow=0, TrueAndNoShow, False
	}

	public class InterstitialCondition 
	{
		public int id;
		public Platform platform;
		public KeyPoint key_point;
		public int minTimeSinceFirstInstall;
		public int maxTimeSinceFirstInstall;
		public int minTimeSinceSessionStart;
		public int maxTimeSinceSessionStart;
		public int minTimeSinceLastSession;
		public int maxTimeSinceLastSession;
		public string frecuency;
		public string[] networks;
		public string[] zoneIDs;
		public bool blocking;
		private int ocurrences;
		private int current_network;

		public static InterstitialCondition Parse(string data)
		{
			string[] items = data.Split(",".ToCharArray());
			InterstitialCondition salida = new InterstitialCondition();
			salida.id = int.Parse(items[0]);
			salida.platform = (Platform) Enum.Parse(typeof(Platform), items[1]);
			salida.key_point = (KeyPoint) Enum.Parse(typeof(KeyPoint), items[2]);
			if (items[3] == string.Empty)
				salida.minTimeSinceFirstInstall = 0;
			else 
				salida.minTimeSinceFirstInstall = int.Parse(items[3]);

			if (items[4] == string.Empty)
				salida.maxTimeSinceFirstInstall = 10000000;
			else 
				salida.maxTimeSinceFirstInstall = int.Parse(items[4]);

			if (items[5] == string.Empty)
				salida.minTimeSinceSessionStart = 0;
			else 
				salida.minTimeSinceSessionStart = int.Parse(items[5]);

			if (items[6] == string.Empty)
				salida.maxTimeSinceSessionStart = 10000000;
			else 
				salida.maxTimeSinceSessionStart = int.Parse(items[6]);

			if (items[7] == string.Empty)
				salida.minTimeSinceLastSession = 0;
			else 
				salida.minTimeSinceLastSession = int.Parse(items[7]);

			if (items[8] == string.Empty)
				salida.maxTimeSinceLastSession = 10000000;
			else 
				salida.maxTimeSinceLastSession = int.Parse(items[8]);

			salida.frecuency = items[9];
			salida.networks = items[10].Split("|".ToCharArray());
			salida.zoneIDs = items[11].Split("|".ToCharArray());
			salida.blocking = items[12].StartsWith("Y");
			return salida;
		}

		public ConditionResult checkCondition(Platform p, KeyPoint k, int timeSinceFirstInstall, int timeSinceSessionStart, int timeSinceLastSession) 
		{		
			if (platform == p || platform == Platform.Any) {
				if (key_point == k || key_point == KeyPoint.Any) {				
					if (timeSinceFirstInstall >= minTimeSinceFirstInstall && timeSinceFirstInstall <= maxTimeSinceFirstInstall
						&& timeSinceSessionStart >= minTimeSinceSessionStart && timeSinceSessionStart <= maxTimeSinceSessionStart
						&& timeSinceLastSession >= minTimeSinceLastSession && timeSinceLastSession <= maxTimeSinceLastSession
					    ) {
						if (this.frecuency.Length > 0) {
							ocurrences = ocurrences % frecuency.Length;
							if (frecuency.Substring(ocurrences,1) == "Y") {
								ocurrences++;
								return ConditionResult.TrueAndShow;
							} else {
								ocurrences++;
								return ConditionResult.TrueAndNoShow;
							}
						} else {
							return ConditionResult.TrueAndNoShow;
						}
					}
				}
			}
			return ConditionResult.False;
		}

		public void initAds() {
			if (zoneIDs.Length == networks.Length) {
				for (int i = 0; i < networks.Length; i++) {
					if (networks[i].Trim() == "admob") {
						Banners.setupInterstitial(zoneIDs[i]);
					} else if (networks[i] == "videoad") {

					}
				}
			}
		}

		public void show() {
			if (zoneIDs.Length == networks.Length) {
				if (networks[current_network].Trim() == "admob") {
					Banners.showInterstitial(zoneIDs[current_network]);
				} else if (networks[current_network].Trim() == "videoad"){
					GameObject go = GameObject.Find("AdVideoManager");
					go.SendMessage("ShowInterstitialVideoJS", "interstitial_"+zoneIDs[current_network]);
				}
				current_network ++;
				current_network = current_network % networks.Length;
			}
		}
	}






	private static List<InterstitialCondition> conditionsList;

	public static InterstitialManager Instance = null;

	void Awake() {
		if (Instance != null) {
			Destroy(gameObject);
			return; 
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		StartCoroutine(GetInterstitialsFromServer());

		session_start_time = DateTime.Now;
		string last_session_start = PlayerPrefs.GetString("last_session_start",string.Empty);
		if (last_session_start == string.Empty) {
			time_since_last_session = 0;
		} else {
			DateTime last_session = DateTime.Parse(last_session_start);
			time_since_last_session = (int)(DateTime.Now - last_session).TotalMinutes;
		}
		PlayerPrefs.SetString("last_session_start",DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));

		string first_install_time = PlayerPrefs.GetString("first_install_time", string.Empty);
		if (first_install_time == string.Empty) {
			install_start_time = DateTime.Now;
			PlayerPrefs.SetString("first_install_time", install_start_time.ToString("yyyy/MM/dd HH:mm:ss"));
		} else {
			install_start_time = DateTime.Parse(first_install_time);
		}

		#if UNITY_IOS
		current_platform = Platform.iOS;
		#else
		current_platform = Platform.GooglePlay;
		#endif
	}

	private static DateTime session_start_time;
	private static int time_since_last_session;
	private static DateTime install_start_time;
	private static Platform current_platform;

	public static bool isFloodProtected() {
		string last_time_shown = PlayerPrefs.GetString("last_interstitial_time",string.Empty);
		if(!string.IsNullOrEmpty(last_time_shown))
		{
			DateTime lastShown = System.DateTime.Parse(last_time_shown); 
			int secondsFromLastVideo =  (int)(DateTime.Now-lastShown).TotalSeconds;
			if(secondsFromLastVideo>=RenmetraConfiguration.INTERSTITIALS_FLOOD_CONTROL)
				return false;
			else return true;
		}
		return false;
	}

	public static void showInterstitial(KeyPoint keyp) {		
		int timeSinceSessionStart = (int)(DateTime.Now - session_start_time).TotalMinutes;		
		int timeSinceFirstInstall = (int)(DateTime.Now - install_start_time).TotalMinutes;
		if(isFloodProtected())
		{
			print ("Interstitial FloodProtect");						
			return;
		}

		if (conditionsList==null)
		{
			print ("Interstitial null List");				
			return;		
		}
		foreach (InterstitialCondition settings in conditionsList) {
			ConditionResult result = settings.checkCondition(current_platform, keyp, timeSinceFirstInstall, timeSinceSessionStart, time_since_last_session);
			print(RenmetraUtils.GetJsonFromClass(result));				
			if (result == ConditionResult.TrueAndShow) {
				PlayerPrefs.SetString("last_interstitial_time",DateTime.Now.ToString());
				settings.show();
				break;
			} else if (settings.blocking) {
				if (result == ConditionResult.TrueAndNoShow || result == ConditionResult.TrueAndShow) {
					break;
				}
			}
		}
	}

	void LoadConditionList(string data) {
		conditionsList = new List<InterstitialCondition>();
		string[] lines = data.Split("\n".ToCharArray());
		for (int i =0; i < lines.Length; i++) {
			if (lines[i] != string.Empty && !lines[i].StartsWith("#")) {
				Debug.Log(lines[i]);
				if (lines[i].Split(",".ToCharArray()).Length < 13) {
					Debug.Log("Interstitials: skipping line with missing fields: " + lines[i]);
					continue;
				}
				InterstitialCondition condition;
				try {
					condition = InterstitialCondition.Parse(lines[i]);
				} catch (FormatException) {
					Debug.Log("Interstitials: skipping unreadable line: " + lines[i]);
					continue;
				} catch (OverflowException) {
					Debug.Log("Interstitials: skipping unreadable line: " + lines[i]);
					continue;
				} catch (ArgumentException) {
					Debug.Log("Interstitials: skipping unreadable line: " + lines[i]);
					continue;
				}
				if(condition.platform == Platform.Any || condition.platform == current_platform){
					condition.initAds();
					conditionsList.Add(condition);
				}
			}
		}
	}

	IEnumerator GetInterstitialsFromServer()
	{
		string salida = string.Empty;
		salida = GameStates.GetTextFile("interstitials");
		string url = RenmetraConfiguration.GAME_SERVER + "/BA_Interstitials.txt";
		WWW connector = new WWW(url);
		yield return connector;
		bool success = connector.error == null;
		if (success)
		{
			string result = connector.text;
			if (result != string.Empty) 
			{
				salida = result;
			}
			else 
			{
				Debug.Log("Interstitials: Empty response from server. INTERSTITIALS_SERVER_CONFIG_NAME=48;");
			}
		}
		LoadConditionList(salida);
	} 
}
