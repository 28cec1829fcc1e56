/*
 * Builds a button test screen. Start initialises the central screen and HUD, creates max_botones
 * buttons under the canvas with this object as their target, gives each a label and icon, then
 * parses the CSV asset into array. UI handlers then change the layout count or apply glow, glow
 * colour and blink to the first num_botones buttons. On Android the back key loads the main menu.
 */
using System;

[Serializable]
public class Test_Minigames_Buttons : UnityEngine.MonoBehaviour {
	public UnityEngine.TextAsset csv;
	public string[,] array;
	public Minigame_Button buttonPrefab;
	public Minigame_Button[] buttons;
	public int num_botones = 8;
	public int max_botones = 8;
	public UnityEngine.Transform canvas;
	public Sprite_Array sprites;
	public Minigame_Pantalla_Central pantalla_minijuegos;
	public Minigame_HUD hud;
	public UnityEngine.GameObject panel_control_botones;
	public UnityEngine.GameObject panel_control_pantalla;
	public UnityEngine.GameObject panel_control_hud;
	public UnityEngine.UI.Toggle toggle_icono;
	public UnityEngine.UI.Toggle toggle_texto;
	public UnityEngine.UI.Toggle toggle_encendido;
	public UnityEngine.UI.Toggle toggle_blink;
	
	public virtual void Start() {
		pantalla_minijuegos.InitUI();
		hud.InitUI(99f, 60);
		// All max_botones buttons are made, as SetNumBotones lays out each of them; num_botones only
		// sets the layout.
		buttons = new Minigame_Button[max_botones];
		int i = 0;
		for (; (i < max_botones); i++) {
			buttons[i] = UnityEngine.Object.Instantiate(buttonPrefab, new UnityEngine.Vector3(0, 0, 0), UnityEngine.Quaternion.identity);
			buttons[i].transform.SetParent(canvas, false);
			buttons[i].name = ("Contenedor_Boton_" + i);
			buttons[i].SetTarget(this.transform.gameObject);
			buttons[i].Start();
			buttons[i].InitUI(i, num_botones);
		}
		i = 0;
		for (; (i < max_botones); i++) {
			// Labels are multiples of 50: for example, button 3 shows "150".
			buttons[i].SetText((((i * 50)) + string.Empty));
			// SpritesArray needs at least max_botones sprites.
			buttons[i].ShowIcon(sprites.SpritesArray[i]);
		}
		array = CSVReader.SplitCsvGrid(csv.text);
		CSVReader.DebugOutputGrid(array);
		// array must reach index 1 in its first dimension and index 30 in its second, or this line
		// throws.
		UnityEngine.Debug.Log(array[1, 30] + string.Empty);
	}
	
	public virtual void Update() {
		if ((((UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)) && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))) {
			UnityEngine.Application.LoadLevel("Main Menu");
		}
	}
	
	public virtual void ButtonPressed(int buttonID) {
		UnityEngine.Debug.Log("UI Button " + buttonID);
	}
	
	public virtual void SetNumBotones(int num_botones) {
		int i = 0;
		for (; (i < max_botones); i++) {
			// The layout of all max_botones buttons is redone before the stored count changes, so
			// later glow and blink loops use the new count.
			buttons[i].InitUI(i, num_botones);
		}
		this.num_botones = num_botones;
	}
	
	public virtual void ShowEncendido(bool show) {
		// The argument is replaced by the toggle's state, so the toggle alone decides.
		show = toggle_encendido.isOn;
		int i = 0;
		for (; (i < num_botones); i++) {
			buttons[i].ShowGlow(show);
		}
	}
	
	public virtual void SetGlowColor(int color) {
		int i = 0;
		for (; (i < num_botones); i++) {
			// The int is cast straight to the enum, so callers pass its underlying values.
			buttons[i].SetGlowColor(((Minigame_Button.GlowColor)(color)));
		}
	}
	
	public virtual void ShowBlink(bool show) {
		// As in ShowEncendido, the toggle's state takes the argument's place.
		show = toggle_blink.isOn;
		int i = 0;
		for (; (i < num_botones); i++) {
			buttons[i].Blink(show);
		}
	}
	
	public virtual void ShowTextoCentral() {
	}
	
	public virtual void ShowTextoInferior() {
	}
}
