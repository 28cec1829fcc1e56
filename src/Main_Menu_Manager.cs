/*
 * Runs the main menu scene. On Start it sets up audio, counts a login, may raise social or network
 * prompts through the shared Loading_Screen, shows an interstitial to players with payed_version 0
 * and, half a second later, queues server calls. Update maps the Android back key onto the
 * overlay, and LoadScene sends scene changes through the loading screen.
 */
using System;
using UnityEngine;

[Serializable]
public class Main_Menu_Manager : MonoBehaviour
{
	public GameManager gameManager ;
	public Loading_Screen ls ;
	
	public UnityEngine.UI.Button profile_button ;
	
	public int recordar_facebook_1;
	public int recordar_facebook_2;
	public int recordar_facebook_3;
	
	
	/// <summary>
	/// Login counts at which ShowSocialSelector is offered; with the values 2, 5 and 5, only the
	/// second and fifth logins match.
	/// </summary>
	public Main_Menu_Manager () {
		
		this.recordar_facebook_1 = 2 ;
		this.recordar_facebook_2 = 5 ;
		this.recordar_facebook_3 = 5 ;
	}
	
	public void Awake () {
	}
	
	public void Start () {
		
		if (PlayerPrefs.GetInt("Sound_ON",1)==0) {
			MasterAudio.MasterVolumeLevel=0;
			MasterAudio.PlaylistMasterVolume=0;
		}
		
		// The bus named after the current scene starts silent and fades to full volume over one
		// second; LoadScene later fades it back to 0.
		MasterAudio.SetBusVolumeByName(Application.loadedLevelName, 0);
		MasterAudio.FadeBusToVolume(Application.loadedLevelName, 1f, 1f);
		
		MasterAudio.PlaySound("MUSIC_TITOL", 2f);
		
		this.gameManager = GameObject.Find("GameManager").GetComponent("GameManager") as GameManager;
		this.ls = GameObject.Find("Camera Loading y PopUps").GetComponent("Loading_Screen") as Loading_Screen;
		
		MasterAudio.DeleteBusByName("Level Selector");
		
		// NewLogin runs before the checks below, so they see a count that already includes this
		// launch.
		this.NewLogin();
		
		// The social selector and the network reminder both fill the same modal_dialog, so when
		// both apply, the reminder's content is what is left showing.
		if (SaveGame_Manager.sg.num_logins==this.recordar_facebook_1 || SaveGame_Manager.sg.num_logins==this.recordar_facebook_2 || SaveGame_Manager.sg.num_logins==this.recordar_facebook_3)
			if (GameManager.game_profile=="Adult" && PlayerPrefs.GetInt("Social_Login",0)==0)
					ls.ShowSocialSelector();
		
		if (GameManager.gestor_eventos.check_network_reminder())
			ls.ShowNetworkReminder();
		
		GameManager.gestor_eventos.Actualizar_Noticicaciones_Regreso();
		
		if (SaveGame_Manager.sg.payed_version==0) {
			if (GameManager.escenaAnterior!="Stats")
				InterstitialManager.showInterstitial(InterstitialManager.KeyPoint.MainMenu);
			else
				InterstitialManager.showInterstitial(InterstitialManager.KeyPoint.Lose);
		}
		
		this.Invoke("ServerCom",0.5f);
	}
	
	public void ServerCom () {
		GameManager.server_com.cola.Add("Login");
		GameManager.server_com.cola.Add("SendFb");
		GameManager.server_com.cola.Add("GetSaveGame");
		GameManager.server_com.Next_Communication();
		Tracker.trackPageView("Main_Menu");
	}
	
	public void Update () {
		// The back key closes whatever the overlay is showing, or asks to quit if the overlay
		// canvas is off.
		if (Application.platform==RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
			if (this.ls.canvas.enabled == true)
				this.ls.Hide();
			else
				this.ShowCloseConfirmation();
		}
	}
	
	public void LoadScene (string scene) {
		this.ls.Show_Loading();
		
		// The first trip to "Level Selector" for each profile goes to "Intro" instead and sets the
		// flag, so later trips go straight through.
		if (PlayerPrefs.GetInt("Intro_Played_"+GameManager.game_profile, 0) == 0 && scene=="Level Selector") {
			PlayerPrefs.SetInt("Intro_Played_"+GameManager.game_profile, 1);
			StartCoroutine(GameManager.LoadScene("Intro"));
		} else
			StartCoroutine(GameManager.LoadScene(scene));
			
		MasterAudio.PlaySound("SFX_BUTTON_STATS_C");
		MasterAudio.FadeBusToVolume(Application.loadedLevelName, 0f, 0.6f);
	}
	
	public void NewLogin () {
		GameManager.sgm.Retrieve();
		SaveGame_Manager.sg.num_logins++;
		GameManager.sgm.Store();
	}
	
	public void ShowProfileSelection () {
		this.ls.ShowProfileSelection();
	}
	
	public void ShowCloseConfirmation () {
		this.ls.ShowCloseConfirmation();
	}
}
