/*
 * Drives one overlay canvas that serves as loading screen, tutorial pop-up and modal dialog, with
 * a hand pointer on top. Awake looks up every widget by scene object name and hides it all. Each
 * Show_ method then turns on its own subset, and Hide turns everything off again; if pause is set,
 * Hide also puts Time.timeScale back to 1. Pop-up layout and the pop-up pause are applied one
 * frame late: Show_PopUp sets need_refresh and Update then calls Refresh_PopUp. Delayed pop-ups
 * park their arguments in the delayed_ fields until Invoke calls Show_Delayed_PopUp, and every
 * modal variant fills the shared modal_dialog before calling Show_Modal_Window.
 */
using System;
using UnityEngine;

[Serializable]
public class Loading_Screen : MonoBehaviour
{
	public Loading_Screen loading_Screen ;
	
	public Camera loading_camera ;
	public Canvas canvas ;
	public UnityEngine.UI.Image fondo ;
	
	public GameObject loading_text ;
	public UnityEngine.UI.Text loading_back_text ;
	public UnityEngine.UI.Text loading_front_text ;
	
	public UnityEngine.UI.Image nave_alien ;
	
	public UnityEngine.UI.Image popup ;
	public RectTransform popup_rect ;
	public UnityEngine.UI.Text popup_text ;
	public RectTransform popup_text_rect ;
	public UnityEngine.UI.Image profesor ;
	public UnityEngine.UI.Image rabito ;
	
	public GameObject boton ;
	
	/// <summary>
	/// Set by Show_PopUp and cleared by Refresh_PopUp, so the layout pass runs once for each pop-up
	/// shown.
	/// </summary>
	public bool need_refresh = false ;
	/// <summary>
	/// True while this screen has changed Time.timeScale; Hide reads it to decide whether to set
	/// the scale back to 1.
	/// </summary>
	public bool pause = false ;
	
	/// <summary>
	/// Arguments held between a Show_PopUp call with a positive delay and the Invoke that runs
	/// Show_Delayed_PopUp. There is only one set, so a second delayed call made before the first
	/// fires replaces them; Show_PopUp(string, bool) resets them.
	/// </summary>
	public string delayed_textId = "" ;
	public bool delayed_pause = false ;
	public bool delayed_one_time = false ;
	
	public Puntero_Mano puntero_mano ;
	
	public ModalDialog modal_dialog ;
	
	public void Start () {}
	
	/// <summary>
	/// Each lookup uses GameObject.Find, which only finds active objects. If a name is missing or
	/// inactive, the chained GetComponent call throws NullReferenceException and the rest of Awake
	/// does not run. Afterwards every widget is switched off, so nothing shows until a Show_ method
	/// is called.
	/// </summary>
	public void Awake () {
		
		this.delayed_textId = String.Empty ;
		this.delayed_pause = false ;
		this.delayed_one_time = false ;
		
		this.need_refresh = false ;
		this.pause = false ;
		
		this.loading_camera = GameObject.Find("Camera Loading y PopUps").GetComponent("Camera") as Camera;
		this.canvas         = GameObject.Find("Canvas Loading y PopUps").GetComponent("Canvas") as Canvas;
		this.fondo          = GameObject.Find("Fondo").GetComponent("Image") as UnityEngine.UI.Image;
		
		this.loading_text       = GameObject.Find("Text Back");
		this.loading_back_text  = GameObject.Find("Text Back").GetComponent("Text") as UnityEngine.UI.Text;
		this.loading_front_text = GameObject.Find("Text Front").GetComponent("Text") as UnityEngine.UI.Text;
		
		this.nave_alien = GameObject.Find("Alien").GetComponent("Image") as UnityEngine.UI.Image;
		
		this.popup        = GameObject.Find("Contenedor PopUp").GetComponent("Image") as UnityEngine.UI.Image;
		this.popup_rect   = GameObject.Find("Contenedor PopUp").GetComponent("RectTransform") as RectTransform;
		this.popup_text   = GameObject.Find("Text PopUp").GetComponent("Text") as UnityEngine.UI.Text;
		this.popup_text_rect = GameObject.Find("Text PopUp").GetComponent("RectTransform") as RectTransform;
		
		this.profesor = GameObject.Find("Profesor Popup").GetComponent("Image") as UnityEngine.UI.Image;
		this.rabito   = GameObject.Find("Rabo Globo").GetComponent("Image") as UnityEngine.UI.Image;
		this.boton    = GameObject.Find("Boton Popup");
		
		this.puntero_mano = GameObject.Find("Puntero Mano").GetComponent("Puntero_Mano") as Puntero_Mano;
		
		this.modal_dialog = GameObject.Find("Modal Dialog").GetComponent("ModalDialog") as ModalDialog;
		
		this.loading_camera.enabled = false;
		this.canvas.enabled = false;
		this.fondo.enabled  = false;
		// The background is left fully opaque here and in Hide because Show_Loading never sets its
		// alpha and relies on this value; Show_PopUp uses alpha 0 and Show_Modal_Window uses 0.8.
		this.fondo.color = new Color(this.fondo.color.r, this.fondo.color.g, this.fondo.color.b, 1);
		this.loading_text.SetActive(false);
		
		this.loading_back_text.text  = TextManager.GetText("Loading") + "...";
		this.loading_front_text.text = TextManager.GetText("Loading") + "...";
		
		this.nave_alien.enabled = false;
		
		this.popup.enabled         = false;
		this.popup_text.enabled    = false;
		this.profesor.enabled      = false;
		this.rabito.enabled        = false;
		this.boton.SetActive(false);
		
		this.puntero_mano.Show(false);
		
		this.modal_dialog.Show(false);
	}
	
