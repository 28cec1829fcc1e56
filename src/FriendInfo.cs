using System;

[Serializable]
public class FriendInfo
{
	public string id_friend;
	// [minijuego, columna]: the hits of the three difficulties, then the infinite-mode record.
	public int[,] minigame_puntos;

	public FriendInfo()
	{
		minigame_puntos = new int[12, 4];
	}
}
