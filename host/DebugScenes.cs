// The game's debug and test screens, one scene each, named after its component.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterDebugScenes()
	{
	}
}
