/*
 * Scrolls a vertical level-select menu with a mouse or touch drag, keeps it coasting after
 * release, snaps it to the nearest slot, and moves a sky image, a ship, the camera, a filter and a
 * back button to match. Start looks up the scene objects by name and derives the scroll bounds
 * from LevelSelectorController, so it must run before Update. Each frame, Update runs these steps
 * in order: a scripted move, drag tracking, release, coasting, snapping, clamping to the bounds,
 * and finally placing the dependent objects. SetMinijuegoDestino starts a scripted move and turns
 * swiping off until that move arrives. GetMinijuegoDestino writes the chosen slot back to the
 * controller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Swipe_Controller : MonoBehaviour
{
	private Camera myCamera;
	private RectTransform filtro_envejecer;
	private Image cielo;
	private GameObject foco_2;
	private GameObject foco_3;
	
	private RectTransform menu;
	private Vector3 pointer;
	private Vector2 actual_p;
	private Vector2 old_p;
	private Touch touch;
	
	private Text debug;
	
	public LevelSelectorController levelSelectorController;
	/// <summary>
	/// Index into contenedoresMinigame, mirrored into levelSelectorController.minijuego_actual
	/// whenever it is set.
	/// </summary>
	public int minijuego_actual;
	
	public bool atraccion_magnetica = false;
	/// <summary>
	/// Menu y that snapping eases toward; set to -1 while dragging.
	/// </summary>
	public float minijuego_destino = 0;
	public float margen_exterior = 0.75f;
	/// <summary>
	/// A nonzero value means a scripted move toward this y is under way, so a target of exactly 0
	/// cannot be requested.
	/// </summary>
	public float mover_menu_hasta = 0;
	
	
	public bool arrastrando = false;
	
	/// <summary>
	/// Running average of the per-frame drag speed, in world units per second.
	/// </summary>
	public float velocidad_media = 0;
	public float velocidad_actual = 0;
	
	public float distancia_arrastre = 0;
	public float tiempo_anterior = 0;
	
	/// <summary>
	/// Deceleration applied during coasting; release sets its sign opposite to the velocity.
	/// </summary>
	public float aceleracion = 5f;
	
	public bool swipe_activo = true;
	
	
	public float cielo_max_scroll = 1410;
	public float cielo_top = 0;
	public float cielo_bottom = 1000f;
	
	public float cielo_bottom_real;
	
	public float cielo_size = 2130f;
	
	
	public float menu_items_gap;
	
	public float menu_top = 0;
	public float menu_bottom = 360;
	
	public float menu_bottom_real = 360;
	
	public float menu_size;
	
	
	public float escala_cielo_menu = 5f;
	
	public float cam_pos_normal = 360;
	public float cam_pos_megabrain = 515;
	public float back_but_pos = 0;
	
	/// <summary>
	/// Slots beyond the fourth, counted from menu y 2550; a positive value raises the camera,
	/// filter and back button by 155 per slot.
	/// </summary>
	public float cam_down_ratio = 0;
	
	public RectTransform nave_megabrain;
	public RectTransform back_button;

	// Use this for initialization
	public void Start () 
	{		
		// Each Find below needs an object with exactly that name in the scene; otherwise later
		// member access throws.
		levelSelectorController =  GameObject.Find("LevelSelectorController").GetComponent(typeof(LevelSelectorController)) as LevelSelectorController;
		
		menu_items_gap = levelSelectorController.espacio_entre_slots;
			
		cielo_top = 2450f;
		cielo_bottom = 930f;
		
		// With 10 minigames and a gap of 95, menu_size is 950, so menu_top is 950 + 480 = 1430.
		menu_size = levelSelectorController.num_minijuegos * menu_items_gap;
		
		
		menu_top = menu_size + 360 + 120;
		menu_bottom = 595;
		
		
		myCamera = GameObject.Find("Main Camera").GetComponent(typeof(Camera)) as Camera;
		filtro_envejecer = GameObject.Find("Filtro Envejecer").GetComponent(typeof(RectTransform)) as RectTransform;

		menu = GameObject.Find("Menu").GetComponent(typeof(RectTransform)) as RectTransform;
		cielo = GameObject.Find("Cielo").GetComponent(typeof(Image)) as Image;
		
		foco_2 = GameObject.Find("Foco2");
		foco_3 = GameObject.Find("Foco3");
		
		debug = GameObject.Find("Debug Text").GetComponent(typeof(Text)) as Text;
		
		
		nave_megabrain = GameObject.Find("Nave MegaBrain").GetComponent(typeof(RectTransform)) as RectTransform;
		back_button = GameObject.Find("Boton Exit").GetComponent(typeof(RectTransform)) as RectTransform;
		
		// Initial button height, kept so Update can offset from it rather than accumulate.
		back_but_pos = back_button.anchoredPosition.y;
	}
	
	// Update is called once per frame
	public void Update () 
	{
		
		if(mover_menu_hasta != 0)
		{
			// Steps 5 units per frame toward the target and stops within 15 units, so it cannot
			// step past and oscillate.
			float pos_y = (mover_menu_hasta <= menu.anchoredPosition.y) ? menu.anchoredPosition.y - 5 : menu.anchoredPosition.y + 5;
			
			Vector2 pos = menu.anchoredPosition;
			
			pos.y = pos_y;
			
			menu.anchoredPosition = pos;
			
			SetCielo();
			
			
			if( Mathf.Abs(menu.anchoredPosition.y - mover_menu_hasta)<15)
			{
				// On arrival, picks the slot nearest the current position, hands it to the snap
				// step and re-enables swiping.
				GetMinijuegoDestino();
				
				atraccion_magnetica = true;
				
				swipe_activo = true;
				
				mover_menu_hasta = 0;
				
				levelSelectorController.ls.puntero_mano.Show(false);
			}
		}
		
		
		if (Input.touchCount == 1 && swipe_activo == true) 
		{
			touch = Input.GetTouch(0);
			pointer = myCamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y,-2));
			
			
		}
		
		
		
		
		DebugText("x: "+touch.position.x+"\n\ry:"+touch.position.y+"\n\rfase:"+touch.phase+"\n\rt Count"+Input.touchCount);
		
		if (Input.touchCount == 1 && swipe_activo == true) 
		{
			
			touch = Input.GetTouch(0);
			
			if(touch.phase == TouchPhase.Began)
			{				
				actual_p = touch.position;
				
				old_p = touch.position;
			}
			
			if(touch.phase == TouchPhase.Moved)
			{	
				old_p = touch.position;
				
				
				pointer = myCamera.ScreenToWorldPoint(new Vector3(old_p.x, old_p.y, -2));
			}
		}
		
		
		// The drag math below uses this world-space position of the mouse.
		pointer = myCamera.ScreenToWorldPoint(Input.mousePosition);
		
		
		// A drag starts on mouse down or any touch. Setting old and current points to the same
		// position makes the first frame's delta zero.
		if (Input.GetMouseButtonDown(0)  || Input.touchCount>0)
		if(swipe_activo == true && !arrastrando)
		{
			 velocidad_actual = 0;
			 velocidad_media = 0;
			
			arrastrando = true;
			
			
			
			old_p.x = pointer.x;
			old_p.y = pointer.y;
			
			actual_p.x = pointer.x;
			actual_p.y = pointer.y;
			
			
			
			levelSelectorController.contenedoresMinigame[minijuego_actual].SetPilasGlow(false);
			
		}
		
		
		if (arrastrando == true)
		{
			atraccion_magnetica= false;
			minijuego_destino = -1;
			
			old_p.x = actual_p.x;
			old_p.y = actual_p.y;
			
			actual_p.x = pointer.x;
			actual_p.y = pointer.y;
			
			
			// Each new speed sample is averaged with the previous average, so older frames lose
			// half their weight every frame.
			distancia_arrastre = actual_p.y - old_p.y;
			
			velocidad_media = (velocidad_media + distancia_arrastre/Time.deltaTime)/2;
			
			velocidad_actual = velocidad_media;
			
			// 235/2 is integer division and gives 117, so the menu moves menu_items_gap/117 units
			// per world unit dragged.
			float pos_y = menu.anchoredPosition.y + (distancia_arrastre*menu_items_gap/(235/2) );
			
			Vector2 pos = menu.anchoredPosition;
			
			pos.y = pos_y;
			
			menu.anchoredPosition = pos;
			
			SetCielo();
			
		}
		
		
		// On release, the speed is capped to ±12. Mathf.Sign(0) is 1, so a zero speed gets -8.
		if(Input.GetMouseButtonUp(0) || touch.phase == TouchPhase.Canceled)
		if(swipe_activo == true && arrastrando == true)
		{
			
			arrastrando = false;
			velocidad_actual = velocidad_media;
			
			if(velocidad_actual > 12)
				velocidad_actual = 12;
			
			
			if(velocidad_actual < -12)
				velocidad_actual = -12;
			
			
			
			aceleracion = (Mathf.Sign(velocidad_actual) == 1) ? -8 : 8;
			
		}
			
			
		
		if (arrastrando == false && velocidad_actual != 0)
		{
			// At 60 fps, a speed of 12 moves the menu 36 units per frame, and a deceleration of 8
			// per second stops it in 1.5 s.
			float pos_y = menu.anchoredPosition.y + velocidad_actual*Time.deltaTime*60*3;
			
			Vector2 pos = menu.anchoredPosition;
			
			pos.y = pos_y;
			
			menu.anchoredPosition = pos;
			
			velocidad_actual = velocidad_actual + aceleracion*Time.deltaTime;
			
			SetCielo();
		}
		
		
		// INVIERTE EL SENTIDO DE LOS CAMBIOS
		if( Mathf.Sign(velocidad_actual) != Mathf.Sign(velocidad_media) ) 
		{
			velocidad_actual = 0;
			velocidad_media = 0;
		}
		
		// SI LA VELOCIDAD ES MUY BAJA SE ACTIVA EL SNAP
		if ( Mathf.Abs(velocidad_media) - (velocidad_media - velocidad_actual) < 0.04f && !arrastrando)
		{
			// Does not restart a snap that is already running or interrupt a scripted move.
			if(menu.anchoredPosition.y != minijuego_destino && !atraccion_magnetica && mover_menu_hasta == 0)
			{
				GetMinijuegoDestino();
				atraccion_magnetica = true;
			}
		}
		
		
		if(atraccion_magnetica == true)
		{
			// Closes 1/12 of the remaining gap each frame; for example, 120 away becomes 110 away.
			float pos_y = ((minijuego_destino-menu.anchoredPosition.y)/12)+menu.anchoredPosition.y;
			
			Vector2 pos = menu.anchoredPosition;
			
			pos.y = pos_y;
			
			menu.anchoredPosition = pos;
			
			// Within 30 units, the menu jumps exactly onto the target. Only the current slot glows
			// and plays its sound, with its star count; all the other slots are silenced.
			if(Mathf.Abs(minijuego_destino - menu.anchoredPosition.y) < 30)
			if(menu.anchoredPosition.y != minijuego_destino)
			{
				
				
				
				levelSelectorController.contenedoresMinigame[minijuego_actual].SetPilasGlow();
				
				for (int i = 0; i < levelSelectorController.num_minijuegos; i++) 
				{					
					if(i!=minijuego_actual)
						levelSelectorController.contenedoresMinigame[i].SetSound(false, 0);
				}
				
				levelSelectorController.contenedoresMinigame[minijuego_actual].SetSound(true, levelSelectorController.CalcularEstrellas(minijuego_actual));
				
				if(menu.anchoredPosition.y != minijuego_destino)
				{
					pos_y = minijuego_destino;			
					pos = menu.anchoredPosition;			
					pos.y = pos_y;				
					menu.anchoredPosition = pos;
					
					MasterAudio.PlaySound("SFX_SPACEGUN_STOP");
				
				}
				
				atraccion_magnetica = false;
				
				
			}
		
			SetCielo();
		
		}
		
		
		// Clamps to [menu_bottom, menu_top] and kills any momentum so coasting stops at the edge.
		if(menu.anchoredPosition.y < menu_bottom)
		{
			velocidad_actual = 0;
			velocidad_media = 0;
			
			float pos_y = menu_bottom;			
			Vector2 pos = menu.anchoredPosition;			
			pos.y = pos_y;			
			menu.anchoredPosition = pos;
			
			SetCielo();
		}
		
		if(menu.anchoredPosition.y > menu_top)
		{
			velocidad_actual = 0;
			velocidad_media = 0;
			
			float pos_y = menu_top;			
			Vector2 pos = menu.anchoredPosition;			
			pos.y = pos_y;			
			menu.anchoredPosition = pos;
			
			SetCielo();
		}
		
		
		//posicion de la nave y altura de la camara, depende del valor de cam_down_ratio
		
		float pos_y2 = menu.anchoredPosition.y + 100;			
		// The ship tracks the menu 100 units above its y.
		Vector2 pos2 = nave_megabrain.anchoredPosition;			
		pos2.y = pos_y2;			
		nave_megabrain.anchoredPosition = pos2;
		
		// With a gap of 95 and menu y 1980: (570/95) - 4 = 2, so the camera goes to 360 + 310 =
		// 670. At y 2170 or more with that gap, everything resets to base.
		cam_down_ratio = ((2550 - menu.anchoredPosition.y)/levelSelectorController.espacio_entre_slots)-4;
		
		if(cam_down_ratio >  0)
		{
			
			float ct = 360+155*cam_down_ratio;
			
			Vector3 ctl = myCamera.transform.localPosition;
			
			ctl.y = ct;
			
			myCamera.transform.localPosition = ctl;
			
			
			
			
			
			float artl = 360+155*cam_down_ratio;
			
			Vector3 artlp = filtro_envejecer.localPosition;
			
			artlp.y = artl;
			
			filtro_envejecer.localPosition = artlp;
			
			
			float bbson = back_but_pos+155*cam_down_ratio;
			Vector2 bbp = back_button.anchoredPosition;
			
			bbp.y = bbson;
			
			back_button.anchoredPosition = bbp;
		}
		else
		{
			float bbson = back_but_pos;
			Vector2 bbp = back_button.anchoredPosition;
			
			bbp.y = bbson;
			
			back_button.anchoredPosition = bbp;
			
			
			
			int ct = 360;
			
			Vector3 ctl = myCamera.transform.localPosition;
			
			ctl.y = ct;
			
			myCamera.transform.localPosition = ctl;
			
			
			
		
			
			int artl = 360;
			
			Vector3 artlp = filtro_envejecer.localPosition;
			
			artlp.y = artl;
			
			filtro_envejecer.localPosition = artlp;
		}
		
		
		
		
		
		// DebugText overwrites rather than appends, so only the last call each frame stays
		// visible.
		DebugText("cielo "+cielo.rectTransform.anchoredPosition.y+" pos "+menu.anchoredPosition.y);
		
		DebugText(nave_megabrain.anchoredPosition.y.ToString());
		
	}
	
	
	public void GetMinijuegoDestino () 
	{
		// With a gap of 95 and menu y 2000: 550/95 ≈ 5.79 rounds to 6, so the target is 2550 - 570
		// = 1980. With 25 minigames, the index is (int)(25 - 20.84 + 1) = 5.
		minijuego_destino = ((2550 - menu.anchoredPosition.y)/levelSelectorController.espacio_entre_slots);
		minijuego_destino = 2550 - Mathf.RoundToInt(minijuego_destino)*levelSelectorController.espacio_entre_slots;
		minijuego_actual = (int) (levelSelectorController.num_minijuegos-minijuego_destino/levelSelectorController.espacio_entre_slots+1);
		
		levelSelectorController.minijuego_actual = minijuego_actual;
	}
	
	
	public void SetMinijuegoDestino(int mgid) 
	{
		
		swipe_activo= false;
		
		// For mgid 20, the target is 4470 - 1900 = 2570. Swiping stays off until Update arrives
		// within 15 units.
		mover_menu_hasta = 4470-95*mgid;
		
		minijuego_actual = mgid;
		
		levelSelectorController.minijuego_actual = minijuego_actual;
	}
	
	
	
	public void DebugText(string text) 
	{
		debug.text = text;
		
	}
	
	
	public void SetCielo()
	{
		
		// em is 0 when menu y equals menu_size, giving cielo_size, and 1 at y 0, giving the slot
		// gap. For example, with size 950, gap 95 and y 595, the sky sits near 1370.
		float em = (menu_size - menu.anchoredPosition.y)/menu_size;
		
		float ech = cielo_size - ( cielo_size - (levelSelectorController.espacio_entre_slots)/1f )*em;
		
		
		
		var pos = cielo.rectTransform.anchoredPosition;		
			pos.y = ech;			
		cielo.rectTransform.anchoredPosition = pos;
		
		
		// Keeps the sky within [cielo_bottom, cielo_size]; Start sets the bottom to 930.
		if(cielo.rectTransform.anchoredPosition.y > cielo_size)
		{
			var amy = cielo_size;
			var ampos = cielo.rectTransform.anchoredPosition;			
				ampos.y = amy;			
			cielo.rectTransform.anchoredPosition = ampos;
		}
		
		
		
		
		if(cielo.rectTransform.anchoredPosition.y < cielo_bottom)
		{
			var amy = cielo_bottom;
			var ampos = cielo.rectTransform.anchoredPosition;			
				ampos.y = amy;			
			cielo.rectTransform.anchoredPosition = ampos;
		}
	}
}
