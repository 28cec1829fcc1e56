/*
 * Keeps the game's shared state in static fields that every scene reads and writes, backed by one
 * GameManager object that survives scene loads. Awake sets up the text and save managers, picks a
 * language and profile, then loads the rule tables for that profile. These must be ready before
 * Start calls sgm.Retrieve, and before any static method that uses sgm. Scene changes run as
 * coroutines: each fades the audio buses, waits, then loads a scene. Purchases and profile changes
 * write to saved data through sgm, using the current game_profile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GameManager : MonoBehaviour
{
	[NonSerialized]
	public static GameManager gameManager;
	[NonSerialized]
	public static int num_minijuegos = 12;
	[NonSerialized]
	public static int selectedMiniGameId = 9;
	[NonSerialized]
	public static string minigameName = string.Empty;
	[NonSerialized]
	public static bool infinityMode;
	[NonSerialized]
	public static float secondsLeft;
	[NonSerialized]
	public static int difficulty = 1;
	[NonSerialized]
	public static string game_type = string.Empty;
	[NonSerialized]
	public static string game_profile = string.Empty;
	[NonSerialized]
	public static int n_buttons = 8;
	/// <summary>
	/// Maps selectedMiniGameId, used as an index from 0 to 11, to another id. GetMGOrderedId reads
	/// it that way: index 0 gives 3, and the default id 9 gives 5.
	/// </summary>
	[NonSerialized]
	public static int[] idNombresMinigame = new int[12]
	{
		3,
		1,
		10,
		9,
		6,
		2,
		11,
		8,
		4,
		5,
		7,
		12
	};
	[NonSerialized]
	public static TextManager tm;
	[NonSerialized]
	public static SaveGame_Manager sgm;
	[NonSerialized]
	public static string escenaAnterior = "Main Menu";
	[NonSerialized]
	public static bool flurryOn;
	[NonSerialized]
	public static int estrellasTotales;
	[NonSerialized]
	public static bool modoDios;
	/// <summary>
	/// Scratch grid that LeerReglas reuses for each CSV file; it ends up holding the last file
	/// read.
	/// </summary>
	[NonSerialized]
	public static string[,] csv;
	[NonSerialized]
	public static float[,] tiemposMJ;
	/// <summary>
	/// LeerReglas fills this with three tables, from time_bonus_0, time_bonus_1 and time_bonus_2,
	/// in that order.
	/// </summary>
	[NonSerialized]
	public static List<float[,]> bonusMJ;
	[NonSerialized]
	public static bool tiempoExtra;
	[NonSerialized]
	public static Server_Communication server_com;
	[NonSerialized]
	public static Gestion_Eventos_y_Logros gestor_eventos;

	public virtual void Awake()
	{
		// Force 60 frames
		Application.targetFrameRate = 60;

		// The newly loaded copy counts itself here, so any count above one means an earlier
		// instance is already in place.
		if (UnityEngine.Object.FindObjectsOfType(typeof(GameManager)).Length > 1)
		{
			UnityEngine.Object.Destroy(gameObject);
			Debug.Log("Duplicated GameManager, destroying! " + UnityEngine.Object.FindObjectsOfType(typeof(GameManager)).Length);
		}
		else
		{
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			gameManager = this;
			tm = TextManager.GetInstance();
			// The device language is only stored on first run; later runs keep the saved choice.
			if (PlayerPrefs.GetString("Language", string.Empty) == string.Empty)
			{
				PlayerPrefs.SetString("Language", SelectLanguage());
				print("Lang: " + SelectLanguage());
			}
			TextManager.LoadLanguage(PlayerPrefs.GetString("Language", "EN"));
			sgm = SaveGame_Manager.GetInstance();
			sgm.Start();
			game_profile = PlayerPrefs.GetString("GameProfile", string.Empty);
			// A missing or unknown saved profile falls back to Kid. SetProfile also reloads the
			// rules, so LeerReglas then runs twice in this path.
			if (game_profile != "Adult" && game_profile != "Kid")
			{
				SetProfile("Kid");
			}
			LeerReglas();
		}

		// Create Server_Communication and Gestor_eventos
		server_com = new GameObject().AddComponent<Server_Communication>();
		// These lines sit outside the branch, so a duplicate's Awake also replaces both static
		// references.
		gestor_eventos = new GameObject().AddComponent<Gestion_Eventos_y_Logros>();
	}

	public virtual void Start()
	{
		// GetInt returns 1 when the key is missing, so this writes the default and makes the key
		// exist on first launch.
		if (PlayerPrefs.GetInt("Sound_ON", 1) == 1)
		{
			PlayerPrefs.SetInt("Sound_ON", 1);
		}
		sgm.Retrieve();
	}

	public virtual void Update()
	{
	}

	public static void LeerReglas()
	{
		csv = CSVReaderJS.SplitCsvGrid(((TextAsset)Resources.Load("Csv/" + game_profile + "/tiempos_puntos", typeof(TextAsset))).text);
		tiemposMJ = ArrayCastFloat(csv);
		bonusMJ = new List<float[,]>();
		csv = CSVReaderJS.SplitCsvGrid(((TextAsset)Resources.Load("Csv/" + game_profile + "/time_bonus_0", typeof(TextAsset))).text);
		bonusMJ.Add(ArrayCastFloat(csv));
		csv = CSVReaderJS.SplitCsvGrid(((TextAsset)Resources.Load("Csv/" + game_profile + "/time_bonus_1", typeof(TextAsset))).text);
		bonusMJ.Add(ArrayCastFloat(csv));
		csv = CSVReaderJS.SplitCsvGrid(((TextAsset)Resources.Load("Csv/" + game_profile + "/time_bonus_2", typeof(TextAsset))).text);
		bonusMJ.Add(ArrayCastFloat(csv));
	}

	public static void SetLanguage(string lang)
	{
		PlayerPrefs.SetString("Language", lang);
		TextManager.LoadLanguage(lang);
	}

	public static void SetDifficulty(int difficultyLevel)
	{
		difficulty = difficultyLevel;
	}

	public static void SetMiniGame(int miniGameId)
	{
		selectedMiniGameId = miniGameId;
	}

	public virtual void PurchaseNoAds()
	{
		print("PurchaseNoAds GM");
		// game_profile is switched before each Retrieve and Store pair and restored at the end.
		// This writes the purchase to the Adult and Kid data in turn.
		var old_profile = GameManager.game_profile;
		//#ADULT
		GameManager.game_profile = "Adult";
		GameManager.sgm.Retrieve();
		SaveGame_Manager.sg.payed_version = 1;
		GameManager.sgm.Store();
		//#KIDS
		GameManager.game_profile = "Kid";
		GameManager.sgm.Retrieve();
		SaveGame_Manager.sg.payed_version = 1;
		GameManager.sgm.Store();

		GameManager.game_profile = old_profile;
	}

	public virtual void PurchaseMinigames()
	{
		print("PurchaseMinigames GM");
		var old_profile = GameManager.game_profile;
		//#ADULT
		GameManager.game_profile = "Adult";
		GameManager.sgm.Retrieve();
		SaveGame_Manager.sg.payed_version = 2;
		GameManager.sgm.Store();
		//#KIDS
		GameManager.game_profile = "Kid";
		GameManager.sgm.Retrieve();
		SaveGame_Manager.sg.payed_version = 2;
		GameManager.sgm.Store();

		GameManager.game_profile = old_profile;
	}


	public static IEnumerator LaunchMinigame(string info)
	{
		// Expects "id-difficulty". For example, "4-3" selects minigame 4 and maps difficulty 3 to
		// difficulty 2 with infinityMode on. A missing part or a non-numeric part throws.
		string[] auxArray = info.Split('-');
		selectedMiniGameId = int.Parse(auxArray[0]);
		difficulty = int.Parse(auxArray[1]);
		if (difficulty == 3)
		{
			difficulty = 2;
			infinityMode = true;
		}
		else
		{
			infinityMode = false;
		}
		print(selectedMiniGameId + "-" + difficulty);
		sgm.Retrieve();
		SaveGame_Manager.sg.ultimo_minijuego = selectedMiniGameId;
		SaveGame_Manager.sg.ultimo_dificultad = difficulty;
		SaveGame_Manager.sg.ultimo_energia = 0;
		sgm.Store();
		MasterAudio.FadeBusToVolume(Application.loadedLevelName, 0f, 0.7f);
		MasterAudio.FadeBusToVolume("BSO", 0f, 0.8f);
		// The wait is longer than both fades (0.7 s and 0.8 s), so the audio is silent before the
		// scene loads.
		yield return new WaitForSeconds(1.1f);
		Application.LoadLevel("Minigame Base");
	}

	public static IEnumerator LoadScene(string scene)
	{
		MasterAudio.FadeBusToVolume(Application.loadedLevelName, 0f, 0.7f);
		MasterAudio.FadeBusToVolume("BSO", 0f, 0.8f);
		yield return new WaitForSeconds(1f);
		// Records the scene being left, so LoadEscenaAnterior can go back to it.
		escenaAnterior = Application.loadedLevelName;
		Application.LoadLevel(scene);
	}

	public static IEnumerator LoadEscenaAnterior()
	{
		if (escenaAnterior == string.Empty)
		{
			escenaAnterior = "Main Menu";
		}
		// Going back never reopens a minigame scene directly; it goes to the level selector
		// instead.
		if (escenaAnterior == "Minigame Base")
		{
			escenaAnterior = "Level Selector";
		}
		MasterAudio.FadeBusToVolume(Application.loadedLevelName, 0f, 0.6f);
		MasterAudio.FadeBusToVolume("BSO", 0f, 0.6f);
		yield return new WaitForSeconds(1f);
		string auxScene = escenaAnterior;
		// The current and previous scenes swap, so calling this twice goes back and forth between
		// two scenes.
		escenaAnterior = Application.loadedLevelName;
		Application.LoadLevel(auxScene);
	}

	public static void SetProfile(string new_profile)
	{
		// Any value other than Adult or Kid is ignored. The profile is set before LeerReglas
		// because the CSV paths are built from game_profile.
		if (new_profile == "Adult" || new_profile == "Kid")
		{
			game_profile = new_profile;
			PlayerPrefs.SetString("GameProfile", new_profile);
			LeerReglas();
			sgm.Retrieve();
			int profileIndex;
			if (new_profile == "Kid")
			{
				profileIndex = 0;
			}
			else
			{
				profileIndex = 1;
			}
			SaveGame_Manager.sg.game_profile = profileIndex;
			sgm.Store();
		}
	}

	public static bool SwitchSound()
	{
		// Treats a missing key as off, while Start's default is on. The return value is the new
		// state: if sound was on, it is muted and false is returned.
		bool soundOn = PlayerPrefs.GetInt("Sound_ON", 0) == 1;
		if (soundOn)
		{
			PlayerPrefs.SetInt("Sound_ON", 0);
			MasterAudio.MasterVolumeLevel = 0f;
			MasterAudio.PlaylistMasterVolume = 0f;
		}
		else
		{
			PlayerPrefs.SetInt("Sound_ON", 1);
			MasterAudio.MasterVolumeLevel = 1f;
			MasterAudio.PlaylistMasterVolume = 1f;
		}
		print("Sound_ON " + soundOn);
		return !soundOn;
	}

	public static float[,] ArrayCastFloat(string[,] inArray)
	{
		// GetUpperBound gives the last index, so the result is one row and one column smaller than
		// the input. A 5×3 grid becomes 4×2, and the last row and column are not copied.
		float[,] array = new float[inArray.GetUpperBound(0), inArray.GetUpperBound(1)];
		for (int x = 0; x < inArray.GetUpperBound(1); x++)
		{
			for (int y = 0; y < inArray.GetUpperBound(0); y++)
			{
				float parsed;
				// Cells that don't parse as a float, such as blank ones, become -1.
				array[y, x] = ((!float.TryParse(inArray[y, x], out parsed)) ? (-1) : float.Parse(inArray[y, x]));
			}
		}
		return array;
	}

	public static int GetMGOrderedId()
	{
		return idNombresMinigame[selectedMiniGameId];
	}

	public static string SelectLanguage()
	{
		// Languages not listed below fall back to English.
		string result = "EN";
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Spanish:
			result = "ES";
			break;
		case SystemLanguage.Catalan:
			result = "CA";
			break;
		case SystemLanguage.French:
			result = "FR";
			break;
		case SystemLanguage.German:
			result = "DE";
			break;
		case SystemLanguage.Portuguese:
			result = "PT";
			break;
		}
		return result;
	}
}
