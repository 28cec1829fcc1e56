/*
 * A single reusable popup: callers fill in its title, image and up to three buttons, and its
 * public methods hold the actions those buttons name. Each GenericButton stores a target object,
 * an action string and a param. Awake points every button at this object, and Start sets the third
 * button's action to Hide, which matches a method here. Most actions work through GameManager,
 * SaveGame_Manager, the Facebook, game-service and in-app singletons, report to Tracker, and then
 * close through Hide. The methods that edit SaveGame_Manager.sg call Retrieve before the edit and
 * Store after it.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

[System.Serializable]
public class ModalDialog : MonoBehaviour
{

    /// <summary>
    /// Loading screen that owns closing; Hide and ShowFacebookOptions forward to it.
    /// </summary>
    public Loading_Screen ls;
    /// <summary>
    /// SetProfile replaces this reference on every call with a lookup by object name.
    /// </summary>
    public PerfilButton profileButton;
    public GameObject fbButton;
    public GameObject GPlayButton;
    public GameObject GCenterButton;
    /// <summary>
    /// Assigned in the inspector or looked up lazily by each Facebook action the first time it
    /// finds this null.
    /// </summary>
    public FacebookController fbc;

    public Text title;
    public Text question;
    public Image image;

    /// <summary>
    /// Needs at least three entries, because Awake and Start index 0 to 2 directly; SetButton's
    /// id_button must also be a valid index here.
    /// </summary>
    public GenericButton[] buttons;
    /// <summary>
    /// Icons, indexed by the new_sprite argument of the seven-argument SetButton.
    /// </summary>
    public Sprite[] buttonSprites;
    /// <summary>
    /// Button backgrounds, indexed by new_image in both SetButton overloads.
    /// </summary>
    public Sprite[] buttonFondos;

    public GameObject imgObject;
    public GameObject titleObject;


    /// <summary>
    /// All three buttons target this dialog; the third one always closes it.
    /// </summary>
    public void Awake()
    {
        buttons[0].target = this.gameObject;
        buttons[1].target = this.gameObject;
        buttons[2].target = this.gameObject;
    }

    public void Start()
    {
        // This runs in Start, after Awake. A SetButton call on index 2 made after Start can still
        // give that button a different action.
        buttons[2].action = "Hide";
    }

    public void Update()
    {
    }


    public void Show(bool show)
    {
        // Toggles this object directly, unlike Hide, which leaves closing to the loading screen.
        this.gameObject.SetActive(show);
    }

    /// <summary>
    /// An empty title hides the title row entirely.
    /// </summary>
    public void SetTitle(string new_title)
    {
        // A null title is not equal to string.Empty, so it takes the first branch and shows the
        // row with null text.
        if (new_title != string.Empty)
        {
            title.text = new_title;
            titleObject.SetActive(true);
        }
        else
            titleObject.SetActive(false);
    }


    /// <summary>
    /// new_image indexes buttonFondos. This overload always clears the icon.
    /// </summary>
    public void SetButton(int id_button, bool active, string new_action, string new_param, string new_text, int new_image)
    {
        // An inactive button is only hidden, and its earlier text, action and param stay on it.
        if (active)
        {
            buttons[id_button].SetText(new_text);
            buttons[id_button].action = new_action;
            buttons[id_button].param = new_param;
            buttons[id_button].img.sprite = buttonFondos[new_image];
            buttons[id_button].SetSprite(null);
            buttons[id_button].Show(true);
        }
        else
            buttons[id_button].Show(false);
    }

    /// <summary>
    /// Works like the overload above, but a new_sprite of zero or more also sets an icon from
    /// buttonSprites.
    /// </summary>
    public void SetButton(int id_button, bool active, string new_action, string new_param, string new_text, int new_image, int new_sprite)
    {
        if (active)
        {
            buttons[id_button].SetText(new_text);
            buttons[id_button].action = new_action;
            buttons[id_button].param = new_param;
            buttons[id_button].img.sprite = buttonFondos[new_image];

            // A negative new_sprite means no icon.
            if (new_sprite >= 0)
                buttons[id_button].SetSprite(buttonSprites[new_sprite]);
            else
                buttons[id_button].SetSprite(null);

            buttons[id_button].Show(true);
        }
        else
            buttons[id_button].Show(false);
    }

    public void SetImage(Sprite new_img)
    {
        // Passing null hides the image row but leaves the previous sprite assigned to image.
        if (new_img != null)
        {
            imgObject.SetActive(true);
            image.sprite = new_img;
        }
        else
            imgObject.SetActive(false);
    }


    /// <summary>
    /// Closing goes through the loading screen rather than deactivating this object.
    /// </summary>
    public void Hide()
    {
        ls.Hide();
    }


    /// <summary>
    /// Applies the chosen profile. Only the adult profile gets Facebook and game-service buttons.
    /// Sign-in is tried on first login, or on every profile choice on iOS.
    /// </summary>
    public void SetProfile(string profile)
    {
        // The profile button is found by its object name "Perfil Button" in the scene.
        profileButton = (PerfilButton)GameObject.Find("Perfil Button").GetComponent(typeof(PerfilButton));
        GameManager.SetProfile(profile);
        profileButton.SetPerfil(profile);

        // Only the exact string "Adult" shows the Facebook button, and any other profile hides it.
        fbButton.SetActive(profile == "Adult" ? true : false);

        Tracker.trackEvent("Popup", "Button", "Profile_" + profile, 0);

        // Sign-in requires the Adult profile and no current sign-in, plus either a login count of
        // exactly 1 or an iPhone player. On iPhone, a signed-out adult is therefore prompted on
        // every profile choice.
        if ((SaveGame_Manager.sg.num_logins == 1 && !GameServicesBase.isLoggedGames() && GameManager.game_profile == "Adult")
            || (Application.platform == RuntimePlatform.IPhonePlayer && !GameServicesBase.isLoggedGames() && GameManager.game_profile == "Adult"))
            GameServicesBase.signInGames();
        

        // On Android only the Google Play button shows, and on iPhone only the Game Center button,
        // once signed in.
        if (GameManager.game_profile == "Adult") {
			GPlayButton.SetActive(Application.platform == RuntimePlatform.Android ? true : false);
			GCenterButton.SetActive(Application.platform == RuntimePlatform.IPhonePlayer && GameServicesBase.isLoggedGames() ? true : false);
		}

        // A profile other than "Adult" or "Kid" leaves both game-service buttons as they were.
        if (GameManager.game_profile == "Kid") {
            GPlayButton.SetActive(false);
            GCenterButton.SetActive(false);
        }

        Hide();
    }

    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// The parameter is "id-difficulty", for example "3-1". The saved energy is snapped to 0.5,
    /// 0.75 or 1.0, and the level selector scene loads.
    /// </summary>
    public void WinStar(string minigame)
    {
        // A parameter without a dash or with non-numeric parts throws here, from values[1] or
        // int.Parse, before anything is saved.
        string[] values = minigame.Split('-');
        int id_mg = int.Parse(values[0]);
        int diff = int.Parse(values[1]);
        float new_grade = 1.0f;

        // Reloads the save so the energy check reads the stored value.
        GameManager.sgm.Retrieve();

        print(id_mg + "-" + diff + " " + SaveGame_Manager.sg.minigame_energia[id_mg, diff]);

        // The checks run from the highest threshold down, so the lowest match wins. For example,
        // energy 0.6 fails the 0.5 check and becomes 0.75. Energy of 1.0 or more keeps the initial
        // 1.0.
        if (SaveGame_Manager.sg.minigame_energia[id_mg, diff] < 1.0f)
            new_grade = 1.0f;

        if (SaveGame_Manager.sg.minigame_energia[id_mg, diff] < 0.75f)
            new_grade = 0.75f;

        if (SaveGame_Manager.sg.minigame_energia[id_mg, diff] < 0.5f)
            new_grade = 0.5f;


        // Clears the failure count of the currently selected minigame, which may differ from the
        // one parsed from the parameter.
        SaveGame_Manager.sg.minigame_fallos[GameManager.selectedMiniGameId, GameManager.difficulty] = 0;

        SaveGame_Manager.sg.ultimo_minijuego = id_mg;
        SaveGame_Manager.sg.ultimo_dificultad = diff;
        SaveGame_Manager.sg.ultimo_energia = new_grade;

        // Stored before the scene load so the Level Selector scene reads the new ultimo_* values.
        GameManager.sgm.Store();
        Application.LoadLevel("Level Selector");
    }

    /// <summary>
    /// Declining extra time resets the current minigame's failure count and closes the dialog.
    /// </summary>
    public void NoWinTime()
    {
        GameManager.sgm.Retrieve();
        SaveGame_Manager.sg.minigame_fallos[GameManager.selectedMiniGameId, GameManager.difficulty] = 0;
        GameManager.sgm.Store();

        Tracker.trackEvent("Popup", "Button", "ExtraTime_No" + "_" + GameManager.game_profile, 0);


        Hide();
    }


    /// <summary>
    /// Paid versions skip the rewarded video and get the time bonus directly.
    /// </summary>
    public void ViewVideo()
    {
        GameManager.sgm.Retrieve();
        // Any positive payed_version counts as paid.
        if (SaveGame_Manager.sg.payed_version > 0)
        {
            WinTime();
        }
        else
            GameObject.Find("JSVideos").GetComponent<JSVideos>().videoObject.SendMessage("ShowAwardedVideoJS", "callbackSeeVideo");

    }

    public void WinTime()
    {
        print("WinTime");


        // Stays 0 when no bonus entry is positive, and then the multiplier below still gives 0
        // extra seconds.
        float extra_sec_xpoint = 0;

        GameManager.sgm.Retrieve();

        // Incremented before the multiplier is applied, so the first help uses factor 1.0.
        SaveGame_Manager.sg.minigame_ayudas[GameManager.selectedMiniGameId, GameManager.difficulty]++;

        // Uses the last positive bonus entry for this minigame.
        for (int i = 0; i < GameManager.bonusMJ[GameManager.difficulty].GetLength(0); i++)
            if (GameManager.bonusMJ[GameManager.difficulty][i, GameManager.GetMGOrderedId()] > 0)
                extra_sec_xpoint = GameManager.bonusMJ[GameManager.difficulty][i, GameManager.GetMGOrderedId()];

        // Every extra help used adds 50%. For example, a base of 4 s on the third help gives 4 *
        // 2.0 = 8 s.
        extra_sec_xpoint *= (1.0f + (SaveGame_Manager.sg.minigame_ayudas[GameManager.selectedMiniGameId, GameManager.difficulty] - 1)*0.50f);



        SaveGame_Manager.sg.extra_time = extra_sec_xpoint;
        SaveGame_Manager.sg.minigame_fallos[GameManager.selectedMiniGameId, GameManager.difficulty] = 0;



        // Saved before the replay so the replayed minigame can read extra_time.
        GameManager.sgm.Store();

        GameManager.tiempoExtra = true;

        print("Time Bonus " + extra_sec_xpoint + " " + SaveGame_Manager.sg.extra_time);

        // The minigame controller is found by object name and replays with extra_time already
        // stored.
        GameObject.Find("Minigame Controller").GetComponent<Minigame_Controller>().Replay_Minijuego();
        Tracker.trackEvent("Popup", "Button", "ExtraTime_Yes" + "_" + GameManager.game_profile, 0);


        Hide();
    }

    public void FacebookLogin()
    {
        // Each Facebook action repeats this lazy lookup by object name.
        if (fbc == null)
            fbc = GameObject.Find("Social Media Controller").GetComponent<FacebookController>();
        
        print("fb Login");
        fbc.Login();
        Hide();
    }

    public void FacebookInvite()
    {
        if (fbc == null)
            fbc = GameObject.Find("Social Media Controller").GetComponent<FacebookController>();

        print("fb FacebookInvite");
        fbc.InviteFriends(TextManager.GetText("Invite_title"), TextManager.GetText("Invite_text"));

        Hide();
    }

    public void FacebookLike()
    {
        // Opens a fixed Facebook page and does not use fbc.
        Application.OpenURL("https://www.facebook.com/pages/Example-Studio/100000000000000");
        Hide();
    }

    public void FacebookLogout()
    {
        if (fbc == null)
            fbc = GameObject.Find("Social Media Controller").GetComponent<FacebookController>();

        fbc.Logout();

        Hide();
    }

    public void RateUs()
    {
        // On other platforms no store page opens, but the event is still tracked and Rated_Us is
        // still set.
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("market://search?q=pname:com.examplestudio.games.brain_aliens_earth_invasion");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL("itms-apps://itunes.apple.com/app/");
        }


        Tracker.trackEvent("Popup", "Button", "RateUs_Yes_" + GameManager.game_profile, 0);
        // Marks the game as rated so the prompt is not shown again.
        PlayerPrefs.SetInt("Rated_Us", 1);
        Hide();
    }

    public void GPlay_Scoreboard()
    {
        // Leaderboards and achievements only open when signed in; the dialog closes either way.
        if (GameServicesBase.isLoggedGames())
            if (Application.platform == RuntimePlatform.Android)
                GameServicesBase.showLeaderBoard("YOUR_GOOGLE_PLAY_LEADERBOARD_ID");
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                GameServicesBase.showLeaderBoard("brainaliens.leaderboard");       

        // The dialog closes whether or not a leaderboard was shown.
        Hide();
    }

    public void GPlay_Achievements()
    {
        // Same call as GCenter_Achievements, and neither checks the platform.
        if (GameServicesBase.isLoggedGames())
            GameServicesBase.showAchievements();


        Hide();
    }

    public void GCenter_Scoreboard()
    {
        // Shows the same leaderboard id that GPlay_Scoreboard uses on iPhone.
        if (GameServicesBase.isLoggedGames())
            GameServicesBase.showLeaderBoard("brainaliens.leaderboard");

        Hide();
    }

    public void GCenter_Achievements()
    {
        if (GameServicesBase.isLoggedGames())
            GameServicesBase.showAchievements();

        Hide();
    }

    public void Do_InApp_Purchase()
    {
        // Product 1 is the no-ads purchase (the full version is product 3); its price is read
        // only for logging.
        InAppBase.InAppProduct product = InAppBase.GetInstance().getProductByID(1);
        print("Do_InApp_Purchase " + product.price);
        InAppBase.GetInstance().RequestPurchase(1);
        Tracker.trackEvent("Popup", "Button", "Buy_Yes", 0);
        Hide();
    }


    public void Not_Do_InApp_Purchase()
    {
        Tracker.trackEvent("Popup", "Button", "Buy_No", 0);
        Hide();
    }

    public void Do_MinigamesInApp_Purchase()
    {
        // Same flow as Do_InApp_Purchase but for product 3. Both report the same Buy_Yes event.
        InAppBase.InAppProduct product = InAppBase.GetInstance().getProductByID(3);
        print("Do_InApp_Purchase " + product.price);
        InAppBase.GetInstance().RequestPurchase(3);
        Tracker.trackEvent("Popup", "Button", "Buy_Yes", 0);
        Hide();
    }


    /// <summary>
    /// Declining either purchase reports the same Buy_No event.
    /// </summary>
    public void Not_Do_MinigamesInApp_Purchase()
    {
        Tracker.trackEvent("Popup", "Button", "Buy_No", 0);
        Hide();
    }

    public void ShowFacebookOptions()
    {
        // The loading screen shows the Facebook options, and this dialog does not call Hide here.
        ls.ShowFacebookOptions();
    }



    /// <summary>
    /// Unlike the other actions, posting leaves the dialog open.
    /// </summary>
    public void Fb_Post_Results()
    {
        if (fbc == null)
            fbc = GameObject.Find("Social Media Controller").GetComponent<FacebookController>();

        Tracker.trackEvent("Facebook", "Button", "Fb_Post_Yes", 0);
        // Tracked under the "Facebook" category with value 0, while Fb_Post_Stats uses "Popup"
        // with value 1.
        fbc.PostToWall();
    }


    public void Fb_Post_Stats()
    {
        // The cast of 1.0 to long gives a tracker value of 1.
        float f_aux = 1.0f;
        if (fbc == null)
            fbc = GameObject.Find("Social Media Controller").GetComponent<FacebookController>();

        Tracker.trackEvent("Popup", "Button", "Fb_Post_Yes", (long)f_aux);
        fbc.PostToWall();
    }
}
