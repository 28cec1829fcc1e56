/*
 * Tests the level selector scene through the Play harness on saves prepared by the game's own
 * code. Selector starts the scene, loads the profile's save, lets the test edit
 * SaveGame_Manager.sg, stores it, and starts again so the scene reads the save as a real start
 * would. Controller and Pila reach into the live scene by name, and Saved reloads the stored save.
 * Across these tests an energy of -1 reads as locked, -10 as queued to open, and 0 to 1 as energy
 * won, which sets the stars.
 */
using System;
using UnityEngine;
using Xunit;

public class LevelSelectorTests
{
	// The level selector started on a save that the game's own SaveGame_Manager prepared and
	// stored in a first start, then read back by a restart.
	static Play Selector(Action<SaveGame> prepare = null, string profile = "Kid")
	{
		Play play = new Play().Start("Level Selector");
		// The profile is set before Retrieve, so the save read, edited and stored is that
		// profile's, as with "Adult" in the cannon test.
		GameManager.SetProfile(profile);
		// Edits go on top of the stored save, not a blank one, so fields a test leaves alone keep
		// what the first start gave them.
		GameManager.sgm.Retrieve();
		if (prepare != null)
		{
			prepare(SaveGame_Manager.sg);
		}
		GameManager.sgm.Store();
		// Clears game-services state left by the first start, so what the second start records,
		// such as achievements, is asserted alone.
		GameServicesBase.Reset();
		// The test inspects this second start, whose scene reads the save just stored.
		return play.Start("Level Selector");
	}

	static LevelSelectorController Controller
	{
		// Looked up by name on each use, so it finds the controller of the scene loaded last.
		get { return GameObject.Find("LevelSelectorController").GetComponent<LevelSelectorController>(); }
	}

	static PilaLevelSelector Pila(int slot, int difficulty)
	{
		return Controller.contenedoresMinigame[slot].pilas[difficulty];
	}

	static float Saved(int slot, int difficulty)
	{
		// Reloads from storage and replaces SaveGame_Manager.sg, so the value is what the game
		// stored rather than an edit still in memory.
		GameManager.sgm.Retrieve();
		return SaveGame_Manager.sg.minigame_energia[slot, difficulty];
	}

	// A tap on a battery of slot k: "Pila D" of the template is #0, that of slot k is #k+1.
	static void Tap(Play play, int slot, int difficulty)
	{
		// For slot 2 at difficulty 1 this sends to "Pila 1#3".
		string pila = "Pila " + difficulty + "#" + (slot + 1);
		// The wait covers the fade before the minigame scene loads.
		play.Do("send " + pila + " Pointer_Down", "send " + pila + " LaunchMinigame", "wait 2");
	}

	[Fact]
	public void TheMenuShowsTwelveNamedSlotsWithTheirBatteriesLocksStarsAndTutorial()
	{
		// Slot 2 has 0.75 and 0.5 won at difficulties 0 and 1, slot 3's difficulty 1 is queued,
		// and slot 5's difficulty 0 is locked.
		using (Play play = Selector(sg => { sg.minigame_energia[2, 0] = 0.75f; sg.minigame_energia[2, 1] = 0.5f; sg.minigame_energia[3, 1] = -10f; sg.minigame_energia[5, 0] = -1f; }))
		{
			play.Do("wait 1");
			Assert.Equal(12, Controller.contenedoresMinigame.Length);
			Assert.Equal("Wanted", Controller.contenedoresMinigame[0].mgName.text);
			Assert.Equal(TextManager.GetText("mg12_name"), Controller.contenedoresMinigame[11].mgNameShadow.text);
			Assert.Equal(0.75f, Pila(2, 0).carga_val);
			// 0.75 shows two stars of three. With 0.5 giving one star at difficulty 1, the total
			// below is 3.
			Assert.Equal(new[] { "estrella_on", "estrella_on", "estrella_off" }, new[] { Pila(2, 0).estrella_1.sprite.name, Pila(2, 0).estrella_2.sprite.name, Pila(2, 0).estrella_3.sprite.name });
			Assert.True(Pila(5, 0).bloqueada && Pila(5, 0).candado.enabled);
			Assert.True(Pila(2, 2).bloqueada);
			Assert.Equal(3, GameManager.estrellasTotales);
			// The queued unlock opens with its animation and is saved as unlocked.
			play.Do("wait 2");
			// After the wait, the queued battery is open and stored as 0.
			Assert.False(Pila(3, 1).bloqueada);
			Assert.True(Pila(3, 1).candado_abierto.enabled);
			Assert.Equal(0f, Saved(3, 1));
			// First time: the tutorial pop-up (once per profile) and the pointer on the first ship.
			Assert.Contains("POP:[Tutorial2]", play.Log);
			Assert.Equal(1, PlayerPrefs.GetInt("Tutorial2_Kid", 0));
			Puntero_Mano hand = GameObject.Find("Puntero Mano").GetComponent<Puntero_Mano>();
			Assert.True(hand.img.enabled);
			Assert.Equal(-381f, hand.GetComponent<RectTransform>().anchoredPosition.x);
		}
	}

