/*
 * Runs the level-selector scene. Awake builds one Minijuego_Contenedor slot per minigame under the
 * Menu rect and fills the ship-destruction particle table. Start picks the music, shows tutorial
 * and milestone pop-ups, and queues server sync. Progress is kept in
 * SaveGame_Manager.sg.minigame_energia[minigame, difficulty]: -1 is a slot not yet open, -10 is an
 * unlock waiting to be shown, 0 is open but unplayed, and 0.5, 0.75 and 1.0 each add a star. A new
 * result is replayed as cannon shots: num_disparos counts the thresholds crossed, Update calls
 * Disparar while shots remain, and PrepararImpacto schedules Impactar and EjecutarDesbloqueos,
 * which raise the stored energy one step per shot and reveal the unlocked slots.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class LevelSelectorController : MonoBehaviour
{
    public GameManager GameManager;
    public Loading_Screen ls;
    public Swipe_Controller swipe_controller;
    public RectTransform menu;
    /// <summary>
    /// Vertical distance between slots. The constructor sets it to 400, and Awake multiplies it by
    /// the slot count to get menu_size.
    /// </summary>
    public float espacio_entre_slots;
    /// <summary>
    /// Total height of all slots, num_minijuegos * espacio_entre_slots; with 12 slots and a spacing
    /// of 400 it is 4800.
    /// </summary>
    public float menu_size;
    public Minijuego_Contenedor minijuegoBase;
    /// <summary>
    /// One instantiated slot per minigame, indexed like the rows of minigame_energia. Awake sets up
    /// the last entry with GetMegaBrain.
    /// </summary>
    public Minijuego_Contenedor[] contenedoresMinigame;
    /// <summary>
    /// Maps a slot index to the id used in the text key "mg" + id + "_name". Awake copies it from
    /// GameManager.
    /// </summary>
    public int[] idNombresMinigame;
    /// <summary>
    /// Gates LaunchMinigame. Disparar clears it and Impactar sets it again, so no minigame can be
    /// launched while a shot is in progress.
    /// </summary>
    public bool botonesActivos;
    public Boton_Arcade boton_disparo;
    /// <summary>
    /// Shots still to fire. CalcularDisparos sets it from the thresholds crossed and Impactar
    /// counts it down; while it is above zero, Update keeps starting shots.
    /// </summary>
    public int num_disparos;
    /// <summary>
    /// True from Disparar until Impactar, so Update does not start another shot while one is
    /// pending.
    /// </summary>
    public bool disparando;
    public int num_minijuegos;
    public int minijuegos_desbloqueados;
    /// <summary>
    /// Index of the slot that shots, sound changes and WinStar act on.
    /// </summary>
    public int minijuego_actual;
    public UnityScript.Lang.Array desbloqueos;
    /// <summary>
    /// Slot whose difficulty 0 was opened by EjecutarDesbloqueos, or -1 for none. Once the shots
    /// are done, Update calls DesbloquearNave, which reveals that ship and resets this to -1.
    /// </summary>
    public int minijuego_desbloqueado;
    /// <summary>
    /// Star total needed to launch "11-0" and to show the unlock pop-up. Awake sets it to 55,
    /// replacing any Inspector value.
    /// </summary>
    public int estrellasMinimasMegaBrain;
    public Animator foco1;
    public Animator foco2;
    public Animator foco3;
    // naves
    public Sprite[] naves_sprite;
    /// <summary>
    /// For each minigame row, up to 10 entries of (x, y, star count, particle index);
    /// InicializarParticulas fills it and PonerParticulas reads it.
    /// </summary>
    public Vector4[,] destruccion_naves;
    /// <summary>
    /// Allocated with six slots in the constructor; the w components in the table run from 0 to 5.
    /// </summary>
    public ParticleSystem[] destruccion_naves_particulas;
    public MegaBrain_Nave nave_megabrain;
    public bool reseting_savegame;
    /// <summary>
    /// Set once Update has raised the current slot's ship sound, 1.5 s after the level loads.
    /// </summary>
    public bool reset_sonido_naves;

    /// <summary>
    /// These are field defaults; Unity then deserializes the Inspector values, which may replace
    /// them.
    /// </summary>
    public LevelSelectorController() {
        this.espacio_entre_slots = 400f;
        this.destruccion_naves_particulas = new ParticleSystem[6];
    }

    public virtual void Awake() {
        // Sound_ON defaults to 1, so only an explicit 0 mutes the master volume.
        if (PlayerPrefs.GetInt("Sound_ON", 1) == 0)  MasterAudio.MasterVolumeLevel = 0f;
        // The bus named after the loaded scene starts silent and fades to full volume over one
        // second.
        MasterAudio.SetBusVolumeByName(Application.loadedLevelName, 0f);
        MasterAudio.FadeBusToVolume(Application.loadedLevelName, 1f, 1f);
        this.idNombresMinigame = GameManager.idNombresMinigame;
        this.ls = (Loading_Screen)GameObject.Find("Camera Loading y PopUps").GetComponent(typeof(Loading_Screen));
        this.botonesActivos = true;
        this.num_disparos = 0;
        this.disparando = false;
        this.num_minijuegos = GameManager.num_minijuegos;
        this.minijuego_actual = 0;
        this.desbloqueos = new UnityScript.Lang.Array();
        this.minijuego_desbloqueado = -1;
        this.estrellasMinimasMegaBrain = 55;
        this.menu = (RectTransform)GameObject.Find("Menu").GetComponent(typeof(RectTransform));
        this.contenedoresMinigame = new Minijuego_Contenedor[this.num_minijuegos];
        // This must be computed before the loop, which places slot i at y = -menu_size + i *
        // espacio_entre_slots; with 12 slots, slot 0 sits at -4800 and slot 11 at -400.
        this.menu_size = this.num_minijuegos * this.espacio_entre_slots;
        this.contenedoresMinigame[0] = this.minijuegoBase;
        // This is the scene's template slot. The loop's first pass replaces this entry with a
        // clone, and later passes clone that clone.
        this.contenedoresMinigame[0] = (Minijuego_Contenedor)GameObject.Find("Contenedor Minijuego").GetComponent(typeof(Minijuego_Contenedor));
        this.naves_sprite = new Sprite[this.num_minijuegos];

        for (int index = 0; index < this.num_minijuegos; ++index) {
            this.contenedoresMinigame[index] = (Minijuego_Contenedor)UnityEngine.Object.Instantiate((UnityEngine.Object)this.contenedoresMinigame[0], new Vector3(0.0f, -this.menu_size + index * this.espacio_entre_slots, 0.0f), Quaternion.identity);
            this.contenedoresMinigame[index] = this.contenedoresMinigame[index].GetComponent<Minijuego_Contenedor>();
            // With worldPositionStays false, the spawn coordinates become the local position under
            // menu.
            this.contenedoresMinigame[index].transform.SetParent(this.menu, false);
            // Calling Start here runs the slot's setup before SetName and SetButtons; otherwise
            // Unity would not call it until later.
            this.contenedoresMinigame[index].Start();
            this.contenedoresMinigame[index].SetName(index, TextManager.GetText("mg" + this.idNombresMinigame[index] + "_name"));
            this.contenedoresMinigame[index].SetButtons(index);
            // Only the last slot is set up as the MegaBrain slot.
            if (index == this.num_minijuegos - 1) this.contenedoresMinigame[index].GetMegaBrain();
        }

        foco1.SetInteger("foco", 1);
        foco2.SetInteger("foco", 2);
        foco3.SetInteger("foco", 3);

        // The 12 rows must cover every minigame index passed to PonerParticulas, and
        // InicializarParticulas must run after this allocation.
        this.destruccion_naves = new Vector4[12, 10];
        this.InicializarParticulas();

        reset_sonido_naves = false;
    }

    public virtual void Start() {
        // A difficulty-0 value of 0 or more on the last slot means it is open, so the boss music
        // plays instead of the menu loop.
        if (SaveGame_Manager.sg.minigame_energia[this.num_minijuegos - 1, 0] >= 0.0) MasterAudio.PlaySound("MUSIC_MENU_SUPERBOSS", 2f);
        else MasterAudio.PlaySound("MUSIC_MENU_VERSION100LOOP", 2f);
        // An exact 0 means minigame 0 is open but unplayed, which triggers Tutorial2 with the hand
        // pointer.
        if (SaveGame_Manager.sg.minigame_energia[0, 0] == 0.0) {
            this.ls.Show_PopUp("Tutorial2", false, true, 0.5f);
            this.ls.Show_Puntero(true, -381f, -2f);
        }
        // Tutorial3 is shown when the last recorded result was minigame 0, difficulty 0, with at
        // least 0.5.
        if (SaveGame_Manager.sg.ultimo_energia >= 0.5 && SaveGame_Manager.sg.ultimo_minijuego == 0 && SaveGame_Manager.sg.ultimo_dificultad == 0) {
            this.ls.Show_PopUp("Tutorial3", false, true, 0.5f);
            this.ls.Show_Puntero(true, 53f, -58f);
        }
        // Both checks call Retrieve before reading the save.
        if (this.AllGamesPlayed()) this.ls.Show_PopUp("All_games_played", true, true, 0.5f);
        if (this.AllAliensDestroyed()) this.ls.Show_PopUp("All_aliens_destroyed", true, true, 0.5f);
        // The shot button starts hidden; Disparar shows it when a shot is pending.
        this.boton_disparo.Hide();
        this.InicializarMenu();
        // Fires when the star total reaches 55 and the last slot is at exactly 0, meaning open but
        // not yet played.
        if ((GameManager.estrellasTotales >= this.estrellasMinimasMegaBrain) && (SaveGame_Manager.sg.minigame_energia[this.num_minijuegos - 1, 0] == 0.0)) this.ls.Show_PopUp("Megabrain_unlock", true, true, 0.5f);
        GameManager.gestor_eventos.Check_Logros_Fb();
        // Server sync is delayed by half a second through Invoke by name, so ServerCom must keep
        // that name.
        this.Invoke("ServerCom", 0.5f);
        // When payed_version is 0 an interstitial is shown, with a different key point when the
        // player comes back from the Stats scene.
        if (SaveGame_Manager.sg.payed_version == 0) {
            if ((GameManager.escenaAnterior != "Stats")) InterstitialManager.showInterstitial(InterstitialManager.KeyPoint.EnterPoint6);
            else InterstitialManager.showInterstitial(InterstitialManager.KeyPoint.EnterPoint10);
        }
        Tracker.trackEvent("Evento", "Screen", "LevelSelector", 0);
    }

    /// <summary>
    /// Queues these six requests in order, then starts processing them with Next_Communication.
    /// </summary>
    public virtual void ServerCom() {
        GameManager.server_com.cola.Add("SendFb");
        GameManager.server_com.cola.Add("SendFriends");
        GameManager.server_com.cola.Add("SendSaveGame");
        GameManager.server_com.cola.Add("SendStats");
        GameManager.server_com.cola.Add("GetStats");
        GameManager.server_com.cola.Add("GetFriendsScores");
        GameManager.server_com.Next_Communication();
        Tracker.trackPageView("Level_Selector");
    }

    public virtual void Update() {
        // On Android, Escape (the back button) shows the loading screen and returns to the Main
        // Menu.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
            this.ls.Show_Loading();
            Application.LoadLevel("Main Menu");
        }

        // Starts the next shot only when none is in progress. Impactar clears disparando and
        // decrements num_disparos, so this runs once for each remaining shot.
        if (this.num_disparos > 0 && !this.disparando) 
            this.Disparar();
        // The ship reveal waits until every shot has landed.
        if (this.num_disparos == 0 && this.minijuego_desbloqueado != -1) 
            this.DesbloquearNave();
        // a los 1.5 seg del inicio De la escena, subo el volumen de sonido de las naves dependiendo de su estado
        if (!reset_sonido_naves && Time.timeSinceLevelLoad > 1.5f) {
            contenedoresMinigame[minijuego_actual].SetSound(true, CalcularEstrellas(minijuego_actual));
            reset_sonido_naves = true;
        }
    }

    /// <summary>
    /// Places every effect whose star count equals numEstrellas exactly. At 7 stars two entries
    /// match, while 0, 1 or 9 stars match none, and the -1 padding never matches. The w component
    /// is cast to an index into destruccion_naves_particulas.
    /// </summary>
    public virtual void PonerParticulas(int idMinigame, int numEstrellas) {
        // trae una lista de struct con los valores de luna nave en cuestion por cada estrella
        for (int index = 0; index < this.destruccion_naves.GetLength(1); ++index) {
            // chequea el valor de la 3era posicion del Vector4 que es el valor de la estrella que ejecuta
            if (destruccion_naves[idMinigame, index][2] == numEstrellas)
                // si coincide con las estrellas del minijuego, pone las particulas en el contenedor
                this.contenedoresMinigame[idMinigame].PonerParticulas(this.destruccion_naves[idMinigame, index].x, this.destruccion_naves[idMinigame, index].y, this.destruccion_naves_particulas[(int)this.destruccion_naves[idMinigame, index][3]]);
        }
    }

    /// <summary>
    /// Counts how many star thresholds (0.5, 0.75, 1.0) the last result crossed above the value
    /// stored for that minigame and difficulty. Stored 0.4 with a result of 1.0 gives 3 shots,
    /// stored 0.5 with 0.75 gives 1, and a result no better than the stored one gives 0. The stored
    /// value must still be the old one when this runs, since Impactar overwrites it.
    /// </summary>
    public virtual void CalcularDisparos() {
        float energiaActual = SaveGame_Manager.sg.ultimo_energia;
        float energiaAnterior = SaveGame_Manager.sg.minigame_energia[SaveGame_Manager.sg.ultimo_minijuego, SaveGame_Manager.sg.ultimo_dificultad];
        this.num_disparos = 0;
        if (energiaActual >= 0.5 && energiaAnterior < 0.5) ++this.num_disparos;
        if (energiaActual >= 0.75 && energiaAnterior < 0.75) ++this.num_disparos;
        if (energiaActual == 1.0 && energiaAnterior < 1.0) ++this.num_disparos;
    }

    /// <summary>
    /// Sums up to three stars for each of the three difficulties, so the result is 0 to 9; values
    /// of -1 and -10 add nothing. For example, energies of 0.75, 0.5 and 0 give 2 + 1 + 0 = 3.
    /// </summary>
    public virtual int CalcularEstrellas(int idMinigame) {
        int estrellas = 0;
        float energia;
        for (int index = 0; index < 3; ++index) {
            energia = SaveGame_Manager.sg.minigame_energia[idMinigame, index];
            if (energia >= 0.5) ++estrellas;
            if (energia >= 0.75) ++estrellas;
            if (energia == 1.0) ++estrellas;
        }
        return estrellas;
    }

    public virtual void Disparar() {
        this.disparando = true;
        this.boton_disparo.Show();
        this.contenedoresMinigame[this.minijuego_actual].SetPilasGlow(false);
        // In the Tutorial4 case (minigame 0 difficulty 1 at 0.5 or more, minigame 1 unplayed,
        // tutorial not yet flagged) swipe_activo is also cleared; Impactar sets both back.
        if (SaveGame_Manager.sg.minigame_energia[0, 1] >= 0.5 && SaveGame_Manager.sg.minigame_energia[1, 0] == 0.0 && PlayerPrefs.GetInt("Tutorial4" + "_" + GameManager.game_profile, 0) == 0)  
            this.swipe_controller.swipe_activo = false;
        this.swipe_controller.enabled = false;
        this.botonesActivos = false;
    }

    /// <summary>
    /// Starts the charge sound on this transform. PrepararImpacto stops that same sound group on
    /// this transform.
    /// </summary>
    public virtual void CargarCannon() {
        MasterAudio.PlaySound3DAtTransform("SFX_CANNON_CHARGE", this.transform, 1f);
    }

    /// <summary>
    /// The button stays disabled until Impactar runs 1.5 s later. EjecutarDesbloqueos follows at
    /// 2.25 s, so unlocks are handled after the stored energy has been raised.
    /// </summary>
    public virtual void PrepararImpacto() {
        MasterAudio.StopSoundGroupOfTransform(this.transform, "SFX_CANNON_CHARGE");
        MasterAudio.PlaySound("SFX_SPACEGUN_SHOOT_00", 1f);
        this.boton_disparo.enabled = false;
        // Mutes the current ship; EjecutarDesbloqueos turns it back on with the new star count.
        this.contenedoresMinigame[this.minijuego_actual].SetSound(false, 0);
        this.Invoke("Impactar", 1.5f);
        this.Invoke("EjecutarDesbloqueos", 2.25f);
    }

    public virtual void Impactar() {
        // umbral_subido limits each shot to raising the stored energy by one threshold. With
        // stored 0.4, a result of 1.0 and 3 shots, the value goes to 0.5, then 0.75, then 1.0 on
        // the last shot. With stored 0.6, a result of 0.8 and 1 shot, it goes to 0.75 and then, as
        // that is the last shot, to 0.8.
        bool umbral_subido = false;
        this.boton_disparo.enabled = true;
        this.boton_disparo.Hide();
        this.contenedoresMinigame[this.minijuego_actual].SetPilasGlow();
        // Each shot adds exactly one star to the running total.
        ++GameManager.estrellasTotales;
        --this.num_disparos;
        // Retrieve comes before the edits and Store after them, so the changes are written back
        // together.
        GameManager.sgm.Retrieve();

        if (SaveGame_Manager.sg.minigame_energia[SaveGame_Manager.sg.ultimo_minijuego, SaveGame_Manager.sg.ultimo_dificultad] < 0.5) {
            SaveGame_Manager.sg.minigame_energia[SaveGame_Manager.sg.ultimo_minijuego, SaveGame_Manager.sg.ultimo_dificultad] = 0.5f;
            umbral_subido = true;
        }
        if (SaveGame_Manager.sg.minigame_energia[SaveGame_Manager.sg.ultimo_minijuego, SaveGame_Manager.sg.ultimo_dificultad] < 0.75 && !umbral_subido) {
            SaveGame_Manager.sg.minigame_energia[SaveGame_Manager.sg.ultimo_minijuego, SaveGame_Manager.sg.ultimo_dificultad] = 0.75f;
            umbral_subido = true;
        }
        // Only the last shot copies ultimo_energia, which may lie between thresholds. Clearing it
        // to 0 means a later CalcularDisparos finds nothing new to shoot.
        if (this.num_disparos == 0) {
            SaveGame_Manager.sg.minigame_energia[SaveGame_Manager.sg.ultimo_minijuego, SaveGame_Manager.sg.ultimo_dificultad] = SaveGame_Manager.sg.ultimo_energia;
            SaveGame_Manager.sg.ultimo_energia = 0;
        }

        GameManager.sgm.Store();
        GameManager.gestor_eventos.Check_Shoots_Achievements();
        GameManager.server_com.cola.Add("SendStats");
        GameManager.server_com.cola.Add("SendSaveGame");
        GameManager.server_com.Next_Communication();
        this.ActualizarNave(this.minijuego_actual);
        this.swipe_controller.swipe_activo = true;
        this.swipe_controller.enabled = true;
        this.botonesActivos = true;
        // Clearing disparando lets Update start the next shot if num_disparos is still above zero.
        this.disparando = false;
        Tracker.trackEvent("LevelSelector", "Button", "Shoot_Cannon" + "_" + GameManager.game_profile, this.minijuego_actual);
    }

    /// <summary>
    /// Turns every -10 mark left by DesbloquearMinijuego into 0 and animates its battery 1 s later.
    /// An unlock of difficulty 0 records its slot in minijuego_desbloqueado for the ship reveal.
    /// </summary>
    public virtual void EjecutarDesbloqueos() {
        this.contenedoresMinigame[this.minijuego_actual].SetSound(true, this.CalcularEstrellas(this.minijuego_actual));
        GameManager.sgm.Retrieve();
        for (int minijuego = 0; minijuego < this.num_minijuegos; ++minijuego) {
            for (int dificultad = 0; dificultad < 3; ++dificultad) {
                if (SaveGame_Manager.sg.minigame_energia[minijuego, dificultad] == -10.0) {
                    SaveGame_Manager.sg.minigame_energia[minijuego, dificultad] = 0.0f;
                    // The save is stored after each cleared mark.
                    GameManager.sgm.Store();
                    if (dificultad == 0) this.minijuego_desbloqueado = minijuego;
                    this.contenedoresMinigame[minijuego].pilas[dificultad].Invoke("Desbloquear", 1f);
                    // Opening slot 3, 6 or 9 offers the no-ads purchase when payed_version is 0.
                    // Opening slot 2, 5 or 8 asks for a rating until Rated_Us is set. Both prompts
                    // come 4 s later.
                    if ((this.minijuego_desbloqueado == 3 || this.minijuego_desbloqueado == 6 || this.minijuego_desbloqueado == 9) && SaveGame_Manager.sg.payed_version == 0) this.Invoke("ShowBuyNoAds", 4f);
                    if ((this.minijuego_desbloqueado == 2 || this.minijuego_desbloqueado == 5 || this.minijuego_desbloqueado == 8) && PlayerPrefs.GetInt("Rated_Us", 0) == 0) this.Invoke("ShowRate", 4f);
                    // A battery opened on the slot in view also glows.
                    if (minijuego == this.minijuego_actual) this.contenedoresMinigame[minijuego].pilas[dificultad].glowing = true;
                }
            }
        }
        // Opening the last slot stops the BSO bus and switches to the boss music, the same track
        // Start picks once that slot is open.
        if (this.minijuego_desbloqueado == this.num_minijuegos - 1) {
            MasterAudio.StopBus("BSO");
            MasterAudio.PlaySound("MUSIC_MENU_SUPERBOSS", 2f);
        }
    }

    /// <summary>
    /// Called through Invoke by name from EjecutarDesbloqueos, so the method name must match that
    /// string.
    /// </summary>
    public virtual void ShowBuyNoAds() { this.ls.ShowBuyInApp(); }

    /// <summary>
    /// Called through Invoke by name from EjecutarDesbloqueos, so the method name must match that
    /// string.
    /// </summary>
    public virtual void ShowRate() { this.ls.ShowRate(); }

    public virtual void ShowBuyMinigamesInApp() { this.ls.ShowBuyMinigamesInApp(); }

    /// <summary>
    /// Runs from Update after the last shot. The same Tutorial4 condition as in Disparar shows the
    /// pop-up and, after 1 s, moves to slot 1. Resetting minijuego_desbloqueado to -1 stops Update
    /// from calling this again.
    /// </summary>
    public virtual void DesbloquearNave() {
        if (SaveGame_Manager.sg.minigame_energia[0, 1] >= 0.5 && SaveGame_Manager.sg.minigame_energia[1, 0] == 0.0 && PlayerPrefs.GetInt("Tutorial4" + "_" + GameManager.game_profile, 0) == 0) {
            this.ls.Show_PopUp("Tutorial4", false, true, 0.5f);
            this.contenedoresMinigame[0].SetPilasGlow(false);
            this.Invoke("SetMinijuegoDestino", 1f);
        }
        this.contenedoresMinigame[this.minijuego_desbloqueado].Mostrar_Nave();
        this.minijuego_desbloqueado = -1;
    }

    /// <summary>
    /// Invoked by name from DesbloquearNave. It sets the swipe target to slot 1 and scrolls the
    /// hand pointer.
    /// </summary>
    public virtual void SetMinijuegoDestino() {
        this.swipe_controller.SetMinijuegoDestino(1);
        this.ls.Show_Puntero(false, 129f, 225f);
        this.ls.puntero_mano.Scroll(250f, -100f);
    }

    /// <summary>
    /// True only if difficulty 0 of every minigame is above 0; a -1, a -10 or an unplayed 0
    /// anywhere returns false.
    /// </summary>
    public virtual bool AllGamesPlayed() {
        GameManager.sgm.Retrieve();
        for (int index = 0; index < GameManager.num_minijuegos; ++index) {
            if (SaveGame_Manager.sg.minigame_energia[index, 0] <= 0.0) return false;
        }
        return true;
    }

    /// <summary>
    /// True only if all three difficulties of every minigame are at 1.0, which is nine stars for
    /// each.
    /// </summary>
    public virtual bool AllAliensDestroyed() {
        GameManager.sgm.Retrieve();
        for (int index = 0; index < GameManager.num_minijuegos; ++index) {
            if (SaveGame_Manager.sg.minigame_energia[index, 0] < 1.0 || 
                SaveGame_Manager.sg.minigame_energia[index, 1] < 1.0 || 
                SaveGame_Manager.sg.minigame_energia[index, 2] < 1.0) return false;
        }
        return true;
    }

    public virtual void LoadScene(string scene) {
        this.ls.Show_Loading();
        StartCoroutine(GameManager.LoadScene(scene));
    }

    /// <summary>
    /// Ignored while botonesActivos is false, which is the case during a shot. "11-0" is refused
    /// while the star total is below estrellasMinimasMegaBrain: with 54 stars the lock pop-up
    /// shows, and with 55 the minigame loads.
    /// </summary>
    public virtual void LaunchMinigame(string minigameStr) {
        if (this.botonesActivos == true) {
            print("check! " + GameManager.estrellasTotales + " <> " + estrellasMinimasMegaBrain);
            if (minigameStr == "11-0" && GameManager.estrellasTotales < estrellasMinimasMegaBrain) {
                this.ls.puntero_mano.Show(false);
                this.ls.Show_PopUp("Megabrain_lock", true);
            } else {
                MasterAudio.PlaySound("SFX_BUTTON_BATTERY", 1f);
                this.ls.Show_Loading();
                StartCoroutine(GameManager.LaunchMinigame(minigameStr));
            }
        }
    }

    /// <summary>
    /// Awards the next star threshold on the current slot without playing. It writes the result
    /// into the ultimo_* fields, leaving minigame_energia unchanged, stores the save and reloads
    /// the level selector.
    /// </summary>
    public virtual void WinStar() {
        int minijuego_actual = this.minijuego_actual;
        int dificultad = 0;
        float nueva_energia = 1f;
        GameManager.sgm.Retrieve();
        // These checks run from the highest difficulty down, so the last match wins. The target is
        // the lowest difficulty still below 1.0. If all three are at 1.0, dificultad stays 0 and nothing
        // is awarded.
        if (SaveGame_Manager.sg.minigame_energia[minijuego_actual, 2] < 1.0) dificultad = 2;
        if (SaveGame_Manager.sg.minigame_energia[minijuego_actual, 1] < 1.0) dificultad = 1;
        if (SaveGame_Manager.sg.minigame_energia[minijuego_actual, 0] < 1.0) dificultad = 0;
        if (SaveGame_Manager.sg.minigame_energia[minijuego_actual, dificultad] < 1.0) {
            // Picks the next threshold above the stored value: below 0.5 gives 0.5, below 0.75
            // gives 0.75, and otherwise 1.0. For example, 0.6 becomes 0.75.
            if (SaveGame_Manager.sg.minigame_energia[minijuego_actual, dificultad] < 1.0) nueva_energia = 1f;
            if (SaveGame_Manager.sg.minigame_energia[minijuego_actual, dificultad] < 0.75) nueva_energia = 0.75f;
            if (SaveGame_Manager.sg.minigame_energia[minijuego_actual, dificultad] < 0.5) nueva_energia = 0.5f;
            // Resets the failure count for that minigame and difficulty.
            SaveGame_Manager.sg.minigame_fallos[this.minijuego_actual, dificultad] = 0;
            SaveGame_Manager.sg.ultimo_minijuego = minijuego_actual;
            SaveGame_Manager.sg.ultimo_dificultad = dificultad;
            SaveGame_Manager.sg.ultimo_energia = nueva_energia;
            // Called before Store so that any -10 marks are saved along with the rest.
            this.CheckDesbloqueos(nueva_energia, SaveGame_Manager.sg.minigame_energia[minijuego_actual, dificultad], dificultad);
            GameManager.sgm.Store();
            GameManager.server_com.cola.Add("SendStats");
            GameManager.server_com.Next_Communication();
            Application.LoadLevel("Level Selector");
        }
    }

    public virtual void CheckDesbloqueos(float energiaActual, float energiaAnterior, int difficulty) {
        // Unlocks happen only when the new result beats the stored one. Difficulty 0 opens
        // difficulty 1 of the same minigame, and difficulty 1 opens difficulty 2 and the next
        // minigame. Difficulty 2 opens nothing here.
        if (energiaActual <= energiaAnterior) return;
        // For example, first reaching 0.5 on difficulty 1 of slot 4 marks difficulty 2 of slot 4
        // and difficulty 0 of slot 5.
        if (difficulty == 0 && energiaActual >= 0.5) 
            this.DesbloquearMinijuego(this.minijuego_actual, 1);
        if (difficulty == 1 && energiaActual >= 0.5) {
            this.DesbloquearMinijuego(this.minijuego_actual, 2);
            this.DesbloquearMinijuego(this.minijuego_actual + 1, 0);
        }
    }

    /// <summary>
    /// Only a -1 entry becomes -10, so slots that are already open or pending are left alone. An id
    /// past the last minigame, as from the last slot's difficulty 1, is ignored.
    /// EjecutarDesbloqueos later turns the -10 into 0.
    /// </summary>
    public virtual void DesbloquearMinijuego(int id, int diff) {
        if (id >= GameManager.num_minijuegos || SaveGame_Manager.sg.minigame_energia[id, diff] != -1.0) 
            return;
        SaveGame_Manager.sg.minigame_energia[id, diff] = -10f;
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, for all profiles, then returns to the Main Menu.
    /// </summary>
    public virtual void ResetStats() {
        PlayerPrefs.DeleteAll();
        this.reseting_savegame = true;
        Application.LoadLevel("Main Menu");
    }

    /// <summary>
    /// Flips GameManager.modoDios and prints the new state.
    /// </summary>
    public virtual void ModoDios() {
        GameManager.modoDios = !GameManager.modoDios;
        print("Modo Dios " + GameManager.modoDios);
    }

    /// <summary>
    /// Writes a fixed save after a reset. Slots 0 to 9 get 0.75, 0.5 and 0 (3 stars each), slot 10
    /// gets 1.0, 0 and -1 (3 stars), and slot 11 stays closed. That makes 33 stars by
    /// CalcularEstrellas, below the MegaBrain limit of 55. Rows 0 to 11 are written directly, so
    /// the save array must have at least 12 rows.
    /// </summary>
    public virtual void Desbloquear_Todo() {
        PlayerPrefs.SetInt("Intro_Played_" + GameManager.game_profile, 1);
        GameManager.sgm.ResetSaveGame();
        GameManager.sgm.Retrieve();
        SaveGame_Manager.sg.ultimo_minijuego = 10;
        SaveGame_Manager.sg.ultimo_dificultad = 0;
        // With ultimo_energia at 0, CalcularDisparos gives no shots on the next visit.
        SaveGame_Manager.sg.ultimo_energia = 0.0f;
        SaveGame_Manager.sg.minigame_energia[0, 0] = 0.75f;
        SaveGame_Manager.sg.minigame_energia[0, 1] = 0.5f;
        SaveGame_Manager.sg.minigame_energia[0, 2] = 0.0f;
        SaveGame_Manager.sg.minigame_energia[1, 0] = 0.75f;
        SaveGame_Manager.sg.minigame_energia[1, 1] = 0.5f;
        SaveGame_Manager.sg.minigame_energia[1, 2] = 0.0f;
        SaveGame_Manager.sg.minigame_energia[2, 0] = 0.75f;
        SaveGame_Manager.sg.minigame_energia[2, 1] = 0.5f;
        SaveGame_Manager.sg.minigame_energia[2, 2] = 0.0f;
        SaveGame_Manager.sg.minigame_energia[3, 0] = 0.75f;
        SaveGame_Manager.sg.minigame_energia[3, 1] = 0.5f;
        SaveGame_Manager.sg.minigame_energia[3, 2] = 0.0f;
        SaveGame_Manager.sg.minigame_energia[4, 0] = 0.75f;
        SaveGame_Manager.sg.minigame_energia[4, 1] = 0.5f;
        SaveGame_Manager.sg.minigame_energia[4, 2] = 0.0f;
        SaveGame_Manager.sg.minigame_energia[5, 0] = 0.75f;
        SaveGame_Manager.sg.minigame_energia[5, 1] = 0.5f;
        SaveGame_Manager.sg.minigame_energia[5, 2] = 0.0f;
        SaveGame_Manager.sg.minigame_energia[6, 0] = 0.75f;
        SaveGame_Manager.sg.minigame_energia[6, 1] = 0.5f;
        SaveGame_Manager.sg.minigame_energia[6, 2] = 0.0f;
        SaveGame_Manager.sg.minigame_energia[7, 0] = 0.75f;
        SaveGame_Manager.sg.minigame_energia[7, 1] = 0.5f;
        SaveGame_Manager.sg.minigame_energia[7, 2] = 0.0f;
        SaveGame_Manager.sg.minigame_energia[8, 0] = 0.75f;
        SaveGame_Manager.sg.minigame_energia[8, 1] = 0.5f;
        SaveGame_Manager.sg.minigame_energia[8, 2] = 0.0f;
        SaveGame_Manager.sg.minigame_energia[9, 0] = 0.75f;
        SaveGame_Manager.sg.minigame_energia[9, 1] = 0.5f;
        SaveGame_Manager.sg.minigame_energia[9, 2] = 0.0f;
        SaveGame_Manager.sg.minigame_energia[10, 0] = 1f;
        SaveGame_Manager.sg.minigame_energia[10, 1] = 0.0f;
        SaveGame_Manager.sg.minigame_energia[10, 2] = -1f;
        SaveGame_Manager.sg.minigame_energia[11, 0] = -1f;
        SaveGame_Manager.sg.minigame_energia[11, 1] = -1f;
        SaveGame_Manager.sg.minigame_energia[11, 2] = -1f;
        GameManager.sgm.Store();
        Application.LoadLevel("Main Menu");
    }

    /// <summary>
    /// Sets every difficulty of every slot to 1.0 after a reset, nine stars each, which satisfies
    /// both AllGamesPlayed and AllAliensDestroyed.
    /// </summary>
    public virtual void Desbloquear_Todo_100() {
        PlayerPrefs.SetInt("Intro_Played_" + GameManager.game_profile, 1);
        GameManager.sgm.ResetSaveGame();
        GameManager.sgm.Retrieve();
        SaveGame_Manager.sg.ultimo_minijuego = 0;
        SaveGame_Manager.sg.ultimo_dificultad = 0;
        SaveGame_Manager.sg.ultimo_energia = 0.0f;
        for (int minijuego = 0; minijuego < this.num_minijuegos; ++minijuego) {
            for (int dificultad = 0; dificultad < 3; ++dificultad) SaveGame_Manager.sg.minigame_energia[minijuego, dificultad] = 1f;
        }
        GameManager.sgm.Store();
        Application.LoadLevel("Main Menu");
    }

    /// <summary>
    /// Fills destruccion_naves. Each row has eight effects whose z values are the star counts 2, 3,
    /// 4, 5, 6, 7, 7 and 8 and whose w values are particle indexes from 0 to 5, followed by two all
    /// -1 padding entries. x and y are passed to the slot's PonerParticulas as its first two
    /// arguments.
    /// </summary>
    public virtual void InicializarParticulas() {
        this.destruccion_naves[0, 0] = new Vector4(-39.2f, 3.5f, 2f, 0.0f);
        this.destruccion_naves[0, 1] = new Vector4(-36.7f, 4.6f, 3f, 1f);
        this.destruccion_naves[0, 2] = new Vector4(-1.9f, 7.8f, 4f, 0.0f);
        this.destruccion_naves[0, 3] = new Vector4(-54.1f, 8.6f, 5f, 2f);
        this.destruccion_naves[0, 4] = new Vector4(5.7f, 9f, 6f, 4f);
        this.destruccion_naves[0, 5] = new Vector4(-55.7f, 18.9f, 7f, 2f);
        this.destruccion_naves[0, 6] = new Vector4(-21.6f, -19.1f, 7f, 3f);
        this.destruccion_naves[0, 7] = new Vector4(31.1f, 9.7f, 8f, 5f);
        this.destruccion_naves[0, 8] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[0, 9] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[1, 0] = new Vector4(-26.6f, 16.3f, 2f, 0.0f);
        this.destruccion_naves[1, 1] = new Vector4(-28.1f, 13.9f, 3f, 1f);
        this.destruccion_naves[1, 2] = new Vector4(-39.3f, 22.4f, 4f, 0.0f);
        this.destruccion_naves[1, 3] = new Vector4(-23.4f, 19.4f, 5f, 2f);
        this.destruccion_naves[1, 4] = new Vector4(19.9f, 11.6f, 6f, 4f);
        this.destruccion_naves[1, 5] = new Vector4(18.9f, 45.2f, 7f, 3f);
        this.destruccion_naves[1, 6] = new Vector4(-22.3f, -13.7f, 7f, 2f);
        this.destruccion_naves[1, 7] = new Vector4(-11.9f, 29.4f, 8f, 5f);
        this.destruccion_naves[1, 8] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[1, 9] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[2, 0] = new Vector4(-13.8f, -8.4f, 2f, 1f);
        this.destruccion_naves[2, 1] = new Vector4(-28.7f, -7.6f, 3f, 0.0f);
        this.destruccion_naves[2, 2] = new Vector4(-22.9f, -8f, 4f, 1f);
        this.destruccion_naves[2, 3] = new Vector4(-5f, 12.6f, 5f, 2f);
        this.destruccion_naves[2, 4] = new Vector4(-16.4f, -9.9f, 6f, 4f);
        this.destruccion_naves[2, 5] = new Vector4(-4.2f, -3.9f, 7f, 2f);
        this.destruccion_naves[2, 6] = new Vector4(-49f, 17.8f, 7f, 3f);
        this.destruccion_naves[2, 7] = new Vector4(32.2f, -35.8f, 8f, 5f);
        this.destruccion_naves[2, 8] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[2, 9] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[3, 0] = new Vector4(-32.9f, 15.5f, 2f, 0.0f);
        this.destruccion_naves[3, 1] = new Vector4(-32.9f, 15.5f, 3f, 1f);
        this.destruccion_naves[3, 2] = new Vector4(64.5f, 16.9f, 4f, 0.0f);
        this.destruccion_naves[3, 3] = new Vector4(-33.9f, 15.4f, 5f, 2f);
        this.destruccion_naves[3, 4] = new Vector4(65f, 14.3f, 6f, 4f);
        this.destruccion_naves[3, 5] = new Vector4(108.4f, 15.8f, 7f, 3f);
        this.destruccion_naves[3, 6] = new Vector4(114.9f, 47f, 7f, 2f);
        this.destruccion_naves[3, 7] = new Vector4(94.7f, 31.8f, 8f, 5f);
        this.destruccion_naves[3, 8] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[3, 9] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[4, 0] = new Vector4(-84.8f, -7.3f, 2f, 0.0f);
        this.destruccion_naves[4, 1] = new Vector4(-31.9f, 5.3f, 3f, 1f);
        this.destruccion_naves[4, 2] = new Vector4(-104.6f, -26.7f, 4f, 0.0f);
        this.destruccion_naves[4, 3] = new Vector4(-68.4f, 10.2f, 5f, 2f);
        this.destruccion_naves[4, 4] = new Vector4(-68.6f, 7.7f, 6f, 4f);
        this.destruccion_naves[4, 5] = new Vector4(63.4f, -27.7f, 7f, 3f);
        this.destruccion_naves[4, 6] = new Vector4(-5.8f, -12.1f, 7f, 2f);
        this.destruccion_naves[4, 7] = new Vector4(83.6f, 141.3f, 8f, 5f);
        this.destruccion_naves[4, 8] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[4, 9] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[5, 0] = new Vector4(-3.7f, 23.1f, 2f, 0.0f);
        this.destruccion_naves[5, 1] = new Vector4(-47.5f, -8.9f, 3f, 1f);
        this.destruccion_naves[5, 2] = new Vector4(-40.9f, 20.8f, 4f, 0.0f);
        this.destruccion_naves[5, 3] = new Vector4(-81.6f, 37f, 5f, 2f);
        this.destruccion_naves[5, 4] = new Vector4(-80.5f, 37.9f, 6f, 4f);
        this.destruccion_naves[5, 5] = new Vector4(-64.7f, -24.4f, 7f, 3f);
        this.destruccion_naves[5, 6] = new Vector4(114.4f, 17.3f, 7f, 2f);
        this.destruccion_naves[5, 7] = new Vector4(-75.2f, 7.9f, 8f, 5f);
        this.destruccion_naves[5, 8] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[5, 9] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[6, 0] = new Vector4(-9.6f, 0.4f, 2f, 0.0f);
        this.destruccion_naves[6, 1] = new Vector4(-9.6f, 0.4f, 3f, 1f);
        this.destruccion_naves[6, 2] = new Vector4(-53.5f, 17.4f, 4f, 0.0f);
        this.destruccion_naves[6, 3] = new Vector4(44.7f, 8.9f, 5f, 2f);
        this.destruccion_naves[6, 4] = new Vector4(0.0f, 7.8f, 6f, 4f);
        this.destruccion_naves[6, 5] = new Vector4(28.8f, -7.4f, 7f, 3f);
        this.destruccion_naves[6, 6] = new Vector4(32.4f, 62.6f, 7f, 2f);
        this.destruccion_naves[6, 7] = new Vector4(35.3f, 63.6f, 8f, 5f);
        this.destruccion_naves[6, 8] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[6, 9] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[7, 0] = new Vector4(-6.9f, -0.3f, 2f, 0.0f);
        this.destruccion_naves[7, 1] = new Vector4(46.6f, 10.3f, 3f, 1f);
        this.destruccion_naves[7, 2] = new Vector4(54.3f, 86.3f, 4f, 0.0f);
        this.destruccion_naves[7, 3] = new Vector4(40.7f, 4.2f, 5f, 2f);
        this.destruccion_naves[7, 4] = new Vector4(41.8f, 8.7f, 6f, 4f);
        this.destruccion_naves[7, 5] = new Vector4(18.7f, 9.8f, 7f, 3f);
        this.destruccion_naves[7, 6] = new Vector4(28f, 18.7f, 7f, 2f);
        this.destruccion_naves[7, 7] = new Vector4(23.6f, 15.7f, 8f, 5f);
        this.destruccion_naves[7, 8] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[7, 9] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[8, 0] = new Vector4(25.8f, 16.2f, 2f, 0.0f);
        this.destruccion_naves[8, 1] = new Vector4(-13.3f, 18.5f, 3f, 1f);
        this.destruccion_naves[8, 2] = new Vector4(35.2f, 22.7f, 4f, 1f);
        this.destruccion_naves[8, 3] = new Vector4(-22.5f, 31.2f, 5f, 2f);
        this.destruccion_naves[8, 4] = new Vector4(36.4f, 25.6f, 6f, 4f);
        this.destruccion_naves[8, 5] = new Vector4(39.7f, 13.4f, 7f, 3f);
        this.destruccion_naves[8, 6] = new Vector4(-12.2f, -17.3f, 7f, 2f);
        this.destruccion_naves[8, 7] = new Vector4(6f, -37.9f, 8f, 5f);
        this.destruccion_naves[8, 8] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[8, 9] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[9, 0] = new Vector4(-45.9f, 14.1f, 2f, 0.0f);
        this.destruccion_naves[9, 1] = new Vector4(52.3f, -4.6f, 3f, 1f);
        this.destruccion_naves[9, 2] = new Vector4(-30f, 11.9f, 4f, 0.0f);
        this.destruccion_naves[9, 3] = new Vector4(-52.5f, 1.6f, 5f, 2f);
        this.destruccion_naves[9, 4] = new Vector4(50.1f, -2.3f, 6f, 4f);
        this.destruccion_naves[9, 5] = new Vector4(-55.4f, 163.5f, 7f, 3f);
        this.destruccion_naves[9, 6] = new Vector4(52f, 118.9f, 7f, 2f);
        this.destruccion_naves[9, 7] = new Vector4(62f, 71.9f, 8f, 5f);
        this.destruccion_naves[9, 8] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[9, 9] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[10, 0] = new Vector4(-48.8f, -5.9f, 2f, 0.0f);
        this.destruccion_naves[10, 1] = new Vector4(-21.3f, 4.6f, 3f, 1f);
        this.destruccion_naves[10, 2] = new Vector4(-87.7f, 21.6f, 4f, 0.0f);
        this.destruccion_naves[10, 3] = new Vector4(-55.8f, 8.2f, 5f, 2f);
        this.destruccion_naves[10, 4] = new Vector4(39.7f, 21.7f, 6f, 4f);
        this.destruccion_naves[10, 5] = new Vector4(-60f, -15f, 7f, 2f);
        this.destruccion_naves[10, 6] = new Vector4(42.5f, 29.3f, 7f, 3f);
        this.destruccion_naves[10, 7] = new Vector4(41.9f, 42.9f, 8f, 5f);
        this.destruccion_naves[10, 8] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[10, 9] = new Vector4(-1f, -1f, -1f, -1f);
        // Row 11 is the last row that fits the 12-row table allocated in Awake.
        this.destruccion_naves[11, 0] = new Vector4(-49.6f, 161.7f, 2f, 0.0f);
        this.destruccion_naves[11, 1] = new Vector4(-66.7f, -7.4f, 3f, 1f);
        this.destruccion_naves[11, 2] = new Vector4(43.3f, 60f, 4f, 0.0f);
        this.destruccion_naves[11, 3] = new Vector4(137.4f, 124f, 5f, 2f);
        this.destruccion_naves[11, 4] = new Vector4(34.1f, 77.4f, 6f, 4f);
        this.destruccion_naves[11, 5] = new Vector4(30.1f, 47.2f, 7f, 3f);
        this.destruccion_naves[11, 6] = new Vector4(26.3f, 62.4f, 7f, 2f);
        this.destruccion_naves[11, 7] = new Vector4(27f, 63.4f, 8f, 5f);
        this.destruccion_naves[11, 8] = new Vector4(-1f, -1f, -1f, -1f);
        this.destruccion_naves[11, 9] = new Vector4(-1f, -1f, -1f, -1f);
    }
}
