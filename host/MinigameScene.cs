// The "Minigame Base" scene and the prefabs that it loads.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// Every minigame plays in this scene: Minigame_Controller adds the minigame's component to a new
	// plugin object, which finds the controller, the central screen, the HUD and the playlist by name.
	static void MinigameBase()
	{
		// Checked before Persistent, which always adds a GameManager, so afterwards the check
		// would always find one.
		bool straight = GameObject.Find("GameManager") == null;
		Persistent();
		Overlay();
		if (straight)
		{
			// Started on this scene: the minigame is the save's last one, as the level selector left it.
			GameManager.game_profile = PlayerPrefs.GetString("GameProfile", "Kid");
			SaveGame_Manager.GetInstance().Start();
			GameManager.selectedMiniGameId = SaveGame_Manager.sg.ultimo_minijuego;
			GameManager.difficulty = SaveGame_Manager.sg.ultimo_dificultad;
		}
		// Persistent adds a JSVideos only on the first scene; this check keeps a second one from
		// being made when an earlier scene already left one.
		if (GameObject.Find("JSVideos") == null)
		{
			Add<JSVideos>("JSVideos");
		}
		Add<Camera>("Main Camera");
		Minigame_Controller mgc = Add<Minigame_Controller>("Minigame Controller");
		mgc.canvas = UI<Canvas>("Canvas Botones", mgc.transform).transform;
		// "Prefabs/Timer" is registered in RegisterMinigamePrefabs, whose builder makes a new
		// object holding a Timer.
		mgc.timerPrefab = (Timer)Resources.Load("Prefabs/Timer", typeof(Timer));

		Control_Pantalla pantalla = Add<Control_Pantalla>("Contenedor Pantalla Central");
		Transform p = pantalla.transform;
		pantalla.countdown = UI<Minigame_Loading>("Countdown", p);
		pantalla.countdown.info_text = UI<Simple_Fadeable_Text>("Info Text", pantalla.countdown.transform);
		pantalla.countdown.countdown = UI<Simple_Fadeable_Text>("Countdown Text", pantalla.countdown.transform);
		// The countdown and the results each get their own friends bar.
		pantalla.countdown.fb_bar = FbBar(pantalla.countdown.transform);

		pantalla.minigame = UI<Minigame_Pantalla_Central>("Minigame", p);
		Minigame_Pantalla_Central central = pantalla.minigame;
		central.image1 = UI<Fadeable_Icon>("Image 1", central.transform);
		central.image2 = UI<Fadeable_Icon>("Image 2", central.transform);
		central.image3 = UI<Fadeable_Icon>("Image 3", central.transform);
		central.image4 = UI<Fadeable_Icon>("Image 4", central.transform);
		central.image5 = UI<Fadeable_Icon>("Image 5", central.transform);
		central.image6 = UI<Fadeable_Icon>("Image 6", central.transform);
		central.image7 = UI<Fadeable_Icon>("Image 7", central.transform);
		central.image8 = UI<Fadeable_Icon>("Image 8", central.transform);
		central.text_central = UI<Fadeable_Text>("Text Central", central.transform);
		central.text_abajo = UI<Fadeable_Text>("Text Abajo", central.transform);

		pantalla.results = UI<Minigame_Resultados>("Results", p);
		Minigame_Resultados r = pantalla.results;
		Transform rt = r.transform;
		r.correct_answers = UI<Simple_Fadeable_Text>("Correct Answers", rt);
		r.correct_answers_value = UI<Simple_Fadeable_Text>("Correct Answers Value", rt);
		r.max_combo = UI<Simple_Fadeable_Text>("Max Combo", rt);
		r.max_combo_value = UI<Simple_Fadeable_Text>("Max Combo Value", rt);
		r.brain_energy = UI<Simple_Fadeable_Text>("Brain Energy", rt);
		r.porcentaje = UI<Simple_Fadeable_Text>("Porcentaje", rt);
		r.inf_correct_answers = UI<Simple_Fadeable_Text>("Inf Correct Answers", rt);
		r.inf_score = UI<Simple_Fadeable_Text>("Inf Score", rt);
		r.inf_new_record = UI<Simple_Fadeable_Text>("Inf New Record", rt);
		r.inf_last_record = UI<Simple_Fadeable_Text>("Inf Last Record", rt);
		r.inf_last_record_score = UI<Simple_Fadeable_Text>("Inf Last Record Score", rt);
		r.nivel_ejecucion = UI<Simple_Fadeable_Text>("Nivel Ejecucion", rt);
		r.result_cerevelo = UI<Simple_Fadeable_Icon>("Result Cerebelo", rt);
		r.result_nave = UI<Simple_Fadeable_Icon>("Result Nave", rt);
		r.result_electro = UI<Simple_Fadeable_Icon>("Result Electro", rt);
		r.fb_bar = FbBar(rt);
		// The battery's children are made before FindChild looks up "Candado Abierto"; if the loop
		// did not create that name, FindChild would return null and adding the Animator would
		// fail.
		r.batery = UI<PilaLevelSelector>("Pila", rt);
		foreach (string child in new string[] { "Pila On Glow", "Pila On", "Pila Off", "Candado", "Candado Abierto", "Carga" })
		{
			UI<Image>(child, r.batery.transform);
		}
		r.batery.transform.FindChild("Candado Abierto").gameObject.AddComponent<Animator>();
		UI<Text>("Texto", r.batery.transform);
		for (int i = 1; i <= 3; i++)
		{
			// Each star image, "Estrella 1" to "Estrella 3", holds its own particle object,
			// "Star_appearing_1" to "Star_appearing_3".
			UI<ParticleSystem>("Star_appearing_" + i, UI<Image>("Estrella " + i, r.batery.transform).transform);
		}

		pantalla.roundResults = UI<Minigame_Round_Results>("Round Results", p);
		pantalla.roundResults.combo = UI<Simple_Fadeable_Text>("Combo", pantalla.roundResults.transform);
		pantalla.roundResults.combo_value = UI<Simple_Fadeable_Text>("Combo Value", pantalla.roundResults.transform);
		pantalla.roundResults.time_bonus = UI<Simple_Fadeable_Text>("Time Bonus", pantalla.roundResults.transform);

		pantalla.pause = UI<Minigame_Pause>("Pause", p);
		pantalla.pause.info_text = UI<Fadeable_Text>("Pause Info Text", pantalla.pause.transform);
		pantalla.pause.central_text = UI<Fadeable_Text>("Pause Central Text", pantalla.pause.transform);

		Add<Minigame_HUD>("Contenedor HUD");
		Add<PlaylistController>("PlaylistController");
	}

	// A UI object: a RectTransform holding the component.
	static T UI<T>(string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject(name);
		// The RectTransform is added before the component, so the object is a UI object before the
		// component is added.
		go.AddComponent<RectTransform>();
		// A null parent leaves the object at the root, as the prefab root in ContenedorBoton
		// needs; SetParent with false keeps the local position instead of the world one.
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		T component = go.AddComponent<T>();
		// A label's text is on its own object, so that `show` shows what it reads.
		if (component is Simple_Fadeable_Text)
		{
			(component as Simple_Fadeable_Text).text = go.AddComponent<Text>();
		}
		return component;
	}

	// The Facebook friends bar: a frame and three players, each with frame, photo and points.
	static FbBar FbBar(Transform parent)
	{
		FbBar bar = UI<FbBar>("FbBar", parent);
		bar.marco = UI<Simple_Fadeable_Icon>("Marco", bar.transform);
		// The array is sized before the loop, which fills slots 0 to 2 with players named "Player
		// 0" to "Player 2".
		bar.players = new FbBarPlayer[3];
		for (int i = 0; i < 3; i++)
		{
			FbBarPlayer player = UI<FbBarPlayer>("Player " + i, bar.transform);
			player.marco = UI<Simple_Fadeable_Icon>("Marco", player.transform);
			player.foto = UI<Simple_Fadeable_Icon>("Foto", player.transform);
			player.puntos = UI<Simple_Fadeable_Text>("Puntos", player.transform);
			bar.players[i] = player;
		}
		return bar;
	}

	static void RegisterMinigamePrefabs()
	{
		// Each load builds a new object with a Timer.
		Engine.PrefabBuilders["Prefabs/Timer"] = () => new GameObject("Timer").AddComponent<Timer>().gameObject;
		Engine.PrefabBuilders["Prefabs/Contenedor Boton"] = ContenedorBoton;
	}

	// An answer button: its glow, text and icon, each fading by its animators.
	static GameObject ContenedorBoton()
	{
		// No parent: this object is the prefab root that is returned.
		Minigame_Button button = UI<Minigame_Button>("Contenedor Boton", null);
		// Three blank sprites, "Glow 0" to "Glow 2".
		button.b_glow_sprites = Blanks("Glow ", 3);
		button.b_text = UI<Fadeable_Text>("Texto", button.transform);
		button.b_icon = UI<Fadeable_Icon>("Icono", button.transform);
		return button.gameObject;
	}
}
