// The "Level Selector" scene.
using UnityEngine;

public static partial class Scenes
{
	static void LevelSelector()
	{
		Persistent();
		Overlay();
	}
}
