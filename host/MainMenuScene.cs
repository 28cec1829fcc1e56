// The "Main Menu" and "Intro" scenes.
using UnityEngine;

public static partial class Scenes
{
	static void MainMenu()
	{
		Persistent();
		Overlay();
		Add<Main_Menu_Manager>("Main Menu Manager");
		Add<PerfilButton>("Perfil Button");
	}

	static void Intro()
	{
	}

	static void Stats()
	{
	}
}