	/// <summary>
	/// Also reached through Hide_PopUp, Boton_Clicked and any modal button wired to "Hide". Time is
	/// restored only when pause is set, so a time scale changed elsewhere is left alone.
	/// </summary>
	public void Hide () {
		if (this.pause) {
			Time.timeScale=1;
			this.pause=false;
		}
		this.loading_camera.enabled = false;
		this.canvas.enabled         = false;
		this.fondo.enabled          = false;
		this.fondo.color            = new Color(this.fondo.color.r, this.fondo.color.g, this.fondo.color.b, 1);
		this.loading_text.SetActive(false);
		
		this.nave_alien.enabled = false;
		
		this.popup.enabled      = false;
		this.popup_text.enabled = false;
		this.profesor.enabled   = false;
		this.rabito.enabled     = false;
		this.boton.SetActive(false);
		
		this.puntero_mano.Show(false);
		
		this.modal_dialog.Show(false);
	}
	
	public void Update () {
		if (this.need_refresh)
			this.Refresh_PopUp();
	}
	
	/// <summary>
	/// x and y go to the pointer's anchoredPosition, so they are relative to its anchors rather
	/// than screen pixels; pulsar chooses Pulsar over Apuntar before the pointer is shown.
	/// </summary>
	public void Show_Puntero (bool pulsar, float x, float y) {
		if (pulsar == true)
			this.puntero_mano.Pulsar();
		else
			this.puntero_mano.Apuntar();
		
		(this.puntero_mano.GetComponent(typeof(RectTransform)) as RectTransform).anchoredPosition = new Vector3(x,y,0);
		
		this.puntero_mano.Show(true);
	}
	
	/// <summary>
	/// With a positive delay the arguments are stored and Show_Delayed_PopUp runs after delay
	/// seconds through Invoke. Invoke counts scaled time, so while a pause holds Time.timeScale
	/// near 0 the pop-up is held back too.
	/// </summary>
	public void Show_PopUp (string textId, bool pause, bool one_time, float delay) {
		if (delay > 0) {
			this.delayed_textId   = textId;
			this.delayed_pause    = pause;
			this.delayed_one_time = one_time;
			Invoke("Show_Delayed_PopUp", delay);
		}
	}
	
	/// <summary>
	/// Re-enters through the one-time path or the direct path, depending on the stored flag.
	/// Show_PopUp(string, bool) clears the delayed fields afterward, but they stay set when a
	/// one-time pop-up was already seen and nothing is shown.
	/// </summary>
	public void Show_Delayed_PopUp () {
		if (this.delayed_one_time)
			this.Show_OneTime_PopUp(this.delayed_textId, this.delayed_pause);
		else
			this.Show_PopUp(this.delayed_textId, this.delayed_pause);
	}
	
