/*
 * Plays minigames 0 and 1 (Wanted and Memoriza) through the Play harness, answering from what the
 * screen shows: Shown captures the target icons, waiting through Memoriza's SHOW_IMAGES phase,
 * RightButtons finds the active buttons with those icons, and Right or PlayToTheEnd tap them.
 * Other tests cover the results screen and its save, pause, infinite mode, help offers, the back
 * key, game services, the time bonus, unlocking and Timer, several by setting fields on Mg or the
 * save and calling one method. Sg is the save shared across restarts, and GameManager.sgm.Store
 * writes it before a restart reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static MinigameScreen;

public class MinigameTests
{
	static Control_Pantalla Pantalla
	{
		// Looked up by name on every access, so it follows a scene reload.
		get { return GameObject.Find("Contenedor Pantalla Central").GetComponent<Control_Pantalla>(); }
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
		// The 0.05 s wait after release lets the tap take effect before the caller reads the
		// state.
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
		// Inactive buttons are left out; matching is by icon name.
		return Enumerable.Range(0, Mg.numButtons).Where(i => Button(i).is_active && shown.Contains(Icon(i))).ToArray();
	}

	static string[] Shown(Play play)
	{
		// Memoriza's targets are visible only during SHOW_IMAGES: after 0.1 s the first numImages
		// of the four central images are read, then it waits for PLAYING, when they are hidden.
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
		// Otherwise the single central image is the face to find.
		return new[] { Pantalla.minigame.image1.actual_icon.name };
	}

	// One round answered right after the given thinking time.
	static void Right(Play play, float think)
	{
		string[] shown = Shown(play);
		// The thinking time is part of the reply time the bonus depends on.
		play.Do("wait " + think);
		foreach (int i in RightButtons(shown))
		{
			Tap(play, i);
		}
	}

	static void PlayToTheEnd(Play play)
	{
		// Three quick rounds build a combo of 3, then 9 s rounds until the time runs out.
		for (int n = 0; n < 3; n++)
		{
			Right(play, 0.2f);
		}
		// Stops on either end state.
		while (Mg.state != StateType.GAME_RESULT && Mg.state != StateType.END)
		{
			Right(play, 9f);
		}
	}

	[Theory]
	[InlineData("0-0", "Wanted", "Easy")]
	[InlineData("1-1", "Memorize", "Medium")]
	public void AGameOfEachMinigameEndsWhenTheTimeRunsOut(string info, string name, string difficulty)
	{
		using (Play play = Launch(info))
		{
			Assert.StartsWith(name + ": " + difficulty + "\n\rEnergy: ", Pantalla.countdown.info_text.text.text);
			Right(play, 0.2f);
			Assert.Equal(1, Mg.score);
			// A quick first answer shows the time bonus text in the combo slot.
			Assert.Equal(TextManager.GetText("Time_bonus"), Pantalla.roundResults.combo.text.text);
			string[] shown = Shown(play);
			Assert.Equal(new[] { 4, 6, 8 }[info[2] - '0'], Mg.numButtons);
			// The first active button not among the targets is a sure miss.
			int wrong = Enumerable.Range(0, Mg.numButtons).First(i => Button(i).is_active && !shown.Contains(Icon(i)));
			Tap(play, wrong);
			Assert.Equal(StateType.ROUND_RESULT, Mg.state);
			Assert.Equal(1, Mg.misses);
			// After a miss at least one button blinks to show a right answer.
			Assert.Contains(Enumerable.Range(0, Mg.numButtons), i => Button(i).state == Minigame_Button.ButtonStates.incorrect_blink);
			PlayToTheEnd(play);
			Assert.Equal(0f, Mg.timer.GetTime());
		}
	}

	static SaveGame Sg
	{
		get { return SaveGame_Manager.sg; }
	}

	/// <summary>
	/// Waits for the results, then 6 s for the screen and the save to finish.
	/// </summary>
	static void Ends(Play play)
	{
		WaitFor(play, StateType.GAME_RESULT);
		play.Do("wait 6");
	}

	[Fact]
	public void TheResultsShowTheGameSaveItAndUnlockTheNextDifficulty()
	{
		using (Play play = Launch("0-0"))
		{
			PlayToTheEnd(play);
			Ends(play);
			MGCP_BASE mg = Mg;
			Minigame_Resultados r = Pantalla.results;
			Assert.Equal(mg.hits.ToString(), r.correct_answers_value.text.text);
			// The combo of 3 comes from PlayToTheEnd's quick rounds; 100% because nothing was
			// missed.
			Assert.Equal("3", r.max_combo_value.text.text);
			Assert.Equal("100%", r.porcentaje.text.text);
			// In order: hits, combo 3, no failures, played once, ultimo_energia 1, and -10 in the
			// next difficulty's energy, the value HalfTheEnergy's test shows for an unlocked
			// difficulty where -1 means locked.
			Assert.Equal(new object[] { mg.hits, 3, 0, 1, 1f, -10f }, new object[] { Sg.minigame_aciertos[0, 0], Sg.minigame_max_combo[0, 0], Sg.minigame_fallos[0, 0], Sg.minigame_played_times[0, 0], Sg.ultimo_energia, Sg.minigame_energia[0, 1] });
			Assert.Equal(Minigame_Button.ButtonContent.empty, Button(2).content_type);
			// Button 0 on the results replays, with hits back at 0.
			Tap(play, 0);
			play.Do("wait 0.1");
			Assert.Equal(StateType.COUNTDOWN, Mg.state);
			Assert.Equal(0, Mg.hits);
		}
	}

	[Theory]
	[InlineData(1, "Level Selector")]
	[InlineData(3, "Stats")]
	public void TheResultsButtonsLeadToTheLevelSelectorAndTheStats(int button, string scene)
	{
		using (Play play = Launch("1-0"))
		{
			// TimeOut ends the game without playing any round.
			play.Do("send Minigame Controller TimeOut");
			Ends(play);
			Tap(play, button);
			play.Do("wait 1.5");
			Assert.Equal(scene, Application.loadedLevelName);
		}
	}

	[Fact]
	public void PauseStopsTimeAndOffersReplayContinueExitAndSound()
	{
		using (Play play = Launch("0-0"))
		{
			WaitFor(play, StateType.PLAYING);
			// While paused the timer reading must not move in 5 s, to two decimals.
			play.Do("send Minigame Controller PauseClicked", "wait 0.1");
			float left = Mg.timer.GetTime();
			play.Do("wait 5");
			Assert.Equal(StateType.PAUSE, Mg.state);
			Assert.Equal(left, Mg.timer.GetTime(), 2);
			// Pause buttons: 3 turns sound off (stored as 0), 1 continues at normal time scale, 0
			// replays and counts a failure, 2 exits.
			Tap(play, 3);
			Assert.Equal(0, PlayerPrefs.GetInt("Sound_ON", 1));
			Tap(play, 1);
			Assert.Equal(StateType.PLAYING, Mg.state);
			Assert.Equal(1f, Time.timeScale);
			play.Do("send Minigame Controller PauseClicked");
			Tap(play, 0);
			Assert.Equal(1, Sg.minigame_fallos[0, 0]);
			Assert.Equal(StateType.COUNTDOWN, Mg.state);
			// After the replay the pop-up is dismissed by a click on the loading and pop-ups
			// camera.
			play.Do("wait 1", "send Camera Loading y PopUps Boton_Clicked");
			WaitFor(play, StateType.PLAYING);
			play.Do("send Minigame Controller PauseClicked");
			Tap(play, 2);
			play.Do("wait 1.5");
			Assert.Equal("Level Selector", Application.loadedLevelName);
		}
	}

	// Played in Memoriza, whose own rounds stop the timer in infinite mode.
	[Fact]
	public void InfiniteModeShrinksTheRoundTimeEndsOnAMissAndSavesTheRecord()
	{
		using (Play play = Launch("1-3"))
		{
			Right(play, 0.2f);
			float first = Mg.infinite_round_time;
			Right(play, 0.2f);
			// Each right round multiplies the round time by 0.95.
			Assert.Equal(first * 0.95f, Mg.infinite_round_time, 3);
			string[] shown = Shown(play);
			// A miss ends infinite mode, and its two right rounds become the record.
			Tap(play, Enumerable.Range(0, 8).First(i => Button(i).is_active && !shown.Contains(Icon(i))));
			Ends(play);
			Assert.Equal(2, Sg.minigame_infinite_record[1, 2]);
			Assert.Equal("New record!", Pantalla.results.inf_new_record.text.text);
		}
	}

	[Fact]
	public void TooManyFailuresAskForAVideoAndAPaidGameGetsTheExtraTime()
	{
		using (Play play = new Play().Start())
		{
			// Kept so the configured platforms can be put back afterwards.
			string platforms = RenmetraConfiguration.VIDEO_PLATFORMS_AVAILABLE;
			// First run with no video platforms shows no dialog; second run with them shows it.
			for (int video = 0; video < 2; video++)
			{
				// Six failures and the paid flag are stored before each restart.
				Sg.minigame_fallos[0, 0] = 6;
				Sg.payed_version = 1;
				GameManager.sgm.Store();
				RenmetraConfiguration.VIDEO_PLATFORMS_AVAILABLE = video == 1 ? platforms : "";
				UnityEngine.Advertisements.Advertisement.ReadyZones.Add("rewardedVideoZone");
				play.Start();
				GameManager.gameManager.StartCoroutine(GameManager.LaunchMinigame("0-0"));
				play.Do("wait 1.5", "send Camera Loading y PopUps Boton_Clicked");
				play.Do("send Minigame Controller TimeOut");
				Ends(play);
				Assert.Equal(video == 1, GameObject.Find("Modal Dialog") != null);
			}
			RenmetraConfiguration.VIDEO_PLATFORMS_AVAILABLE = platforms;
			UnityEngine.Advertisements.Advertisement.Reset();
			// Button 0 accepts the video; after the replay help is counted once, failures reset,
			// extra_time spent, and the HUD's max time is 75 plus 4.
			play.Do("send Modal Button 0 Clicked", "wait 1", "send Camera Loading y PopUps Boton_Clicked", "wait 4");
			Assert.Equal(new object[] { 1, 0, 0f }, new object[] { Sg.minigame_ayudas[0, 0], Sg.minigame_fallos[0, 0], Sg.extra_time });
			Assert.Equal(75f + 4f, GameObject.Find("Contenedor HUD").GetComponent<Minigame_HUD>().max_time);
		}
	}

	[Fact]
	public void TheBackKeyEndsTheGameAndThenLeadsToTheLevelSelector()
	{
		using (Play play = Launch("0-0"))
		{
			WaitFor(play, StateType.PLAYING);
			// Escape while playing ends the game at once; Escape on the results leaves to the
			// level selector.
			play.Do("key Escape", "wait 0.1");
			Assert.Equal(StateType.GAME_RESULT, Mg.state);
			Ends(play);
			play.Do("key Escape", "wait 0.1");
			Assert.Equal("Level Selector", Application.loadedLevelName);
		}
	}

	[Fact]
	public void ASignedInAdultGetsAchievementsAndLeaderboardAndASignedOutOneGetsThemLater()
	{
		// Clears recorded achievements and scores before and after, since they outlive a Play.
		GameServicesBase.Reset();
		using (Play play = Launch("0-3", "Adult"))
		{
			// Stored before play so the save holds four games of minigame 5 at difficulty 1.
			Sg.minigame_played_times[5, 1] = 4;
			GameManager.sgm.Store();
			for (int n = 0; n < 10; n++)
			{
				Right(play, 0.2f);
			}
			play.Do("send Minigame Controller TimeOut");
			Ends(play);
			// Signed out, nothing is reported at the end of the game.
			Assert.Empty(GameServicesBase.Achievements);
			// After signing in and restarting, the pending achievements are reported within 4 s.
			GameServicesBase.signInGames();
			play.Start();
			play.Do("wait 4");
			Assert.Equal(new[] { "GOOGLE_ACHIEVEMENT_ID_23", "GOOGLE_ACHIEVEMENT_ID_27" }, GameServicesBase.Achievements.OrderBy(a => a));
			GameManager.gameManager.StartCoroutine(GameManager.LaunchMinigame("0-0"));
			play.Do("wait 1.5", "send Camera Loading y PopUps Boton_Clicked");
			PlayToTheEnd(play);
			Ends(play);
			Assert.Contains("GOOGLE_ACHIEVEMENT_ID_02", GameServicesBase.Achievements);
			// The last submitted score is 10, from the infinite game's ten right rounds, plus this
			// game's hits.
			Assert.Equal(new KeyValuePair<string, int>("YOUR_ANDROID_LEADERBOARD_ID", 10 + Mg.hits), GameServicesBase.Scores.Last());
		}
		GameServicesBase.Reset();
	}

	[Theory]
	[InlineData("0-0")]
	[InlineData("0-1")]
	[InlineData("0-2")]
	[InlineData("1-0")]
	[InlineData("1-1")]
	[InlineData("1-2")]
	public void EachQuestionPutsTheRightAnswersOnceAmongDistinctButtonIcons(string info)
	{
		using (Play play = Launch(info))
		{
			for (int round = 0; round < 6; round++)
			{
				string[] shown = Shown(play);
				// Empty buttons carry the "Naves/Null" icon and are left out before checking the
				// icons are distinct.
				string[] icons = Enumerable.Range(0, Mg.numButtons).Select(Icon).Where(n => n != "Naves/Null").ToArray();
				Assert.Equal(icons.Length, icons.Distinct().Count());
				Assert.All(shown, n => Assert.Contains(n, icons));
				int[] right = RightButtons(shown);
				Assert.Equal(shown.Length, right.Length);
				Array.ForEach(right, i => Tap(play, i));
			}
		}
	}

	/// <summary>
	/// Cases: one hit with a 6.9 s reply earns 5.6 and with 7.1 s none; five hits at 5.9 s earn
	/// 4.8; nine hits at 3.9 s earn 3.2.
	/// </summary>
	[Theory]
	[InlineData(1, 6.9f, 5.6f)]
	[InlineData(1, 7.1f, 0f)]
	[InlineData(5, 5.9f, 4.8f)]
	[InlineData(9, 3.9f, 3.2f)]
	public void AFastAnswerAddsTheBonusOfItsShareOfHits(int hits, float reply, float bonus)
	{
		using (Play play = Launch("0-0"))
		{
			WaitFor(play, StateType.PLAYING);
			float left = Mg.timer.GetTime();
			// Hits and a reply time are set directly; AddTimeBonus returns whether a bonus was
			// given.
			Mg.hits = hits;
			Mg.reply_times.Add(reply);
			Assert.Equal(bonus > 0, Mg.AddTimeBonus());
			Assert.Equal(bonus, Mg.time_bonus, 3);
			play.Do("wait 0.1");
			// After 0.1 s the timer shows left minus 0.1 plus the bonus, to one decimal.
			Assert.Equal(left - 0.1f + bonus, Mg.timer.GetTime(), 1);
		}
	}

	/// <summary>
	/// Cases: energy 0.5 on difficulty 0 unlocks difficulty 1 (-10) and leaves 2 locked (-1); 0.45
	/// unlocks nothing; 0.5 on difficulty 1 unlocks difficulty 2.
	/// </summary>
	[Theory]
	[InlineData("0-0", 0.5f, -10f, -1f)]
	[InlineData("0-0", 0.45f, -1f, -1f)]
	[InlineData("0-1", 0.5f, -1f, -10f)]
	public void HalfTheEnergyUnlocksTheNextDifficulty(string info, float energy, float second, float third)
	{
		using (Play play = Launch(info))
		{
			Mg.hud.barra_energia.fillAmount = energy;
			Mg.CheckDesbloqueos();
			Assert.Equal(new[] { second, third }, new[] { Sg.minigame_energia[0, 1], Sg.minigame_energia[0, 2] });
		}
	}

	/// <summary>
	/// Cases: no energy and 6 failures gets help; half energy needs more than 5 failures, or only 3
	/// after one help; full energy or -1 never gets it.
	/// </summary>
	[Theory]
	[InlineData(0f, 0, 6, true)]
	[InlineData(0.5f, 0, 5, false)]
	[InlineData(0.5f, 1, 3, true)]
	[InlineData(1f, 0, 9, false)]
	[InlineData(-1f, 0, 9, false)]
	public void HelpIsOfferedAfterTooManyFailuresBelowFullEnergy(float energy, int helps, int failures, bool offered)
	{
		using (Play play = Launch("0-0"))
		{
			Sg.minigame_energia[0, 0] = energy;
			Sg.minigame_ayudas[0, 0] = helps;
			Sg.minigame_fallos[0, 0] = failures;
			Assert.Equal(offered, Mg.TooManyRetries());
		}
	}

	[Fact]
	public void TheTimerCountsDownStopsAndContinuesFromWhereItStopped()
	{
		using (Play play = Launch("0-0"))
		{
			WaitFor(play, StateType.PLAYING);
			Timer timer = Mg.timer;
			float left = timer.GetTime();
			play.Do("wait 2");
			Assert.Equal(left - 2f, timer.GetTime(), 1);
			// Stopping freezes both GetTime and playTime.
			timer.StopTime();
			play.Do("wait 3");
			Assert.Equal(left - 2f, timer.GetTime(), 1);
			Assert.Equal(left - 2f, timer.playTime, 1);
			// The count resumes from the stopped value.
			timer.ContinueDownFromStopTime();
			play.Do("wait 1");
			Assert.Equal(left - 3f, timer.GetTime(), 1);
			// Adding 100 s keeps fraction between 0 and 9.
			timer.AddToTime(100f);
			play.Do("wait 0.1");
			Assert.InRange(timer.fraction, 0, 9);
		}
	}
}
