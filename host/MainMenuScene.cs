// The "Main Menu" and "Intro" scenes.
using UnityEngine;

public static partial class Scenes
{
	static void MainMenu()
	{
		// Overlay must run before the Find below, because Overlay creates "Modal Dialog"; without
		// it Find returns null and GetComponent fails.
		Persistent();
		Overlay();
		Add<Main_Menu_Manager>("Main Menu Manager");
		Add<PerfilButton>("Perfil Button");
		ModalDialog modal = GameObject.Find("Modal Dialog").GetComponent<ModalDialog>();
		modal.fbButton = Add<fbButton>("Facebook Button").gameObject;
		modal.GPlayButton = Add<gplayButton>("GPlay Button").gameObject;
		modal.GCenterButton = Add<gcenterButton>("GCenter Button").gameObject;
		Add<noadsButton>("NoAds Button");
		Add<fullVersionButton>("Full Version Button");
		Add<ProfesorCerebelo>("Profesor Cerebelo");
		NaveAlien nave = Add<NaveAlien>("Nave Alien");
		nave.nenes_script = Add<ninos>("Ninos");
		// Two blank sprites, "Carga 0" and "Carga 1".
		nave.carga_sprites = Blanks("Carga ", 2);
		Add<MainMenuAnimationController>("Main Menu Animation").nave = nave;
	}

	/// <summary>
	/// Intro and Stats build no objects.
	/// </summary>
	static void Intro()
	{
	}

	static void Stats()
	{
	}
}
