// The game's debug and test screens, one scene each, named after its component.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Each scene name maps to the builder that the engine runs when that scene loads; the last two
	/// build only the named component on its own object, with no GameManager.
	/// </summary>
	static void RegisterDebugScenes()
	{
		Engine.SceneBuilders["testCSV"] = TestCSVScene;
		Engine.SceneBuilders["Test_Minigames_Buttons"] = TestMinigamesButtonsScene;
		Engine.SceneBuilders["ButtonMenuController"] = ButtonMenuControllerScene;
		Engine.SceneBuilders["Minigame_GUI_Test"] = () => Add<Minigame_GUI_Test>("Minigame_GUI_Test");
		Engine.SceneBuilders["Interficie_Minijuegos"] = () => Add<Interficie_Minijuegos>("Interficie_Minijuegos");
	}

	// Reads the profile's CSV files, so GameManager comes with it.
	static void TestCSVScene()
	{
		Persistent();
		Add<testCSV>("testCSV");
	}

	static void TestMinigamesButtonsScene()
	{
		Add<Camera>("Main Camera");
		// The canvas is a RectTransform object that gets a Canvas added, and it parents the
		// central screen, the HUD and both toggles.
		Transform canvas = Add<RectTransform>("Canvas");
		canvas.gameObject.AddComponent<Canvas>();
		Test_Minigames_Buttons test = Add<Test_Minigames_Buttons>("Test_Minigames_Buttons");
		test.csv = (TextAsset)Resources.Load("Csv/Kid/minigames_rules", typeof(TextAsset));
		// "Prefabs/Contenedor Boton" is the prefab that RegisterMinigamePrefabs registers, so it
		// is built by ContenedorBoton.
		test.buttonPrefab = (Minigame_Button)Resources.Load("Prefabs/Contenedor Boton", typeof(Minigame_Button));
		test.canvas = canvas;
		test.sprites = test.gameObject.AddComponent<Sprite_Array>();
		// Eight blank sprites, named "Icono 0" to "Icono 7".
		test.sprites.SpritesArray = Blanks("Icono ", 8);
		test.pantalla_minijuegos = Add<Minigame_Pantalla_Central>("Pantalla Minijuegos", canvas);
		Fadeable_Icon[] images = new Fadeable_Icon[8];
		// The icons are named "Image 1" to "Image 8" (i + 1), children of the central screen, and
		// are then assigned in the same order to image1 to image8.
		for (int i = 0; i < 8; i++)
		{
			images[i] = Add<Fadeable_Icon>("Image " + (i + 1), test.pantalla_minijuegos.transform);
		}
		test.pantalla_minijuegos.image1 = images[0];
		test.pantalla_minijuegos.image2 = images[1];
		test.pantalla_minijuegos.image3 = images[2];
		test.pantalla_minijuegos.image4 = images[3];
		test.pantalla_minijuegos.image5 = images[4];
		test.pantalla_minijuegos.image6 = images[5];
		test.pantalla_minijuegos.image7 = images[6];
		test.pantalla_minijuegos.image8 = images[7];
		test.pantalla_minijuegos.text_central = Add<Fadeable_Text>("Texto Central", test.pantalla_minijuegos.transform);
		test.pantalla_minijuegos.text_abajo = Add<Fadeable_Text>("Texto Abajo", test.pantalla_minijuegos.transform);
		test.hud = Add<Minigame_HUD>("HUD", canvas);
		test.toggle_encendido = Add<Toggle>("Toggle Encendido", canvas);
		// The toggles call the test component's own methods when their value changes.
		test.toggle_encendido.onValueChanged = test.ShowEncendido;
		test.toggle_blink = Add<Toggle>("Toggle Blink", canvas);
		test.toggle_blink.onValueChanged = test.ShowBlink;
	}

	// A tk2d button for the minigame that GameManager selects first, at the hardest difficulty.
	static void ButtonMenuControllerScene()
	{
		Persistent();
		// The ButtonMenuController is added to the tk2dButton's own object, not to one of its own.
		ButtonMenuController controller = Add<tk2dButton>("ButtonMenuController").gameObject.AddComponent<ButtonMenuController>();
		controller.miniGameId = 9;
		controller.difficulty = 2;
	}
}