	[Fact]
	public void ATapOnAnUnlockedBatteryLaunchesItsMinigameAfterTheFade()
	{
		using (Play play = Selector(sg => sg.minigame_energia[0, 1] = 0.5f))
		{
			Tap(play, 0, 1);
			Assert.Equal("Minigame Base", Application.loadedLevelName);
			// Launching records the slot and difficulty as the last played.
			Assert.Equal(new[] { 0, 1 }, new[] { SaveGame_Manager.sg.ultimo_minijuego, SaveGame_Manager.sg.ultimo_dificultad });
			Assert.False(GameManager.infinityMode);
		}
	}

	[Fact]
	public void TheInfiniteModeButtonOfADestroyedAlienLaunchesDifficultyThree()
	{
		// Full energy at all three difficulties destroys the alien, which then shows its infinite
		// button.
		using (Play play = Selector(sg => { for (int d = 0; d < 3; d++) sg.minigame_energia[0, d] = 1f; }))
		{
			play.Do("wait 1");
			Assert.True(Controller.contenedoresMinigame[0].inf_button.activeSelf);
			play.Do("send Contenedor Minijuego(Clone) Pointer_Down", "send Contenedor Minijuego(Clone) LaunchMinigameInfinite", "wait 2");
			Assert.Equal("Minigame Base", Application.loadedLevelName);
			Assert.True(GameManager.infinityMode);
			// The third difficulty is index 2.
			Assert.Equal(2, GameManager.difficulty);
		}
	}

	// A locked battery, and from minigame 5 on an unpaid game, which offers the purchase instead.
	[Theory]
	[InlineData(0, 1, "")]
	[InlineData(5, 0, "Buy2")]
	public void ABatteryThatMayNotLaunchKeepsTheSelector(int slot, int difficulty, string offer)
	{
		using (Play play = Selector(sg => sg.ultimo_minijuego = slot))
		{
			Tap(play, slot, difficulty);
			Assert.Equal("Level Selector", Application.loadedLevelName);
			// An empty question means the locked battery filled no dialog.
			Assert.Equal(offer == "" ? "" : TextManager.GetText(offer), GameObject.Find("Camera Loading y PopUps").GetComponent<Loading_Screen>().modal_dialog.question.text);
		}
	}

	// MegaBrain (the last slot) opens at 55 stars: six destroyed aliens give 54.
	[Theory]
	[InlineData(0f, "Level Selector")]
	[InlineData(0.5f, "Minigame Base")]
	public void MegaBrainOpensAtFiftyFiveStars(float energia, string scene)
	{
		// i runs from 0 to 17 over slots 0 to 5 at each difficulty. That makes 18 full batteries
		// at three stars each, 54 in all. 0.5 on slot 6 adds one star to reach 55, while 0 leaves
		// 54.
		using (Play play = Selector(sg => { for (int i = 0; i < 18; i++) sg.minigame_energia[i / 3, i % 3] = 1f; sg.minigame_energia[6, 0] = energia; }))
		{
			// At 55 the one-time "Megabrain_unlock" pop-up pauses the game until it is closed.
			play.Do("wait 1", "send Camera Loading y PopUps Boton_Clicked", "send LevelSelectorController LaunchMinigame 11-0", "wait 2");
			Assert.Equal(scene, Application.loadedLevelName);
			// Below 55 stars, the launch shows the lock pop-up instead of loading the minigame.
			Assert.Equal(scene == "Level Selector", play.Log.Contains("POP:[Megabrain_lock]"));
		}
	}

