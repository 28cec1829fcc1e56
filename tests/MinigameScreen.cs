// What the minigame tests read from the screen, and the level selector's launch of a minigame.
using UnityEngine;

static class MinigameScreen
{
	public static MGCP_BASE Mg
	{
		get { return GameObject.Find("Minigame Controller Plugin").GetComponent<MGCP_BASE>(); }
	}

	public static Minigame_Button Button(int i)
	{
		return GameObject.Find("Contenedor_Boton_" + i).GetComponent<Minigame_Button>();
	}

	public static Minigame_Pantalla_Central Centre
	{
		get { return GameObject.Find("Contenedor Pantalla Central").GetComponent<Control_Pantalla>().minigame; }
	}

	// The level selector's launch, then the tutorial pop-up closed as a player taps it.
	public static Play Launch(string info, string profile = "Kid")
	{
		Play play = new Play().Start();
		GameManager.SetProfile(profile);
		GameManager.gameManager.StartCoroutine(GameManager.LaunchMinigame(info));
		play.Do("wait 1.5", "send Camera Loading y PopUps Boton_Clicked", "wait 0.6", "send Camera Loading y PopUps Boton_Clicked");
		return play;
	}
}
