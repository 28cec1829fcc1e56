// The library's demo screen, "UIDemo".
using UnityEngine;

public static partial class Scenes
{
	static void UIDemoScene()
	{
		Persistent();
	}
}