	[Fact]
	public void TheCannonFiresTheWonStarsDamagesTheAlienUnlocksAndSendsTheAchievements()
	{
		using (Play play = Selector(sg =>
		{
			// Slot 0 holds 0.5 at difficulty 0, worth one star, and the last result there of 1 is
			// worth three. Slot 1's difficulty 1 is queued.
			sg.minigame_energia[0, 0] = 0.5f; sg.minigame_energia[0, 1] = 1f; sg.minigame_energia[0, 2] = 1f; sg.minigame_energia[1, 1] = -10f;
			sg.ultimo_minijuego = 0; sg.ultimo_dificultad = 0; sg.ultimo_energia = 1f;
		}, "Adult"))
		{
			// Signing in before the scene runs means the achievements it sends are recorded.
			GameServicesBase.signInGames();
			play.Do("wait 1");
			// The last result's 3 stars minus the stored result's 1 star gives two shots.
			Assert.Equal(2, Controller.num_disparos);
			Assert.Equal("C", Controller.contenedoresMinigame[0].destruction_level);
			for (int shot = 0; shot < 2; shot++)
			{
				Assert.True(Controller.boton_disparo.gameObject.activeSelf);
				// Each shot is a click and a release of the fire button, with time for the shot to
				// land.
				play.Do("send Boton Disparo Click", "send Boton Disparo Release", "wait 3");
			}
			Assert.Equal(1f, Saved(0, 0));
			// Once applied, the last result is cleared to 0.
			Assert.Equal(0f, SaveGame_Manager.sg.ultimo_energia);
			// Slot 0 now has 1 at all three difficulties, 3 stars each.
			Assert.Equal(9, GameManager.estrellasTotales);
			Assert.Equal("*", Controller.contenedoresMinigame[0].destruction_level);
			Assert.True(Controller.contenedoresMinigame[0].inf_button.activeSelf);
			// The queued difficulty 1 of slot 1 opened during the visit.
			Assert.Equal(0f, Saved(1, 1));
			Assert.False(Pila(1, 1).bloqueada);
			Assert.Contains("GOOGLE_ACHIEVEMENT_ID_05", GameServicesBase.Achievements);
			Assert.Contains("GOOGLE_ACHIEVEMENT_ID_10", GameServicesBase.Achievements);
			Assert.False(Controller.boton_disparo.gameObject.activeSelf);
		}
	}

	[Fact]
	public void SwipingMovesToTheNextSlotAndTheBackKeyReturnsToTheMainMenu()
	{
		using (Play play = Selector())
		{
			// A drag down of one slot's height (117 pixels move the menu one slot), then back up.
			play.Do("drag 500 617 500 500", "wait 3");
			Assert.Equal(1, Controller.minijuego_actual);
			Assert.Equal(4550f, GameObject.Find("Menu").GetComponent<RectTransform>().anchoredPosition.y);
			Assert.True(Pila(1, 0).glowing);
			// The reverse drag of the same length returns to slot 0.
			play.Do("drag 500 500 500 617", "wait 3");
			Assert.Equal(0, Controller.minijuego_actual);
			play.Do("key Escape", "wait 1");
			Assert.Equal("Main Menu", Application.loadedLevelName);
		}
	}

	[Theory]
	[InlineData("ShowBuyNoAds", "Buy")]
	[InlineData("ShowRate", "Rate")]
	[InlineData("ShowBuyMinigamesInApp", "Buy2")]
	public void ThePopupsAskInTheModalDialog(string method, string question)
	{
		using (Play play = Selector())
		{
			play.Do("send LevelSelectorController " + method);
			ModalDialog modal = GameObject.Find("Modal Dialog").GetComponent<ModalDialog>();
			Assert.Equal(TextManager.GetText(question), modal.question.text);
			// The pop-up pauses the game by stopping time.
			Assert.Equal(0f, Time.timeScale);
		}
	}

	// The debug presets store their save and go to the main menu; the next selector counts it.
	[Theory]
	[InlineData("Desbloquear_Todo", 33, -1f)]
	[InlineData("Desbloquear_Todo_100", 108, 1f)]
	public void TheUnlockPresetsStoreTheirSave(string method, int stars, float megabrain)
	{
		using (Play play = Selector())
		{
			// The preset stores its save and loads the main menu, so the star count below needs a
			// new visit.
			play.Do("send LevelSelectorController " + method, "wait 1");
			Assert.Equal("Main Menu", Application.loadedLevelName);
			Assert.Equal(megabrain, Saved(11, 0));
			play.Start("Level Selector");
			// For Desbloquear_Todo_100, 108 is 12 slots at 9 stars each.
			Assert.Equal(stars, GameManager.estrellasTotales);
		}
	}

