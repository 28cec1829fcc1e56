// The scenes and prefabs that the game loads, built as Unity's scene files would hold them:
// the objects that the code finds by name, with their components and the references between them.
// Each scene has its own file (partial class); this one holds what several scenes share.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Register()
	{
		Engine.SceneBuilders["Main Menu"] = MainMenu;
		Engine.SceneBuilders["Intro"] = Intro;
		Engine.SceneBuilders["Level Selector"] = LevelSelector;
		Engine.SceneBuilders["Minigame Base"] = MinigameBase;
		Engine.SceneBuilders["Stats"] = Stats;
		Engine.SceneBuilders["UIDemo"] = UIDemoScene;
		RegisterMinigamePrefabs();
		RegisterDebugScenes();
	}

	// A new object holding a component, under a parent if one is given.
	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		return go.AddComponent<T>();
	}

	// The objects that live across scenes come with the first scene, as in Unity: each keeps
	// itself with DontDestroyOnLoad, so a later scene finds them already there. Every scene holds
	// a GameManager (a duplicate destroys itself, after giving the scene its Server_Communication
	// and Gestion_Eventos_y_Logros) and a Social Media Controller (FacebookController does not
	// keep itself; Facebook starts once, a later Awake only logs an app activation). Every scene holds a Social Media Controller too (it does not keep itself).
	static void Persistent()
	{
		bool first = GameObject.Find("GameManager") == null;
		Add<GameManager>("GameManager");
		Add<Facebook.Unity.FacebookController>("Social Media Controller");
		if (!first)
		{
			return;
		}
		Add<mobileIntegration>("mobileIntegration");
		RenmetraConfiguration config = Add<RenmetraConfiguration>("RenmetraConfiguration");
		config.inappsRenmetra = config.gameObject.AddComponent<InAppsRenmetra>();
		config.interstitials = config.gameObject.AddComponent<InterstitialManager>();
		Add<AdVideoManager>("AdVideoManager");
		Add<JSVideos>("JSVideos");
	}

	// The loading screen and pop-ups overlay that the menus and the minigames share.
	static void Overlay()
	{
		Camera camera = Add<Camera>("Camera Loading y PopUps");
		Loading_Screen ls = camera.gameObject.AddComponent<Loading_Screen>();
		Transform canvas = Add<Canvas>("Canvas Loading y PopUps", camera.transform).transform;
		Add<Image>("Fondo", canvas);
		Add<Text>("Text Back", canvas);
		Add<Text>("Text Front", canvas);
		Add<Image>("Alien", canvas);
		Transform popup = Add<Image>("Contenedor PopUp", canvas).gameObject.AddComponent<RectTransform>();
		Add<Text>("Text PopUp", popup).gameObject.AddComponent<RectTransform>();
		Add<Image>("Profesor Popup", popup);
		Add<Image>("Rabo Globo", popup);
		new GameObject("Boton Popup").transform.SetParent(popup, false);
		Add<Puntero_Mano>("Puntero Mano", canvas).gameObject.AddComponent<RectTransform>();
		ModalDialog modal = Add<ModalDialog>("Modal Dialog", canvas);
		modal.ls = ls;
		modal.buttons = new GenericButton[3];
		for (int i = 0; i < 3; i++)
		{
			modal.buttons[i] = Add<GenericButton>("Modal Button " + i, modal.transform);
			modal.buttons[i].frame = modal.buttons[i].gameObject;
		}
		modal.buttonFondos = Blanks("Modal Fondo ", 4);
		modal.buttonSprites = Blanks("Modal Sprite ", 4);
	}

	// Blank placeholder sprites, as the scene's art would be.
	public static Sprite[] Blanks(string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
		{
			sprites[i] = Sprite.Create(null, new Rect(0, 0, 1, 1), new Vector2(0, 0), 1);
			sprites[i].name = name + i;
		}
		return sprites;
	}
}