	/// <summary>
	/// The one-argument form is a minigame's tutorial: shown once per profile, pausing the game.
	/// </summary>
	public void Show_PopUp (string textId) {
		this.Show_OneTime_PopUp(textId, true);
	}
	
	/// <summary>
	/// The seen flag is a PlayerPrefs int keyed by text id plus profile, so each profile sees a
	/// pop-up once; for textId "Tutorial" and profile "Kid" the key is "Tutorial_Kid". The flag is
	/// written before the pop-up appears, so it counts as seen even if the player never dismisses
	/// it.
	/// </summary>
	public void Show_OneTime_PopUp (string textId, bool pause) {
		string l_textId = textId + "_" + GameManager.game_profile;
		int valor = PlayerPrefs.GetInt(l_textId, 0);
		if (valor == 0) {
			PlayerPrefs.SetInt(l_textId, 1);
			this.Show_PopUp(textId, pause);
		}
	}
	
	/// <summary>
	/// An empty textId shows nothing and only clears the delayed fields. The text is assigned
	/// before the layout step so that its preferredHeight can size the panel.
	/// </summary>
	public void Show_PopUp (string textId, bool pause) {
		float h ;
		if (textId != String.Empty) {
			MasterAudio.PlaySound("SFX_POPUP_01");
			
			this.loading_camera.enabled = true;
			this.canvas.enabled         = true;
			this.fondo.enabled          = true;
			this.fondo.color            = new Color(this.fondo.color.r, this.fondo.color.g, this.fondo.color.b, 0);
			this.popup.enabled          = true;
			this.popup_text.enabled     = true;
			
			this.profesor.enabled = true;
			this.rabito.enabled   = true;
			this.boton.SetActive(true);
			
			this.popup_text.text = TextManager.GetText(textId);
		
			MonoBehaviour.print("POP:["+textId+"] "+this.popup_text.text);
			// Worked example with preferredHeight 200: h = 720 - (200 + 36 + 64 + 10) = 410. The
			// panel's top edge then sits 410 units below the parent's top and its bottom 36 above
			// the parent's bottom. In a parent 720 units tall that leaves 274 units, which is the
			// text plus 74 of padding, and the right edge stays 321.5 in from the parent's right.
			h = 720 - (this.popup_text.preferredHeight + 36 + 64 + 10);
			
			this.popup_rect.anchorMin = new Vector2(0,0);
			this.popup_rect.anchorMax = new Vector2(1,1);
			this.popup_rect.offsetMin = new Vector2(36,36);
			this.popup_rect.offsetMax = new Vector2(-321.5f,-h);

			this.need_refresh = true;
			// The pause only takes effect in Refresh_PopUp on the next frame, so the pop-up gets
			// one frame of normal time to lay out. A pause already in force stays, so that Hide
			// still restores time.
			this.pause = this.pause || pause;
		}
		
		this.delayed_textId   = String.Empty;
		this.delayed_pause    = false;
		this.delayed_one_time = false;
	}
	
	/// <summary>
	/// Repeats the layout from Show_PopUp one frame later, then applies the pause with a tiny
	/// nonzero scale; Hide sets the scale back to 1 because pause is set.
	/// </summary>
	public void Refresh_PopUp () {
		float h = 720 - (this.popup_text.preferredHeight + 36 + 64 + 10);
		
		this.popup_rect.anchorMin = new Vector2(0,0);
		this.popup_rect.anchorMax = new Vector2(1,1);
		this.popup_rect.offsetMin = new Vector2(36,36);
		this.popup_rect.offsetMax = new Vector2(-321.5f,-h);
		
		this.need_refresh = false;
		
		if (this.pause)
			Time.timeScale = 0.0000001f;
	}
	
