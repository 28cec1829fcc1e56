using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MinigameTests
{
	static MGCP_BASE Mg
	{
		get { return GameObject.Find("Minigame Controller Plugin").GetComponent<MGCP_BASE>(); }
	}

	static Minigame_Button Button(int i)
	{
		return GameObject.Find("Contenedor_Boton_" + i).GetComponent<Minigame_Button>();
	}

	static Control_Pantalla Pantalla
	{
		get { return GameObject.Find("Contenedor Pantalla Central").GetComponent<Control_Pantalla>(); }
	}

	// The level selector's launch, then the tutorial pop-up closed as a player taps it.
	static Play Launch(string info, string profile = "Kid")
	{
		Play play = new Play().Start();
		GameManager.SetProfile(profile);
		GameManager.gameManager.StartCoroutine(GameManager.LaunchMinigame(info));
		play.Do("wait 1.5", "send Camera Loading y PopUps Boton_Clicked", "wait 0.6", "send Camera Loading y PopUps Boton_Clicked");
		return play;
	}

	static void WaitFor(Play play, StateType state)
	{
		for (int i = 0; i < 600 && Mg.state != state; i++)
		{
			play.Do("wait 0.1");
		}
		Assert.Equal(state, Mg.state);
	}

	static void Tap(Play play, int i)
	{
		play.Do("send Contenedor_Boton_" + i + " ButtonPressed", "send Contenedor_Boton_" + i + " ButtonReleased", "wait 0.05");
	}

	static string Icon(int i)
	{
		return Button(i).b_icon.actual_icon.name;
	}

	// The buttons a player picks from the screen: Wanted's face shown in the centre, or the icons
	// that Memoriza showed before hiding them.
	static int[] RightButtons(string[] shown)
	{
		return Enumerable.Range(0, Mg.numButtons).Where(i => Button(i).is_active && shown.Contains(Icon(i))).ToArray();
	}

	static string[] Shown(Play play)
	{
		if (Mg is MGCP_Memoir)
		{
			WaitFor(play, StateType.SHOW_IMAGES);
			play.Do("wait 0.1");
			Minigame_Pantalla_Central c = Pantalla.minigame;
			string[] icons = new[] { c.image1, c.image2, c.image3, c.image4 }.Take(((MGCP_Memoir)Mg).numImages).Select(f => f.actual_icon.name).ToArray();
			WaitFor(play, StateType.PLAYING);
			return icons;
		}
		WaitFor(play, StateType.PLAYING);
		return new[] { Pantalla.minigame.image1.actual_icon.name };
	}

	// One round answered right after the given thinking time.
	static void Right(Play play, float think)
	{
		string[] shown = Shown(play);
		play.Do("wait " + think);
		foreach (int i in RightButtons(shown))
		{
			Tap(play, i);
		}
	}

	static void PlayToTheEnd(Play play)
	{
		for (int n = 0; n < 3; n++)
		{
			Right(play, 0.2f);
		}
		while (Mg.state != StateType.GAME_RESULT && Mg.state != StateType.END)
		{
			Right(play, 9f);
		}
	}

	[Theory]
	[InlineData("0-0", "Wanted", "Easy")]
	[InlineData("0-1", "Wanted", "Medium")]
	[InlineData("0-2", "Wanted", "Hard")]
	[InlineData("1-0", "Memorize", "Easy")]
	[InlineData("1-1", "Memorize", "Medium")]
	[InlineData("1-2", "Memorize", "Hard")]
	public void AGameOfEachMinigameAtEachDifficultyEndsWhenTheTimeRunsOut(string info, string name, string difficulty)
	{
		using (Play play = Launch(info))
		{
			Assert.StartsWith(name + ": " + difficulty + "\n\rEnergy: ", Pantalla.countdown.info_text.text.text);
			Right(play, 0.2f);
			Assert.Equal(1, Mg.score);
			Assert.Equal(TextManager.GetText("Time_bonus"), Pantalla.roundResults.combo.text.text);
			string[] shown = Shown(play);
			Assert.Equal(new[] { 4, 6, 8 }[info[2] - '0'], Mg.numButtons);
			int wrong = Enumerable.Range(0, Mg.numButtons).First(i => Button(i).is_active && !shown.Contains(Icon(i)));
			Tap(play, wrong);
			Assert.Equal(StateType.ROUND_RESULT, Mg.state);
			Assert.Equal(1, Mg.misses);
			Assert.Contains(Enumerable.Range(0, Mg.numButtons), i => Button(i).state == Minigame_Button.ButtonStates.incorrect_blink);
			PlayToTheEnd(play);
			Assert.Equal(0f, Mg.timer.GetTime());
		}
	}
}
