// The "Level Selector" scene.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void LevelSelector()
	{
		Persistent();
		Overlay();
		Add<Camera>("Main Camera").gameObject.AddComponent<MovingCamera>();
		Transform canvas = Add<Canvas>("Canvas").transform;
		Ui<Image>("Cielo", canvas).gameObject.AddComponent<CieloSinus>();
		Ui<Image>("Filtro Envejecer", canvas);
		Add<Text>("Debug Text", canvas);
		Ui<Image>("Boton Exit", canvas);
		Add<RectTransform>("Menu", canvas);
		Minijuego_Contenedor slot = Slot(canvas);
		MegaBrain_Nave megabrain = Ui<MegaBrain_Nave>("Nave MegaBrain", canvas);

		LevelSelectorController controller = Add<LevelSelectorController>("LevelSelectorController");
		controller.minijuegoBase = slot;
		controller.nave_megabrain = megabrain;
		controller.swipe_controller = Add<Swipe_Controller>("Swipe Controller");
		controller.foco1 = Add<Animator>("Foco1", canvas);
		controller.foco2 = Add<Animator>("Foco2", canvas);
		controller.foco3 = Add<Animator>("Foco3", canvas);
		for (int i = 0; i < controller.destruccion_naves_particulas.Length; i++)
		{
			controller.destruccion_naves_particulas[i] = Add<ParticleSystem>("Destruccion Nave " + i, controller.transform);
		}
		// The cannon that fires the stars won in the last game.
		controller.boton_disparo = Add<Boton_Arcade>("Boton Disparo", canvas);
		controller.boton_disparo.ls = controller;
		Pila_Recargable pila = Add<Pila_Recargable>("Pila Recargable", canvas);
		pila.contorno_pila = Add<Simple_Fadeable_Icon>("Contorno Pila", pila.transform);
		pila.carga_pila_fade = Add<Simple_Fadeable_Icon>("Carga Pila", pila.transform);

		// The scenery: the alien ship over the children, the neon signs, a parallax layer.
		NaveAlien nave = Add<NaveAlien>("Nave Alien", canvas);
		nave.carga_sprites = Blanks("Carga Rayo ", 2);
		nave.nenes_script = Add<ninos>("Ninos", canvas);
		Add<NeonFallo>("Neon", canvas);
		Add<NeonFalloImage>("Neon Imagen", canvas);
		Ui<ParallaxObject>("Nubes", canvas).distance = 1000f;
	}

	// A UI object: its RectTransform, then the component.
	static T Ui<T>(string name, Transform parent) where T : Component
	{
		return Add<RectTransform>(name, parent).gameObject.AddComponent<T>();
	}

	// "Contenedor Minijuego", the slot that LevelSelectorController.Awake clones into the menu
	// twelve times: the title, the alien, three batteries and the infinite-mode button.
	static Minijuego_Contenedor Slot(Transform parent)
	{
		Minijuego_Contenedor slot = Ui<Minijuego_Contenedor>("Contenedor Minijuego", parent);
		Transform titulo = Add<RectTransform>("Titulo Minijuego", slot.transform);
		Add<Text>("Text", titulo);
		Add<Text>("Shadow", titulo);
		Transform alien = Add<Animation>("Contenedor Alien", slot.transform).transform;
		Ui<Image>("Nave", alien);
		Add<Image>("Nave_Visible", alien);
		Transform pilas = Add<RectTransform>("Pilas", slot.transform);
		for (int i = 0; i < 3; i++)
		{
			Transform pila = Add<PilaLevelSelector>("Pila " + i, pilas).transform;
			foreach (string image in new[] { "Pila On Glow", "Pila On", "Pila Off", "Candado", "Carga", "Estrella 1", "Estrella 2", "Estrella 3" })
			{
				Add<Image>(image, pila);
			}
			Add<Image>("Candado Abierto", pila).gameObject.AddComponent<Animator>();
			Add<Text>("Texto", pila);
		}
		// Shown by SetNave once the alien is destroyed.
		Add<Vortex>("Infinite Mode Button", slot.transform).gameObject.SetActive(false);
		return slot;
	}
}