	[Fact]
	public void ResetStatsErasesThePrefsAndModoDiosToggles()
	{
		using (Play play = Selector())
		{
			bool dios = GameManager.modoDios;
			// Each send flips modoDios. It is sent twice in all, so the test leaves it as it found
			// it.
			play.Do("send LevelSelectorController ModoDios");
			Assert.Equal(!dios, GameManager.modoDios);
			play.Do("send LevelSelectorController ModoDios", "wait 1", "send LevelSelectorController ResetStats", "wait 1");
			Assert.Equal(dios, GameManager.modoDios);
			Assert.Equal("Main Menu", Application.loadedLevelName);
			Assert.Equal(0, PlayerPrefs.GetInt("Tutorial2_Kid", 0));
			// After ResetStats the save starts again from its first login.
			Assert.Equal(1, SaveGame_Manager.sg.num_logins);
		}
	}

	[Theory]
	[InlineData(0.75f, 0.5f, 0f, 3)]
	[InlineData(1f, 1f, 1f, 9)]
	[InlineData(0.8f, -10f, -1f, 2)]
	public void StarsComeFromEachDifficultysEnergy(float e0, float e1, float e2, int stars)
	{
		using (Play play = Selector(sg => { sg.minigame_energia[4, 0] = e0; sg.minigame_energia[4, 1] = e1; sg.minigame_energia[4, 2] = e2; }))
		{
			// Examples: 0.75, 0.5 and 0 give 2+1+0 = 3 stars, and three energies of 1 give 9. 0.8
			// gives 2, while -10 and -1 give none.
			Assert.Equal(stars, Controller.CalcularEstrellas(4));
		}
	}

	// A better result at difficulty d queues d+1 of the same minigame (-10) if it is locked (-1).
	[Theory]
	[InlineData(0, 0.5f, 0f, 1, -10f)]
	[InlineData(1, 0.75f, 0.5f, 2, -10f)]
	[InlineData(0, 0.5f, 0.5f, 1, -1f)]
	[InlineData(0, 0.4f, 0f, 1, -1f)]
	[InlineData(2, 1f, 0f, 2, -1f)]
	public void AWinQueuesTheNextDifficultyOnlyWhenItBeatsTheStoredOne(int difficulty, float actual, float anterior, int next, float expected)
	{
		using (Play play = Selector())
		{
			// 0.5 over 0 at difficulty 0 queues difficulty 1, and 0.75 over 0.5 at difficulty 1
			// queues difficulty 2. An equal 0.5 and 0.5, or 0.4 over 0, leave the next one locked.
			// A win at difficulty 2 leaves [0,2] at -1.
			Controller.CheckDesbloqueos(actual, anterior, difficulty);
			Assert.Equal(expected, SaveGame_Manager.sg.minigame_energia[0, next]);
		}
	}

	// A win on difficulty 1 also queues the next minigame, as a win in the minigame does.
	[Fact]
	public void AWinStarOnDifficultyOneQueuesTheNextMinigame()
	{
		using (Play play = Selector(sg => { sg.minigame_energia[0, 0] = 1f; sg.minigame_energia[0, 1] = 0f; sg.minigame_energia[1, 0] = -1f; }))
		{
			// With slot 0's difficulty 1 at 0, a win there queues difficulty 2 and slot 1's
			// difficulty 0.
			Controller.WinStar();
			Assert.Equal(new[] { -10f, -10f }, new[] { SaveGame_Manager.sg.minigame_energia[0, 2], SaveGame_Manager.sg.minigame_energia[1, 0] });
		}
	}

	[Fact]
	public void OnlyALockedDifficultyIsQueued()
	{
		using (Play play = Selector(sg => sg.minigame_energia[2, 1] = 0.5f))
		{
			// Difficulty 1 holds 0.5 won, so it keeps that value; difficulty 2 is locked, so it is
			// queued.
			Controller.DesbloquearMinijuego(2, 1);
			Controller.DesbloquearMinijuego(2, 2);
			// Slot 12 is one past the twelve slots, and the test passes only if this call returns
			// without an exception.
			Controller.DesbloquearMinijuego(12, 0);
			Assert.Equal(new[] { 0.5f, -10f }, new[] { SaveGame_Manager.sg.minigame_energia[2, 1], SaveGame_Manager.sg.minigame_energia[2, 2] });
		}
	}
}