	/// <summary>
	/// Refreshes the label text, then shows the loading widgets over whatever background alpha was
	/// last set. The pointer's GameObject is deactivated here, rather than hidden through
	/// Show(false).
	/// </summary>
	public void Show_Loading () {
		this.loading_back_text.text  = TextManager.GetText("Loading") + "...";
		this.loading_front_text.text = TextManager.GetText("Loading") + "...";
		
		this.loading_camera.enabled = true;
		this.canvas.enabled         = true;
		this.fondo.enabled          = true;
		this.loading_text.SetActive(true);
		
		this.nave_alien.enabled = true;
		
		this.puntero_mano.gameObject.SetActive(false);
	}
	
	public void Hide_PopUp () {
		this.Hide();
	}
	
	public void Boton_Clicked () {
		this.Hide();
	}
	
	/// <summary>
	/// Every modal variant below fills in the dialog first and then calls this. It stops time with
	/// a scale of exactly 0 and sets pause, so a later Hide restores the scale to 1.
	/// </summary>
	public void Show_Modal_Window () {
		MasterAudio.PlaySound("SFX_POPUP_01");
		
		this.loading_camera.enabled = true;
		this.canvas.enabled = true;
		this.fondo.enabled = true;
		this.fondo.color = new Color(this.fondo.color.r, this.fondo.color.g, this.fondo.color.b, 0.8f);
		
		this.nave_alien.enabled = false;
		
		this.modal_dialog.Show(true);
		
		Time.timeScale = 0f;
		this.pause = true;
	}
	
	/// <summary>
	/// The first SetButton argument picks one of three slots, 0 to 2, and slot 2 gets false and
	/// empty strings when only two choices are offered. The question text depends on whether
	/// num_logins is exactly 1.
	/// </summary>
	public void ShowProfileSelection () {
		this.modal_dialog.SetTitle(TextManager.GetText(""));
		this.modal_dialog.SetImage(Resources.Load("Modal/ModalAgeIcon", typeof(Sprite)) as Sprite);
		if (SaveGame_Manager.sg.num_logins == 1)
			this.modal_dialog.question.text = TextManager.GetText("Profile_Change_Question");
		else
			this.modal_dialog.question.text = TextManager.GetText("Profile_Change_Question_1");
		this.modal_dialog.SetButton(0,true,"SetProfile","Kid",TextManager.GetText("Kid"),2);
		this.modal_dialog.SetButton(1,true,"SetProfile","Adult",TextManager.GetText("Adult"),2);
		this.modal_dialog.SetButton(2,false,"","","",0);
		this.Show_Modal_Window();
	}
	
	/// <summary>
	/// "No" is routed to Hide and "Yes" to Exit.
	/// </summary>
	public void ShowCloseConfirmation () {
		this.modal_dialog.SetTitle(TextManager.GetText(""));
		this.modal_dialog.SetImage(Resources.Load("Modal/ModalExitIcon", typeof(Sprite)) as Sprite);
		this.modal_dialog.question.text = TextManager.GetText("Exit_confirmation");
		this.modal_dialog.SetButton(0,true,"Hide","",TextManager.GetText("No"),1);
		this.modal_dialog.SetButton(1,true,"Exit","",TextManager.GetText("Yes"),0);
		this.modal_dialog.SetButton(2,false,"","","",0);
		this.Show_Modal_Window();
	}
	
	public void ShowSocialSelector () {
		this.modal_dialog.SetTitle(TextManager.GetText(""));
		this.modal_dialog.SetImage(Resources.Load("Modal/ModalFaceBookIcon", typeof(Sprite)) as Sprite);
		this.modal_dialog.question.text = TextManager.GetText("Network_connection");
		this.modal_dialog.SetButton(0,true,"FacebookLogin" ,"",TextManager.GetText("Facebook"),2);
		this.modal_dialog.SetButton(1,true,"Hide","",TextManager.GetText("Not_now"),0);
		this.modal_dialog.SetButton(2,false,"","","",0);
		this.Show_Modal_Window();
	}
	
