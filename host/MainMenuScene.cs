// The "Main Menu" and "Intro" scenes.
using UnityEngine;

public static partial class Scenes
{
	static void MainMenu()
	{
		Persistent();
		Overlay();
	}

	static void Intro()
	{
	}

	static void Stats()
	{
	}
}
