using System;

[Serializable]
public class SaveGame
{
	// Current save version. SaveGame_Manager.Retrieve resets a stored save whose version is lower
	// than this one; Store writes it back, so a fresh save reads back unchanged.
	public int version = 1;
	public int user_id;
	public int payed_version;
	public float extra_time;
	public int num_logins;
	public int game_profile;
	public int ultimo_minijuego;
	public int ultimo_dificultad;
	public float ultimo_energia;

	// [minijuego, dificultad]: 12 minigames, 3 difficulties.
	public float[,] minigame_energia = new float[12, 3];
	public int[,] minigame_aciertos = new int[12, 3];
	public int[,] minigame_fallos = new int[12, 3];
	public int[,] minigame_max_combo = new int[12, 3];
	public int[,] minigame_infinite_record = new int[12, 3];
	public int[,] minigame_played_times = new int[12, 3];
	public int[,] minigame_ayudas = new int[12, 3];

	// [stat, columna]: memory, agility, perception, logic, mean; column 0 global, 1 friends.
	public float[,] stats = new float[5, 2];
}