	/// <summary>
	/// All three slots are in use here: Retry goes through Hide, then a purchase, then Exit.
	/// </summary>
	public void ShowNoNetwork () {
		this.modal_dialog.SetTitle(TextManager.GetText(""));
		this.modal_dialog.SetImage(Resources.Load("Cara Wanted/20", typeof(Sprite)) as Sprite);
		this.modal_dialog.question.text = TextManager.GetText("No_Network");
		this.modal_dialog.SetButton(0,true,"Hide","",TextManager.GetText("Retry"),3);
		this.modal_dialog.SetButton(1,true,"Do_InApp_Purchase","",TextManager.GetText("Buy_now"),1);
		this.modal_dialog.SetButton(2,true,"Exit","",TextManager.GetText("Quit"),0);
		this.Show_Modal_Window();
	}
	
	/// <summary>
	/// When not logged in, this starts the login through modal_dialog instead of opening a dialog
	/// and logs event value 0; when logged in it opens the dialog and logs 1. The Results and Stats
	/// variants below follow the same pattern and log 2 and 3.
	/// </summary>
	public void ShowFacebookOptions () {
		int eventID = 0 ;
		float eventAction = 1f;
		
		if (! Facebook.Unity.FB.IsLoggedIn) {
			this.modal_dialog.FacebookLogin();
			Tracker.trackEvent("MainMenu","Button","Facebook", eventID);
		} else {
			this.modal_dialog.SetTitle(TextManager.GetText(""));
			this.modal_dialog.SetImage(Resources.Load("Modal/ModalFaceBookIcon", typeof(Sprite)) as Sprite);
			this.modal_dialog.question.text = TextManager.GetText("Network_options");
			this.modal_dialog.SetButton(0,true,"FacebookLogout","",TextManager.GetText("Logout"),0);
			this.modal_dialog.SetButton(1,true,"FacebookLike","",TextManager.GetText("Facebook_like"),2);
			this.modal_dialog.SetButton(2,true,"FacebookInvite","",TextManager.GetText("Facebook_invite"),2);
			this.Show_Modal_Window();
			Tracker.trackEvent("MainMenu","Button","Facebook", (long) eventAction);
		}
	}
	
	/// <summary>
	/// Same pattern as ShowFacebookOptions, but it offers a results post, an invite and "Not_now",
	/// and logs 2 when logged in.
	/// </summary>
	public void ShowFacebookOptionsResults () {
		int eventID = 0 ;
		float eventAction = 2f;
		
		if (! Facebook.Unity.FB.IsLoggedIn) {
			this.modal_dialog.FacebookLogin();
			Tracker.trackEvent("MainMenu","Button","Facebook", eventID);
		} else {
			this.modal_dialog.SetTitle(TextManager.GetText(""));
			this.modal_dialog.SetImage(Resources.Load("Modal/ModalFaceBookIcon", typeof(Sprite)) as Sprite);
			this.modal_dialog.question.text = TextManager.GetText("Network_options");
			
			this.modal_dialog.SetButton(0,true,"Fb_Post_Results","",TextManager.GetText("Post"),2);
			this.modal_dialog.SetButton(1,true,"FacebookInvite","",TextManager.GetText("Facebook_invite"),2);
			this.modal_dialog.SetButton(2,true,"Hide","",TextManager.GetText("Not_now"),0);
			this.Show_Modal_Window();
			Tracker.trackEvent("MainMenu","Button","Facebook", (long) eventAction);
		}
	}
	
	/// <summary>
	/// Same as the Results variant with the stats post handler, and it logs 3 when logged in.
	/// </summary>
	public void ShowFacebookOptionsStats () {
		int eventID = 0 ;
		float eventAction = 3f;
		
		if (! Facebook.Unity.FB.IsLoggedIn) {
			this.modal_dialog.FacebookLogin();
			Tracker.trackEvent("MainMenu","Button","Facebook", eventID);
		} else {
			this.modal_dialog.SetTitle(TextManager.GetText(""));
			this.modal_dialog.SetImage(Resources.Load("Modal/ModalFaceBookIcon", typeof(Sprite)) as Sprite);
			this.modal_dialog.question.text = TextManager.GetText("Network_options");
			this.modal_dialog.SetButton(0,true,"Fb_Post_Stats","",TextManager.GetText("Post"),2);
			this.modal_dialog.SetButton(1,true,"FacebookInvite","",TextManager.GetText("Facebook_invite"),2);
			this.modal_dialog.SetButton(2,true,"Hide","",TextManager.GetText("Not_now"),0);
			this.Show_Modal_Window();
			Tracker.trackEvent("MainMenu","Button","Facebook", (long) eventAction);
		}
	}
		
		
	/// <summary>
	/// Stores the four values in PlayerPrefs under fixed keys; each call overwrites the previous
	/// values.
	/// </summary>
	public void PrepareFbPost (string link_title, string text, string url_link, string pic_link) {
		PlayerPrefs.SetString("link_title",link_title);
		PlayerPrefs.SetString("text",text);
		PlayerPrefs.SetString("url_link",url_link);
		PlayerPrefs.SetString("pic_link",pic_link);
	}
	
