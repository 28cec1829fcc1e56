// The "Minigame Base" scene and the prefabs that it loads.
using UnityEngine;

public static partial class Scenes
{
	static void MinigameBase()
	{
		Persistent();
		Overlay();
	}

	static void RegisterMinigamePrefabs()
	{
	}
}
