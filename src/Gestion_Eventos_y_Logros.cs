/*
 * Tracks which of 35 achievements the player has earned, keeps those flags as JSON in PlayerPrefs,
 * and reports earned ones to the platform game service. Awake loads the flags and sets the
 * reminder thresholds; three seconds after Start, saved achievements are replayed to the service
 * if the player is logged in. The Check_ methods read totals from the save data through Contar or
 * from the friends list, and call Send_Achievement for each threshold reached, which marks and
 * saves the flag so that, for the Adult profile, each achievement is sent once.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
public class Gestion_Eventos_y_Logros : MonoBehaviour {
	/// <summary>
	/// Indexed by achievement number; index 0 is never set by any of the Check_ methods shown here.
	/// </summary>
	public bool[] logros_conseguidos = new bool[35];
	/// <summary>
	/// Column 0 holds the id sent on Android and column 1 the id sent on iOS, both for the same
	/// achievement index.
	/// </summary>
	public string[,] id_logros = new string[35, 2];
	public int recordar_facebook_stats_1;
	public int recordar_facebook_stats_2;
	public int show_network_reminder_1;
	public int show_network_reminder_2;
	public int show_network_reminder_3;
	public virtual void Awake() {
		init_logros();
		recordar_facebook_stats_1 = 2;
		recordar_facebook_stats_2 = 6;
		show_network_reminder_1 = 6;
		show_network_reminder_2 = 12;
		show_network_reminder_3 = 20;
	}
	/// <summary>
	/// The three second delay puts the replay after Awake has loaded the flags.
	/// </summary>
	public virtual void Start() { Invoke("Check_Logros_Demorados", 3.0F); }
	public virtual void Actualizar_Noticicaciones_Regreso() {
		// Delays are in seconds: 259200 is 3 days, 604800 is 7, 1296000 is 15 and 2592000 is 30.
		Notifications.createNotification(TextManager.GetText("notification_title_3dia"), TextManager.GetText("notification_text_3dia"), 259200, "brainaliens.notification.comeback_3d");
		Notifications.createNotification(TextManager.GetText("notification_title_7dia"), TextManager.GetText("notification_text_7dia"), 604800, "brainaliens.notification.comeback_7d");
		Notifications.createNotification(TextManager.GetText("notification_title_15dia"), TextManager.GetText("notification_text_15dia"), 1296000, "brainaliens.notification.comeback_15d");
		Notifications.createNotification(TextManager.GetText("notification_title_30dia"), TextManager.GetText("notification_text_30dia"), 2592000, "brainaliens.notification.comeback_30d");
	}
	/// <summary>
	/// True only for an Adult profile logged in socially whose login count is exactly 6, 12 or 20,
	/// so the reminder fires on those logins and no others.
	/// </summary>
	public virtual bool check_network_reminder() { return ((((PlayerPrefs.GetInt("Social_Login", 0) == 1) && ((SaveGame_Manager.sg.num_logins == show_network_reminder_1) || ((SaveGame_Manager.sg.num_logins == show_network_reminder_2) || (SaveGame_Manager.sg.num_logins == show_network_reminder_3)))) && (GameManager.game_profile == "Adult"))); }
	/// <summary>
	/// True only for an Adult profile not logged in socially whose stats screen count is exactly 2
	/// or 6.
	/// </summary>
	public virtual bool check_recordar_fb_stats() { return ((((PlayerPrefs.GetInt("Social_Login", 0) == 0) && ((PlayerPrefs.GetInt("stats_showed_times", 0) == recordar_facebook_stats_1) || (PlayerPrefs.GetInt("stats_showed_times", 0) == recordar_facebook_stats_2))) && (GameManager.game_profile == "Adult"))); }
	public virtual void Check_Logros_Demorados() {
		print("Check Logros Demorados");
		// Whenever the service reports a login, the flag is set here and the next test then
		// passes, so the replay runs on every start that finds the player logged in.
		if (GameServicesBase.isLoggedGames()) { PlayerPrefs.SetInt("logros_demorados", 1); }
		if ((GameServicesBase.isLoggedGames() && (PlayerPrefs.GetInt("logros_demorados", 0) == 1))) { Enviar_Logros_Demorados(); }
	}
	public virtual void Enviar_Logros_Demorados() {
		print("Enviando Logros Demorados");
		// Clearing the in-memory flags first stops Send_Achievement_No_Track from skipping
		// achievements that are already saved as earned; for a non-Adult profile nothing is resent
		// and the flags stay cleared.
		for (int n = 0; n < logros_conseguidos.Length; n++) { logros_conseguidos[n] = false; }
		string guardado = PlayerPrefs.GetString("logros_conseguidos", string.Empty);
		bool[] conseguidos = RenmetraUtils.GetFromJson<bool[]>(guardado);
		// Each resend also sets its flag again and rewrites the saved JSON, so the saved set is
		// rebuilt from what is sent.
		for (int x = 0; x < conseguidos.Length; x++) { if (conseguidos[x]) { Send_Achievement_No_Track(x); } }
		PlayerPrefs.SetInt("logros_demorados", 0);
	}
	public virtual void init_logros() {
		print("Init Logros");
		string guardado = PlayerPrefs.GetString("logros_conseguidos", string.Empty);
		for (int n = 0; n < logros_conseguidos.Length; n++) { logros_conseguidos[n] = false; }
		// On first run the all-false array is written so later loads find a saved value; otherwise
		// only true entries are copied over the cleared array.
		if (guardado == string.Empty) { PlayerPrefs.SetString("logros_conseguidos", RenmetraUtils.GetJsonFromClass(logros_conseguidos)); }
		else {
			bool[] conseguidos = RenmetraUtils.GetFromJson<bool[]>(guardado);
			for (int x = 0; x < conseguidos.Length; x++) { if (conseguidos[x]) { logros_conseguidos[x] = true; } }
		}
		// Index 0 gets empty ids on both platforms.
		id_logros[0, 0] = string.Empty;
		id_logros[0, 1] = string.Empty;
		id_logros[1, 0] = "GOOGLE_ACHIEVEMENT_ID_01";
		id_logros[1, 1] = "brainaliens.social";
		id_logros[2, 0] = "GOOGLE_ACHIEVEMENT_ID_02";
		id_logros[2, 1] = "brainaliens.agil";
		id_logros[3, 0] = "GOOGLE_ACHIEVEMENT_ID_03";
		id_logros[3, 1] = "brainaliens.veloz";
		id_logros[4, 0] = "GOOGLE_ACHIEVEMENT_ID_04";
		id_logros[4, 1] = "brainaliens.ultrasonico";
		id_logros[5, 0] = "GOOGLE_ACHIEVEMENT_ID_05";
		id_logros[5, 1] = "brainaliens.ataque";
		id_logros[6, 0] = "GOOGLE_ACHIEVEMENT_ID_06";
		id_logros[6, 1] = "brainaliens.guillermo";
		id_logros[7, 0] = "GOOGLE_ACHIEVEMENT_ID_07";
		id_logros[7, 1] = "brainaliens.marte";
		id_logros[8, 0] = "GOOGLE_ACHIEVEMENT_ID_08";
		id_logros[8, 1] = "brainaliens.jupiter";
		id_logros[9, 0] = "GOOGLE_ACHIEVEMENT_ID_09";
		id_logros[9, 1] = "brainaliens.saturno";
		id_logros[10, 0] = "GOOGLE_ACHIEVEMENT_ID_10";
		id_logros[10, 1] = "brainaliens.sheriff";
		id_logros[11, 0] = "GOOGLE_ACHIEVEMENT_ID_11";
		id_logros[11, 1] = "brainaliens.memoria";
		id_logros[12, 0] = "GOOGLE_ACHIEVEMENT_ID_12";
		id_logros[12, 1] = "brainaliens.escribano";
		id_logros[13, 0] = "GOOGLE_ACHIEVEMENT_ID_13";
		id_logros[13, 1] = "brainaliens.tocala";
		id_logros[14, 0] = "GOOGLE_ACHIEVEMENT_ID_14";
		id_logros[14, 1] = "brainaliens.sherlock";
		id_logros[15, 0] = "GOOGLE_ACHIEVEMENT_ID_15";
		id_logros[15, 1] = "brainaliens.mente";
		id_logros[16, 0] = "GOOGLE_ACHIEVEMENT_ID_16";
		id_logros[16, 1] = "brainaliens.expediente";
		id_logros[17, 0] = "GOOGLE_ACHIEVEMENT_ID_17";
		id_logros[17, 1] = "brainaliens.cazador";
		id_logros[18, 0] = "GOOGLE_ACHIEVEMENT_ID_18";
		id_logros[18, 1] = "brainaliens.atento";
		id_logros[19, 0] = "GOOGLE_ACHIEVEMENT_ID_19";
		id_logros[19, 1] = "brainaliens.elemental";
		id_logros[20, 0] = "GOOGLE_ACHIEVEMENT_ID_20";
		id_logros[20, 1] = "brainaliens.einstein";
		id_logros[21, 0] = "GOOGLE_ACHIEVEMENT_ID_21";
		id_logros[21, 1] = "brainaliens.humano";
		id_logros[22, 0] = "GOOGLE_ACHIEVEMENT_ID_22";
		id_logros[22, 1] = "brainaliens.salvador";
		id_logros[23, 0] = "GOOGLE_ACHIEVEMENT_ID_23";
		id_logros[23, 1] = "brainaliens.listo";
		id_logros[24, 0] = "GOOGLE_ACHIEVEMENT_ID_24";
		id_logros[24, 1] = "brainaliens.impasible";
		id_logros[25, 0] = "GOOGLE_ACHIEVEMENT_ID_25";
		id_logros[25, 1] = "brainaliens.calculador";
		id_logros[26, 0] = "GOOGLE_ACHIEVEMENT_ID_26";
		id_logros[26, 1] = "brainaliens.nervios";
		id_logros[27, 0] = "GOOGLE_ACHIEVEMENT_ID_27";
		id_logros[27, 1] = "brainaliens.aprendiz";
		id_logros[28, 0] = "GOOGLE_ACHIEVEMENT_ID_28";
		id_logros[28, 1] = "brainaliens.graduado";
		id_logros[29, 0] = "GOOGLE_ACHIEVEMENT_ID_29";
		id_logros[29, 1] = "brainaliens.licenciado";
		id_logros[30, 0] = "GOOGLE_ACHIEVEMENT_ID_30";
		id_logros[30, 1] = "brainaliens.doctorado";
		id_logros[31, 0] = "GOOGLE_ACHIEVEMENT_ID_31";
		id_logros[31, 1] = "brainaliens.nobel";
		id_logros[32, 0] = "GOOGLE_ACHIEVEMENT_ID_32";
		id_logros[32, 1] = "brainaliens.conocido";
		id_logros[33, 0] = "GOOGLE_ACHIEVEMENT_ID_33";
		id_logros[33, 1] = "brainaliens.famoso";
		id_logros[34, 0] = "GOOGLE_ACHIEVEMENT_ID_34";
		id_logros[34, 1] = "brainaliens.union";
	}
	/// <summary>
	/// The id arrives boxed and is unboxed to int for every array access.
	/// </summary>
	public virtual void Send_Achievement(object id) {
		if (!logros_conseguidos[RuntimeServices.UnboxInt32(id)]) {
			if ((GameManager.game_profile == "Adult")) {
				// Android reports the column 0 id and iOS the column 1 id; on any other platform,
				// or when logged out, the achievement is only marked and saved.
				if (((Application.platform == RuntimePlatform.Android) && (GameServicesBase.isLoggedGames()))) {
					GameServicesBase.setAchievement(id_logros[RuntimeServices.UnboxInt32(id), 0]);
					print(RuntimeServices.op_Addition("Logro ", id));
				}
				else if (((Application.platform == RuntimePlatform.IPhonePlayer) && (GameServicesBase.isLoggedGames()))) { GameServicesBase.setAchievement(id_logros[RuntimeServices.UnboxInt32(id), 1]); }
				// The flag is saved even when nothing was sent, so only the delayed replay after a
				// later login reports it.
				logros_conseguidos[RuntimeServices.UnboxInt32(id)] = true;
				PlayerPrefs.SetString("logros_conseguidos", RenmetraUtils.GetJsonFromClass(logros_conseguidos));
			}
			// The tracking event is outside the Adult check: for other profiles the flag is never
			// set, so the event fires again on each call, labelled like Complet_5_ followed by the
			// profile.
			Tracker.trackEvent("Evento", "Achievements", RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Complet_", id), "_"), GameManager.game_profile), RuntimeServices.UnboxInt64(id));
		}
	}
	/// <summary>
	/// Same marking and reporting as Send_Achievement but with no tracking event; the delayed
	/// replay uses it.
	/// </summary>
	public virtual void Send_Achievement_No_Track(object id) {
		if ((!logros_conseguidos[RuntimeServices.UnboxInt32(id)] && (GameManager.game_profile == "Adult"))) {
			if (((Application.platform == RuntimePlatform.Android) && (GameServicesBase.isLoggedGames()))) {
				GameServicesBase.setAchievement(id_logros[RuntimeServices.UnboxInt32(id), 0]);
				print(RuntimeServices.op_Addition("Logro ", id));
			}
			else if (((Application.platform == RuntimePlatform.IPhonePlayer) && (GameServicesBase.isLoggedGames()))) { GameServicesBase.setAchievement(id_logros[RuntimeServices.UnboxInt32(id), 1]); }
			logros_conseguidos[RuntimeServices.UnboxInt32(id)] = true;
			PlayerPrefs.SetString("logros_conseguidos", RenmetraUtils.GetJsonFromClass(logros_conseguidos));
		}
	}
	public virtual void Check_Logros_Fb() {
		// Friend thresholds stack, so 6 friends grants both 32 and 33.
		if ((PlayerPrefs.GetInt("Social_Login", 0) == 1)) { Send_Achievement(1); }
		int amigos = Num_Amigos_Fb();
		if ((amigos >= 1)) { Send_Achievement(32); }
		if ((amigos >= 5)) { Send_Achievement(33); }
		if ((amigos >= 10)) { Send_Achievement(34); }
	}
	public virtual void Check_Time_Bonus_Achievements(int val) {
		// Thresholds stack: a val of 7 grants achievements 2 and 3.
		if ((val >= 3)) { Send_Achievement(2); }
		if ((val >= 5)) { Send_Achievement(3); }
		if ((val >= 10)) { Send_Achievement(4); }
	}
	public virtual void Check_Shoots_Achievements() {
		int estrellas = Contar("Estrellas");
		if ((estrellas >= 3)) { Send_Achievement(5); }
		if ((estrellas >= 10)) { Send_Achievement(6); }
		if ((estrellas >= 25)) { Send_Achievement(7); }
		if ((estrellas >= 50)) { Send_Achievement(8); }
		if ((estrellas >= 80)) { Send_Achievement(9); }
		// Achievement 22 needs exactly 108 stars, not 108 or more.
		if ((estrellas == 108)) { Send_Achievement(22); }
	}
	public virtual void Dead_Alien_Achievement(int val) {
		// Alien ids 0 to 11 map to achievements 10 to 21; any other val grants nothing.
		if ((val == 0)) { Send_Achievement(10); }
		if ((val == 1)) { Send_Achievement(11); }
		if ((val == 2)) { Send_Achievement(12); }
		if ((val == 3)) { Send_Achievement(13); }
		if ((val == 4)) { Send_Achievement(14); }
		if ((val == 5)) { Send_Achievement(15); }
		if ((val == 6)) { Send_Achievement(16); }
		if ((val == 7)) { Send_Achievement(17); }
		if ((val == 8)) { Send_Achievement(18); }
		if ((val == 9)) { Send_Achievement(19); }
		if ((val == 10)) { Send_Achievement(20); }
		if ((val == 11)) { Send_Achievement(21); }
	}
	public virtual void Check_Infinite_Points_Achievements(int val) {
		if ((val >= 10)) { Send_Achievement(23); }
		if ((val >= 18)) { Send_Achievement(24); }
		if ((val >= 25)) { Send_Achievement(25); }
		if ((val >= 35)) { Send_Achievement(26); }
	}
	public virtual void Check_Games_Played_Achievements() {
		int partidas = Contar("Partidas");
		if ((partidas >= 5)) { Send_Achievement(27); }
		if ((partidas >= 15)) { Send_Achievement(28); }
		if ((partidas >= 40)) { Send_Achievement(29); }
		if ((partidas >= 75)) { Send_Achievement(30); }
		if ((partidas >= 150)) { Send_Achievement(31); }
	}
	public virtual bool Ha_Destruido_Alien(int alien_id) {
		GameManager.sgm.Retrieve();
		// True only when all three levels of that minigame have energy of at least 1.
		if (((SaveGame_Manager.sg.minigame_energia[alien_id, 0] < 1) || ((SaveGame_Manager.sg.minigame_energia[alien_id, 1] < 1) || (SaveGame_Manager.sg.minigame_energia[alien_id, 2] < 1)))) { print("Destruido " + alien_id + " False"); return false; }
		else {
			print("Destruido " + alien_id + " True");
			return true;
		}
	}
	public virtual int Num_Amigos_Fb() {
		// Reloads the friends list before counting, so the result reflects the latest stored list.
		GameManager.sgm.RetrieveFriendsList();
		print("Amigos " + SaveGame_Manager.friends_info_list.Count);
		return SaveGame_Manager.friends_info_list.Count;
	}
	public virtual int Contar(string queContamos) {
		int total = 0;
		// Reloads the save so counts use the current stored values.
		GameManager.sgm.Retrieve();
		for (int juego = 0; juego < GameManager.num_minijuegos; juego++) {
			for (int nivel = 0; nivel < 3; nivel++) {
				if (queContamos == "Estrellas") {
					// Each level gives up to three stars, one each for energy of at least 0.5, at
					// least 0.75, and exactly 1.0; energy 0.8 gives 2 and 1.0 gives 3.
					total += SaveGame_Manager.sg.minigame_energia[juego, nivel] < 0.5F ? 0 : 1;
					total += SaveGame_Manager.sg.minigame_energia[juego, nivel] < 0.75F ? 0 : 1;
					total += SaveGame_Manager.sg.minigame_energia[juego, nivel] != 1.0F ? 0 : 1;
				}
				else if (queContamos == "Partidas") { total += SaveGame_Manager.sg.minigame_played_times[juego, nivel]; }
				else if (queContamos == "Puntos") {
					// Puntos adds both hits and the infinite-mode record for each level; an
					// unrecognised category leaves the total at 0.
					total += SaveGame_Manager.sg.minigame_aciertos[juego, nivel];
					total += SaveGame_Manager.sg.minigame_infinite_record[juego, nivel];
				}
			}
		}
		print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Num. ", queContamos), " "), total));
		return total;
	}
	/// <summary>
	/// Checks for a value of at least minVal in any level of any minigame, not a sum; an
	/// unrecognised category returns false.
	/// </summary>
	public virtual bool TieneMasDe(string queContamos, int minVal) {
		bool tiene = false;
		GameManager.sgm.Retrieve();
		for (int juego = 0; juego < GameManager.num_minijuegos; juego++) {
			for (int nivel = 0; nivel < 3; nivel++) {
				if (queContamos == "BonusTiempo") {
					if ((SaveGame_Manager.sg.minigame_max_combo[juego, nivel] >= minVal)) { tiene = true; }
				}
				else if (queContamos == "PuntosInfinito") { if ((SaveGame_Manager.sg.minigame_infinite_record[juego, nivel] >= minVal)) { tiene = true; } }
			}
		}
		print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Tiene mas ", queContamos), " de "), minVal), " = "), tiene));
		return tiene;
	}
}
