/*
 * Builds the shared minigame scene pieces (eight button containers, three timers and the menu icon
 * sets), takes difficulty and the selected minigame id from GameManager, and runs one minigame by
 * adding the matching MGCP component to a new plugin GameObject. Switching, moving to the boss
 * results and replaying all follow the same order: destroy the current plugin, settle the id in
 * GameManager.selectedMiniGameId, then call Launch_Minigame. Pause and timeout events reach the
 * running minigame only through SendMessage on that plugin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class Minigame_Controller : MonoBehaviour
{
    public GameManager gameManager;
    /// <summary>
    /// Parent for every instantiated button.
    /// </summary>
    public Transform canvas;
    // MINIGAME
    public GameObject minigameControllerPlugin;
    /// <summary>
    /// Filled in Start; a minigame id is an index into this array, so Launch_Minigame cannot run
    /// before Start.
    /// </summary>
    public string[] minigame_controllers_names;
    public int minigameId;
    public int difficulty;
    /// <summary>
    /// Set by Launch_Minigame when the boss is launched; only Replay_Minijuego clears it.
    /// </summary>
    public bool is_final_boss;
    /// <summary>
    /// Set by CambiarMinijuegoResultadosBoss and cleared by Replay_Minijuego.
    /// </summary>
    public bool mostrar_resultados_final_boss;

    /// <summary>
    /// Number of buttons Start instantiates; slots of buttons past this stay null.
    /// </summary>
    public int maxButtons = 8;
    public Minigame_Button buttonPrefab;
    public Minigame_Button[] buttons;

    /// <summary>
    /// Start makes timer, countDown and roundTimer as separate copies of this prefab.
    /// </summary>
    public Timer timerPrefab;
    public Timer timer;
    public Timer roundTimer;
    public Timer countDown;

    public Sprite[] pause_icons;
    public Sprite[] sound_icons;
    public Sprite[] result_icons;
    public Sprite[] config_icons;
    public Material TintedAlpha;


    // GAMEPLAY VARIABLES
    public int score;
    public int combo;
    public int maxCombo;
    
    public int hits;
    public int misses;
    public float tiempoJugado;

    /// <summary>
    /// Recent minigame ids, oldest first, capped at eight entries by Cambiar_Minijuego.
    /// </summary>
    public List<int> ultimosJugados;

    public int rondaActual = 0;
	public int rondaReglas = 0;

    public int actualBgTheme;

    public float reply_init_time = 0;
    public List<float> reply_times;

    public List<int> rules_rounds;
    public List<int> correct_replies;

    public int infinite_round_time;

    /// <summary>
    /// The reply lists are created here, so they exist before Start runs.
    /// </summary>
    public void Awake ()
	{
        reply_init_time = 0;
        reply_times = new List<float>();
        rules_rounds = new List<int>();
        correct_replies = new List<int>();
    }

	public void Start ()
	{
        // The key defaults to 1, so sound stays on until the preference is explicitly set to 0.
        if (PlayerPrefs.GetInt("Sound_ON", 1) == 0)
        {
            MasterAudio.MasterVolumeLevel = 0;
            MasterAudio.PlaylistMasterVolume = 0;
        }

        // Fixed at eight, so maxButtons above eight overruns this array.
        buttons = new Minigame_Button[8];
        buttonPrefab = (Minigame_Button)Resources.Load("Prefabs/Contenedor Boton", typeof(Minigame_Button));
        
        for (int i = 0; i < maxButtons; i++)
        {
            buttons[i] = Instantiate(buttonPrefab, new Vector3(0,0,0), Quaternion.identity);
            // Passing false keeps the prefab's local position and scale under the canvas instead
            // of its world placement.
            buttons[i].transform.SetParent(canvas, false);
            // Names run Contenedor_Boton_0 to Contenedor_Boton_7 with the default maxButtons of 8.
            buttons[i].name = "Contenedor_Boton_" + i;
        }

        timer = Instantiate(timerPrefab, new Vector3(0,0,0), Quaternion.identity);
        timer.miniGameController = gameObject;
        timer.name = "Timer";
        // Only this timer sends messages back to the controller; TimeOut then goes on to the
        // plugin.
        timer.sendMessageEnabled = true;
        
        countDown = Instantiate(timerPrefab, new Vector3(0,0,0), Quaternion.identity);
        countDown.name = "Countdown";
        
        roundTimer = Instantiate(timerPrefab, new Vector3(0,0,0), Quaternion.identity);
        roundTimer.name = "roundTimer";

        // Pause and result sets share the replay and cannon sprites.
        pause_icons = new Sprite[4];
        pause_icons[0] = (Sprite)Resources.Load("Icons Minigame Menus/replay_icon", typeof(Sprite));
        pause_icons[1] = (Sprite)Resources.Load("Icons Minigame Menus/play_icon", typeof(Sprite));
        pause_icons[2] = (Sprite)Resources.Load("Icons Minigame Menus/cannon_icon", typeof(Sprite));
        pause_icons[3] = (Sprite)Resources.Load("Icons Minigame Menus/sound_on_icon", typeof(Sprite));
        sound_icons = new Sprite[2];
        sound_icons[0] = (Sprite)Resources.Load("Icons Minigame Menus/sound_off_icon", typeof(Sprite));
        sound_icons[1] = (Sprite)Resources.Load("Icons Minigame Menus/sound_on_icon", typeof(Sprite));
        result_icons = new Sprite[4];
        result_icons[0] = (Sprite)Resources.Load("Icons Minigame Menus/replay_icon", typeof(Sprite));
        result_icons[1] = (Sprite)Resources.Load("Icons Minigame Menus/cannon_icon", typeof(Sprite));
        result_icons[2] = (Sprite)Resources.Load("Icons Minigame Menus/facebook_icon", typeof(Sprite));
        result_icons[3] = (Sprite)Resources.Load("Icons Minigame Menus/stats_icon", typeof(Sprite));

        // Index order is the minigame id; the last entry must stay "Boss" since num_minijuegos - 1
        // is used as its id.
        minigame_controllers_names = new string[]
        {
            "Wanted", "Memoriza", "Dictado",
            "Connect", "Siluetas", "Ordena",
            "Agrupa", "Fotografia", "Simon",
            "Logica", "Suma", "Boss" 
        };

        // typeof never yields null, so the fallback values below are never used.
        if(typeof(GameManager) != null)
        {
            difficulty = GameManager.difficulty;
            minigameId = GameManager.selectedMiniGameId;
        }
        else
        {
            difficulty = 2;
            minigameId = 3;
        }

        // The recent list starts empty on every scene load, so repeat avoidance only covers
        // switches made within this scene.
        ultimosJugados = new List<int>();

        Launch_Minigame(minigameId);

	}

	public void Update ()
	{
	}

    /// <summary>
    /// An id outside 0..11 throws on the array lookup. Every name in the array has a case below, so
    /// a valid id always adds a component.
    /// </summary>
    public void Launch_Minigame (int id)
    {
        // Each launch makes a new plugin object; callers destroy the old one first so only one
        // runs.
        minigameControllerPlugin = new GameObject("Minigame Controller Plugin");

        switch(minigame_controllers_names[id])
        {
            case "Memoriza":
                minigameControllerPlugin.AddComponent(typeof(MGCP_Memoir));
                break;
            case "Wanted":
                minigameControllerPlugin.AddComponent(typeof(MGCP_Wanted));
                break;
            case "Ordena":
                minigameControllerPlugin.AddComponent(typeof(MGCP_Ordena));
                break;
            case "Dictado":
                minigameControllerPlugin.AddComponent(typeof(MGCP_Deletrea));
                break;
            case "Simon":
                minigameControllerPlugin.AddComponent(typeof(MGCP_Simon));
                break;
            case "Fotografia":
                minigameControllerPlugin.AddComponent(typeof(MGCP_Fotografia));
                break;
            case "Connect":
                minigameControllerPlugin.AddComponent(typeof(MGCP_Connect));
                break;
            case "Suma":
                minigameControllerPlugin.AddComponent(typeof(MGCP_Suma));
                break;
            case "Logica":
                minigameControllerPlugin.AddComponent(typeof(MGCP_Logica));
                break;
            case "Siluetas":
                minigameControllerPlugin.AddComponent(typeof(MGCP_Siluetas));
                break;
            case "Agrupa":
                minigameControllerPlugin.AddComponent(typeof(MGCP_Agrupa));
                break;
            case "Boss":
                minigameControllerPlugin.AddComponent(typeof(MGCP_Boss));
                // Only this case sets the flag; other launches leave its value unchanged.
                is_final_boss = true;
                break;
        }

    }
    public void Cambiar_Minijuego ()
    {
        // Unity's Destroy runs at the end of the frame, so the old plugin still exists for a
        // moment while the new one is created.
        Destroy(minigameControllerPlugin);
        // The current id goes into the list before the draw, so the minigame just played cannot be
        // picked next. When a ninth entry arrives, the oldest is dropped, keeping eight.
        ultimosJugados.Add(GameManager.selectedMiniGameId);
        // Remembers the last eight minigames so they are not picked again soon.
        if(ultimosJugados.Count > 8)
        {
            ultimosJugados.RemoveAt(0);
        }

        // Random.Range excludes the top, so ids up to num_minijuegos - 2 are drawn, which leaves
        // the boss out. If every one of those is in the list, this loop never ends.
        while (ultimosJugados.Contains(GameManager.selectedMiniGameId))
            GameManager.selectedMiniGameId = UnityEngine.Random.Range(0, GameManager.num_minijuegos - 1);
        // The loop only exits on an id not in the list, so the id launched here was not among the
        // last eight played.
        minigameId = GameManager.selectedMiniGameId;

        
        Launch_Minigame(minigameId);
    }

    /// <summary>
    /// Setting the results flag before the launch makes it visible to the boss plugin from the
    /// moment it is added.
    /// </summary>
    public void CambiarMinijuegoResultadosBoss()
    {
        mostrar_resultados_final_boss = true;
        Destroy(minigameControllerPlugin);

        // The boss is always the last id.
        GameManager.selectedMiniGameId = GameManager.num_minijuegos - 1;

        minigameId = GameManager.selectedMiniGameId;
        
        Launch_Minigame(minigameId);
    }

    /// <summary>
    /// Both boss flags are cleared first; Launch_Minigame sets is_final_boss again when the id is
    /// the boss.
    /// </summary>
    public void Replay_Minijuego()
    {
        int minigame_to_replay = GameManager.selectedMiniGameId;
        //Si estamos en la parte de los resultados del final boss
        //mantenemos el boss
        if (is_final_boss)
            minigame_to_replay = GameManager.num_minijuegos - 1;
        mostrar_resultados_final_boss = false;
        is_final_boss = false;

        Destroy(minigameControllerPlugin);
        GameManager.selectedMiniGameId = minigame_to_replay;

        Launch_Minigame(minigame_to_replay);
    }
    
    /// <summary>
    /// Forwarded to the running plugin.
    /// </summary>
    public void PauseClicked()
    {
        // SendMessage needs a receiver on the plugin, or Unity logs an error.
        minigameControllerPlugin.SendMessage("PauseClicked");
    }

    /// <summary>
    /// Called by the message-sending timer; it only forwards the call to the plugin.
    /// </summary>
    public void TimeOut ()
    {
        minigameControllerPlugin.SendMessage("TimeOut");
    }
}