	public void ShowNetworkReminder () {
		this.modal_dialog.SetTitle(TextManager.GetText(""));
		this.modal_dialog.SetImage(Resources.Load("Modal/ModalFaceBookIcon", typeof(Sprite)) as Sprite);
		this.modal_dialog.question.text = TextManager.GetText("Network_reminder");
		this.modal_dialog.SetButton(0,true,"FacebookInvite" ,"",TextManager.GetText("Facebook_invite"),2);
		this.modal_dialog.SetButton(1,true,"Hide","",TextManager.GetText("Not_now"),0);
		this.modal_dialog.SetButton(2,false,"","","",0);
		this.Show_Modal_Window();
	}
	
	public void ShowBuyInApp () {
		this.modal_dialog.SetTitle(TextManager.GetText(""));
		this.modal_dialog.SetImage(Resources.Load("Modal/ModalNoAdsIcon", typeof(Sprite)) as Sprite);
		this.modal_dialog.question.text = TextManager.GetText("Buy");
		this.modal_dialog.SetButton(0,true,"Not_Do_InApp_Purchase" ,"",TextManager.GetText("Close"),0);
		this.modal_dialog.SetButton(1,true,"Do_InApp_Purchase","",TextManager.GetText("Buy_now"),1);
		this.modal_dialog.SetButton(2,false,"","","",0);
		this.Show_Modal_Window();
	}
	
	public void ShowRate () {
		this.modal_dialog.SetTitle(TextManager.GetText(""));
		this.modal_dialog.SetImage(Resources.Load("Icons/45", typeof(Sprite)) as Sprite);
		this.modal_dialog.question.text = TextManager.GetText("Rate");
		this.modal_dialog.SetButton(0,true,"RateUs" ,"",TextManager.GetText("Rate_now"),1);
		this.modal_dialog.SetButton(1,true,"Hide","",TextManager.GetText("Not_now"),0);
		this.modal_dialog.SetButton(2,false,"","","",0);
		this.Show_Modal_Window();
	}

	/// <summary>
	/// The first button's label depends on payed_version: any nonzero value gives "Yes", and 0
	/// gives the video prompt text.
	/// </summary>
	public void ShowVideoForTime () {
		this.modal_dialog.SetTitle(TextManager.GetText(""));
		this.modal_dialog.SetImage(Resources.Load("Icons/15", typeof(Sprite)) as Sprite);
		this.modal_dialog.question.text = TextManager.GetText("View_video");
		this.modal_dialog.SetButton(0,true,"ViewVideo" ,"", SaveGame_Manager.sg.payed_version!=0 ? TextManager.GetText("Yes") : TextManager.GetText("View_video_button"),1);
		this.modal_dialog.SetButton(1,true,"NoWinTime","",TextManager.GetText("No_thanks"),0);
		this.modal_dialog.SetButton(2,false,"","","",0);
		this.Show_Modal_Window();
	}
	
