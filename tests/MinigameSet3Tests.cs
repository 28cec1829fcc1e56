/*
 * Drives minigames 7 to 11 through the Play harness by sending button press and release messages
 * and reading each round's right answer off the live screen. It then checks scores and saves, the
 * boss's rotation of minigames, Simon's growing sequence and the Suma solver. RightButtons is the
 * shared oracle: a round loop waits for PLAYING with WaitFor, takes the right button indices from
 * RightButtons, taps them with Tap and waits for the next round. Mg, Button, Centre and Launch
 * come from MinigameScreen through the static using, and the boss test reads Mg again after each
 * switch. The Suma unit tests build a bare component instead of launching a scene, but still start
 * a Play first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static MinigameScreen;

public class MinigameSet3Tests
{
	static void Tap(Play play, int i)
	{
		// Press and release go back to back, so one call is one whole click; no wait follows, so
		// callers wait themselves.
		play.Do("send Contenedor_Boton_" + i + " ButtonPressed", "send Contenedor_Boton_" + i + " ButtonReleased");
	}

	// The buttons showing what the round asks for, in the order to tap them, read from the screen.
	static IEnumerable<int> RightButtons()
	{
		// Candidate indices 0 to numButtons-1; each branch below filters or maps them according to
		// the running minigame's type.
		IEnumerable<int> shown = Enumerable.Range(0, Mg.numButtons);
		if (Mg is MGCP_Suma suma)
		{
			// Parsed in button order, so a position in numbers is also a button index.
			int[] numbers = shown.Select(i => int.Parse(Button(i).b_text.actual_text)).ToArray();
			// The solver returns the values of the fewest buttons summing to the central target,
			// and Array.IndexOf maps each value back to a button: with buttons 4,5,2,8 and target
			// 7 the values 5,2 become buttons 1 and 2.
			return suma.GetMinSumSet(numbers, int.Parse(Centre.text_central.actual_text)).Select(n => Array.IndexOf(numbers, n));
		}
		if (Mg is MGCP_Simon simon)
		{
			// Each colour number in the sequence, in order, becomes the button whose icon is named
			// "Color Icons/Color" plus that number, so a repeated colour taps the same button
			// again; First throws if no button shows it.
			return simon.secuenciaColores.Cast<int>().Select(c => shown.First(i => Icon(i) == "Color Icons/Color" + c));
		}
		if (Mg is MGCP_Logica logica)
		{
			// Substring(6) drops the first six characters of the central icon's name, and the rest
			// is parsed as the index into relaciones that picks the list of related icon indices.
			List<int> related = logica.relaciones[int.Parse(Centre.image1.actual_icon.name.Substring(6))];
			// Buttons come back in button order, not in the order of the related list.
			return shown.Where(i => related.Contains(int.Parse(Icon(i).Substring(6))));
		}
		// Any other minigame type yields no right buttons, so callers tap nothing.
		if (!(Mg is MGCP_Fotografia))
		{
			return new int[0];
		}
		// The central text holds one word per line; a button is right when the localized text for
		// "i_" plus its icon's index is one of them.
		string[] words = Centre.text_central.actual_text.Split('\n');
		return shown.Where(i => words.Contains(TextManager.GetText("i_" + Icon(i).Substring(6))));
	}

	static string Icon(int i)
	{
		return Button(i).b_icon.actual_icon.name;
	}

	static void WaitFor(Play play, StateType state)
	{
		// Polls every 0.1 s for at most 600 polls, about 60 s of game time; the assert fails the
		// test if the state never came.
		for (int i = 0; i < 600 && Mg.state != state; i++)
		{
			play.Do("wait 0.1");
		}
		Assert.Equal(state, Mg.state);
	}

	// Three quick right rounds, then right ones after a long thought, until the time runs out.
	static void PlayToTheEnd(Play play)
	{
		while (Mg.state != StateType.GAME_RESULT)
		{
			WaitFor(play, StateType.PLAYING);
			// Two hits give 0.2 s of thought, three or more give 9 s; the long pause can let the
			// time run out, so the state is checked again before tapping.
			play.Do("wait " + (Mg.hits < 3 ? 0.2f : 9f));
			if (Mg.state == StateType.PLAYING)
			{
				// ToArray reads every right button before the first tap changes the screen.
				foreach (int i in RightButtons().ToArray())
				{
					Tap(play, i);
				}
				// 0.8 s lets the round result pass before the next WaitFor.
				play.Do("wait 0.8");
			}
		}
	}

	// One game of each minigame, the difficulties spread among them, and Simon's infinite mode, whose own
	// rounds stop the timer.
	[Theory]
	[InlineData("7-1")]
	[InlineData("8-0")]
	[InlineData("8-3")]
	[InlineData("9-2")]
	[InlineData("10-1")]
	public void AWholeGamePlayedByTapsIsScoredAndSaved(string info)
	{
		using (Play play = Launch(info))
		{
			// info is "id-difficulty"; the last digit is clamped to 2, so "8-3" (infinite mode)
			// gives id 8 and index 2.
			int id = int.Parse(info.Split('-')[0]), difficulty = Math.Min(2, info[info.Length - 1] - '0');
			// Difficulty index 0, 1, 2 maps to 4, 6, 8 buttons.
			Assert.Equal(new[] { 4, 6, 8 }[difficulty], Mg.numButtons);
			PlayToTheEnd(play);
			// Six seconds let the results screen finish and the save be written.
			play.Do("wait 6");
			SaveGame sg = SaveGame_Manager.sg;
			Assert.True(Mg.hits > 3);
			Assert.Equal(Mg.hits, Mg.score);
			// An infinite game ("-3") stores its hits in column 2 of minigame_infinite_record;
			// other games store them in minigame_aciertos at the id and difficulty.
			Assert.Equal(Mg.hits, info.EndsWith("3") ? sg.minigame_infinite_record[id, 2] : sg.minigame_aciertos[id, difficulty]);
			Assert.Equal(1, sg.minigame_played_times[id, difficulty]);
		}
	}

	// Over quick right rounds a lone right answer lands on the first button and on the last, wherever
	// the generator put it before the shuffle.
	[Theory]
	[InlineData("7-0")]
	[InlineData("9-0")]
	public void ALoneRightAnswerLandsOnTheFirstAndTheLastButton(string info)
	{
		using (Play play = Launch(info))
		{
			List<int> lone = new List<int>();
			// Twelve quick right rounds; only rounds with exactly one right button add to lone.
			for (int round = 0; round < 12; round++)
			{
				WaitFor(play, StateType.PLAYING);
				int[] right = RightButtons().ToArray();
				lone.AddRange(right.Length == 1 ? right : new int[0]);
				foreach (int i in right)
				{
					Tap(play, i);
				}
				play.Do("wait 0.8");
			}
			// The lone right answer must have appeared on button 0 and on the last button at least
			// once.
			Assert.Contains(0, lone);
			Assert.Contains(Mg.numButtons - 1, lone);
		}
	}

	[Fact]
	public void TheFinalBossHandsOverCarryingTheScoreThenShowsItsResultsAndReplayKeepsIt()
	{
		using (Play play = Launch("11-0"))
		{
			Assert.IsType<MGCP_Boss>(Mg);
			WaitFor(play, StateType.PLAYING);
			// ultimosJugados on the controller is read at the end to check that the boss came back
			// first.
			Minigame_Controller mgc = GameObject.Find("Minigame Controller").GetComponent<Minigame_Controller>();
			// carried is the score seen when the previous minigame ended; right counts minigames
			// answered right and never passes 1, since answers are read only while it is 0.
			int carried = 0, right = 0;
			// Every button tapped in other minigames until one of this set comes (among eight different
			// minigames one must), a right round there, then no taps until the time runs out.
			while (!(Mg is MGCP_Boss))
			{
				Assert.NotEqual(11, GameManager.selectedMiniGameId);
				// Each minigame must start with the score the previous one ended on.
				Assert.Equal(carried, Mg.score);
				// Kept because Mg will point at the next minigame once the boss switches; the
				// final score is read from this one.
				MGCP_BASE mg = Mg;
				int id = GameManager.selectedMiniGameId;
				// Waits up to 60 s for PLAYING, but stops early if the boss has already moved on.
				for (int i = 0; i < 600 && id == GameManager.selectedMiniGameId && Mg.state != StateType.PLAYING; i++)
				{
					play.Do("wait 0.1");
				}
				// Only the first minigame with a nonempty RightButtons is answered right; until
				// then every button is tapped, and afterwards nothing is tapped so the time runs
				// out.
				int[] taps = right == 0 && Mg.state == StateType.PLAYING ? RightButtons().ToArray() : new int[0];
				right += taps.Length > 0 ? 1 : 0;
				foreach (int i in right == 0 ? Enumerable.Range(0, Mg.numButtons) : taps)
				{
					Tap(play, i);
				}
				// Up to 120 s for the boss to pick the next minigame, then one more step so the
				// switch settles.
				for (int i = 0; i < 1200 && id == GameManager.selectedMiniGameId; i++)
				{
					play.Do("wait 0.1");
				}
				play.Do("wait 0.1");
				carried = mg.score;
			}
			// Once the loop ends the boss is back and heads the list of last played.
			Assert.Equal(11, mgc.ultimosJugados[0]);
			Assert.Equal(StateType.GAME_RESULT, Mg.state);
			Assert.Equal(1, right);
			Assert.True(carried > 0 && mgc.ultimosJugados.Count > 1);
			Assert.Equal(carried, Mg.score);
			play.Do("wait 6");
			Assert.Equal(carried, SaveGame_Manager.sg.minigame_aciertos[11, 0]);
			// Button 0 on the results replays: the boss restarts at COUNTDOWN, then hands over
			// again with the score reset.
			Tap(play, 0);
			play.Do("wait 0.1");
			Assert.IsType<MGCP_Boss>(Mg);
			Assert.Equal(StateType.COUNTDOWN, Mg.state);
			WaitFor(play, StateType.PLAYING);
			Assert.NotEqual(11, GameManager.selectedMiniGameId);
			Assert.Equal(0, Mg.score);
		}
	}

	[Fact]
	public void TheBossNeverChoosesAMinigameAmongTheLastEightPlayed()
	{
		using (Play play = Launch("11-0"))
		{
			WaitFor(play, StateType.PLAYING);
			Minigame_Controller mgc = GameObject.Find("Minigame Controller").GetComponent<Minigame_Controller>();
			// The history starts with the boss and the first minigame it chose.
			List<int> ids = new List<int> { 11, GameManager.selectedMiniGameId };
			for (int n = 0; n < 40; n++)
			{
				// Forces a switch directly, without playing a round.
				mgc.Cambiar_Minijuego();
				Assert.InRange(GameManager.selectedMiniGameId, 0, 10);
				// Skip(Count - 8) keeps the last eight ids; while fewer than eight exist, Skip
				// with a negative count keeps them all.
				Assert.DoesNotContain(GameManager.selectedMiniGameId, ids.Skip(ids.Count - 8));
				ids.Add(GameManager.selectedMiniGameId);
			}
		}
	}

	[Fact]
	public void SimonAddsOneNoteAfterEachRightRoundAndReplaysTheSameAfterAMiss()
	{
		using (Play play = Launch("8-1"))
		{
			MGCP_Simon simon = (MGCP_Simon)Mg;
			List<int> before = new List<int>();
			for (int round = 1; round <= 4; round++)
			{
				WaitFor(play, StateType.PLAYING);
				List<int> notes = simon.secuenciaColores.Cast<int>().ToList();
				// Round n holds n notes and its first n-1 are the previous round's sequence.
				Assert.Equal(round, notes.Count);
				Assert.Equal(before, notes.Take(round - 1));
				before = notes;
				foreach (int i in RightButtons().ToArray())
				{
					Tap(play, i);
				}
				play.Do("wait 0.8");
			}
			WaitFor(play, StateType.PLAYING);
			before = simon.secuenciaColores.Cast<int>().ToList();
			// The first of buttons 0 to 5 that is not the next right one makes a sure miss.
			Tap(play, Enumerable.Range(0, 6).First(i => i != RightButtons().First()));
			play.Do("wait 0.1");
			Assert.Equal(1, simon.misses);
			WaitFor(play, StateType.PLAYING);
			// After the miss the same sequence is replayed, with no note added.
			Assert.Equal(before, simon.secuenciaColores.Cast<int>());
		}
	}

	[Fact]
	public void SumaLightsTheShortestSolutionAfterATapThatCannotReachTheTarget()
	{
		using (Play play = Launch("10-1"))
		{
			WaitFor(play, StateType.PLAYING);
			MGCP_Suma suma = (MGCP_Suma)Mg;
			int target = int.Parse(Centre.text_central.actual_text);
			int[] shown = Enumerable.Range(0, 6).Select(i => int.Parse(Button(i).b_text.actual_text)).ToArray();
			// Picks the first button whose number is not the target and after which the remaining
			// numbers cannot make up the rest of the target; First throws if there is none.
			int wrong = Enumerable.Range(0, 6).First(i => shown[i] != target && suma.GetMinSumSet(shown.Where((n, j) => j != i).ToArray(), target - shown[i]).Count == 0);
			Tap(play, wrong);
			// The state is read with no wait, so the round ends on the tap itself.
			Assert.Equal(StateType.ROUND_RESULT, suma.state);
			Assert.Equal(Minigame_Button.ButtonStates.incorrect, Button(wrong).state);
			// The buttons blinking incorrect_blink must hold the shortest solution, compared as
			// sorted values.
			int[] lit = Enumerable.Range(0, 6).Where(i => Button(i).state == Minigame_Button.ButtonStates.incorrect_blink).ToArray();
			Assert.Equal(suma.GetMinSumSet(shown, target).OrderBy(n => n), lit.Select(i => shown[i]).OrderBy(n => n));
			Assert.Equal(0, suma.suma_actual);
		}
	}

	// Suma's tutorial is shown once per profile: a second launch starts playing with no pop-up.
	[Fact]
	public void ASecondLaunchOfSumaStartsWithoutItsTutorial()
	{
		using (Play play = Launch("10-0"))
		{
			GameManager.gameManager.StartCoroutine(GameManager.LaunchMinigame("10-0"));
			play.Do("wait 6");
			Assert.Single(play.Log.Split("POP:[Addition_tutorial]").Skip(1));
			Assert.Equal(1, PlayerPrefs.GetInt("Addition_tutorial_Kid", 0));
			Assert.Equal(StateType.PLAYING, Mg.state);
		}
	}
	/// <summary>
	/// A bare component on a fresh GameObject with room for eight numbers, of which numButtons are
	/// shown.
	/// </summary>
	static MGCP_Suma Suma(int numButtons)
	{
		MGCP_Suma suma = new GameObject("Suma").AddComponent<MGCP_Suma>();
		suma.numButtons = numButtons;
		suma.numbers = new int[8];
		return suma;
	}

	/// <summary>
	/// Cases: 5+2 makes 7; the single 6 beats 1+2+3; 9+3 makes 12; 3 and 0 cannot be made, so the
	/// list is empty.
	/// </summary>
	[Theory]
	[InlineData(new int[] { 4, 5, 2, 8 }, 7, new int[] { 5, 2 })]
	[InlineData(new int[] { 1, 2, 3, 6 }, 6, new int[] { 6 })]
	[InlineData(new int[] { 9, 1, 3, 5, 4 }, 12, new int[] { 9, 3 })]
	[InlineData(new int[] { 4, 5, 2, 8 }, 3, new int[0])]
	[InlineData(new int[] { 4, 5, 2, 8 }, 0, new int[0])]
	public void GetMinSumSetGivesTheFewestNumbersReachingTheTargetOrNone(int[] numbers, int target, int[] expected)
	{
		using (new Play().Start())
		{
			// Compared in order, so the order of the returned list matters.
			Assert.Equal(expected, Suma(4).GetMinSumSet(numbers, target));
		}
	}

	/// <summary>
	/// rule is how many numbers the shortest solution must hold, for instance 3 numbers making 24
	/// over 6 buttons.
	/// </summary>
	[Theory]
	[InlineData(2, 3, 4)]
	[InlineData(3, 24, 6)]
	[InlineData(4, 30, 8)]
	[InlineData(2, 9, 8)]
	public void GenerateNewSetMakesTheTargetReachableWithRuleDistinctNumbersAndNoShortcut(int rule, int target, int numButtons)
	{
		using (new Play().Start())
		{
			MGCP_Suma suma = Suma(numButtons);
			// Twenty rounds because each set is generated anew.
			for (int round = 0; round < 20; round++)
			{
				suma.GenerateNewSet(rule, target);
				int[] shown = suma.numbers.Take(numButtons).ToArray();
				// Shown numbers are distinct and positive, and the fewest reaching the target are
				// exactly rule of them, so no shorter combination exists.
				Assert.Equal(numButtons, shown.Distinct().Count());
				Assert.All(shown, n => Assert.True(n > 0));
				List<int> solution = suma.GetMinSumSet(shown, target);
				Assert.Equal(rule, solution.Count);
				Assert.Equal(target, solution.Sum());
			}
		}
	}
}
