// The scenes and prefabs that the game loads, built as Unity's scene files would hold them:
// the objects that the code finds by name, with their components and the references between them.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.SceneBuilders["Main Menu"] = MainMenu;
	}

	// The objects that live across scenes come with the first scene, as in Unity.
	static void Persistent()
	{
		if (GameObject.Find("GameManager") == null)
		{
			new GameObject("GameManager").AddComponent<GameManager>();
		}
	}

	static void MainMenu()
	{
		Persistent();
	}
}