	/// <summary>
	/// Like the Facebook variants, this signs in instead of opening a dialog when not logged in and
	/// logs 0; otherwise it logs 1. ShowGCenterOptions is the same apart from its handler names,
	/// icon and event label.
	/// </summary>
	public void ShowGPlayOptions () {
		int eventID = 0 ;
		float eventAction = 1f;
		
		if (! GameServicesBase.isLoggedGames()) {
			GameServicesBase.signInGames();
			Tracker.trackEvent("MainMenu","Button","GooglePlay", eventID);
		} else {
			this.modal_dialog.SetTitle(TextManager.GetText(""));
			this.modal_dialog.SetImage(Resources.Load("Modal/ModalPlayIcon", typeof(Sprite)) as Sprite);
			this.modal_dialog.question.text = TextManager.GetText("Gplay_options");
			this.modal_dialog.SetButton(0,true,"GPlay_Scoreboard","",TextManager.GetText("GPlay_Scoreboard"),3);
			this.modal_dialog.SetButton(1,true,"GPlay_Achievements","",TextManager.GetText("GPlay_Achievements"),3);
			this.modal_dialog.SetButton(2,false,"","","",3);
			this.Show_Modal_Window();
			Tracker.trackEvent("MainMenu","Button","GooglePlay", (long) eventAction);
		}
	}
	
	public void ShowGCenterOptions () {
		int eventID = 0 ;
		float eventAction = 1f;
		
		if (! GameServicesBase.isLoggedGames()) {
			GameServicesBase.signInGames();
			Tracker.trackEvent("MainMenu","Button","GamesCenter", eventID);
		} else {
			this.modal_dialog.SetTitle(TextManager.GetText(""));
			this.modal_dialog.SetImage(Resources.Load("Modal/ModalsGameCenter", typeof(Sprite)) as Sprite);
			this.modal_dialog.question.text = TextManager.GetText("Gplay_options");
			this.modal_dialog.SetButton(0,true,"GCenter_Scoreboard","",TextManager.GetText("GPlay_Scoreboard"),3);
			this.modal_dialog.SetButton(1,true,"GCenter_Achievements","",TextManager.GetText("GPlay_Achievements"),3);
			this.modal_dialog.SetButton(2,false,"","","",3);
			this.Show_Modal_Window();
			Tracker.trackEvent("MainMenu","Button","GamesCenter", (long) eventAction);
		}
	}
	
	public void ShowBuyMinigamesInApp () {
		this.modal_dialog.SetTitle(TextManager.GetText(""));
		this.modal_dialog.SetImage(Resources.Load("Modal/ModalFullVersionIcon", typeof(Sprite)) as Sprite);
		this.modal_dialog.question.text = TextManager.GetText("Buy2");
		this.modal_dialog.SetButton(0,true,"Not_Do_MinigamesInApp_Purchase" ,"",TextManager.GetText("Not_now"),0);
		this.modal_dialog.SetButton(1,true,"Do_MinigamesInApp_Purchase","",TextManager.GetText("Buy2_now"),1);
		this.modal_dialog.SetButton(2,false,"","","",0);
		this.Show_Modal_Window();
	}
	
	/* InApp Buy */
	public void Do_InApp_Purchase () {
		int eventID = 0 ;
		var l_product = InAppBase.GetInstance().getProductByID(3) ;
		MonoBehaviour.print("Do_InApp_Purchase "+l_product.price) ;
		InAppBase.GetInstance().RequestPurchase(3) ;
		Tracker.trackEvent("Popup","Button","Buy_Yes", (long) eventID);
	}
	
	/* Minigames InApp Buy */
	public void Do_MinigamesInApp_Purchase () {
		int eventID = 0 ;
		var l_product = InAppBase.GetInstance().getProductByID(3) ;
		MonoBehaviour.print("Do_MinigamesInApp_Purchase "+l_product.price) ;
		InAppBase.GetInstance().RequestPurchase(3) ;
		Tracker.trackEvent("Popup","Button","Buy_Yes", (long) eventID);
	}
	
	/// <summary>
	/// SendMessage calls the named method on every component of the GameManager object with an
	/// empty string argument; by default Unity logs an error if no component has that method.
	/// </summary>
	public void Call_Remove_Ads () {
		GameObject.Find("GameManager").SendMessage("PurchaseNoAds","");
	}
	
	public void Call_Minigames () {
		GameObject.Find("GameManager").SendMessage("PurchaseMinigames","");
	}
	
}
