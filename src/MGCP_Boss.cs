using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss entry of the minigame series: it only resets the shared counters, saves them and then hands
/// over to the next minigame; it asks no questions of its own.
/// </summary>
[System.Serializable]
public class MGCP_Boss : MGCP_BASE {

	public int[] numbers;
	public int[] ordenados;
	public int actual;
	public bool direccion;

	public MGCP_Boss()
	{
		
	}

	// Initialize the MGCP Engine, calling base InitMinigame (all MGCP_BASE) whose execute like gravity functions,
	// and inisialize this minigame logic vars and the buttons.
	// After this implementations we are ready for InitPartida, to get in countdown state
	// This method is launched at start only one time at start, then the boss reinit the minigame each time it is called
	override public void InitMinigame()
	{
		// Set before base.InitMinigame so the base reads the boss start state as COUNTDOWN rather
		// than PLAYING.
		boss_playing_initial_state = StateType.COUNTDOWN; // boss default state to start PLAYING 
		
		base.InitMinigame(); // Recommended call on any child implementation
		
		// Only on boss mode we have to show the boss battle final results
		if (mgc.mostrar_resultados_final_boss && state != StateType.GAME_RESULT)
		{
			// The results screen takes priority over the countdown when the flag is raised, so the
			// player sees the boss battle totals first.
			SetState(StateType.GAME_RESULT); // Not countdown state on boss mode, so no need to wait boss battle result screen
			// Cleared here so the results screen is shown once and not again when a later minigame
			// starts.
			mgc.mostrar_resultados_final_boss = false; // Clear the flag to avoid execute results screen in another next minigames
		}
		
		minigameNameId = "mg12_name"; // Set the name of this minigame to show on several places
		
		// Initializing numbers and ordenados (ordered) arrays
		numbers = new int[8];
		ordenados = new int[8];
		SetButtonsContentType(Minigame_Button.ButtonContent.text); // Sets all the buttons to show text

		tiempoJugado = Time.time;
	}

	// Initializes the GAME, when we play a new serie of minigames
	override public void InitPartida()
	{
		base.InitPartida(); // Recommended call on any child implementation
		
		pantalla.minigame.text_central.SetText(string.Empty); // Clear the center text
	}

	// Core loop for managing the game, used mainly for states
	override public void Update()
	{
		base.Update(); // Execute all logic on base class always as update
		
		switch (state) // depending on the current state managed by update function
		{
			case StateType.COUNTDOWN:
				if (!waiting) // only will enter here when the waiting from base class is false, meaning we do not have any pause and the time
				{			  // to pass to continue got expired
					if (UnityEngine.PlayerPrefs.GetInt ("Megabrain_tutorial" + "_" + GameManager.game_profile, 0) == 0)
					{
						MasterAudio.StopAllOfSound("SFX_ANIM_COUNTDOWN");
						MasterAudio.StopAllOfSound("SFX_ANIM_TIMEUP");
					}
					ls.Show_PopUp("Megabrain_tutorial", true, true, 0.5f);

					// Counters are zeroed before Save_Vars_Boss so the saved boss state starts
					// from a clean score for the new series.
					hits = 0;
					misses = 0;
					rondaActual = 0;
					rondaReglas = 0;
					combo = 0;
					maxCombo = 0;
					tiempoJugado = Time.time;
					Save_Vars_Boss();
										
					// numButtonsLevel is indexed by difficultyLevel, so difficultyLevel must stay
					// inside that array.
					numButtons = this.numButtonsLevel[difficultyLevel];

					Wait( 3 ,StateType.PLAYING); // Wait for seconds, after will switch to playing state automatically
				}
				break;

			case StateType.PLAYING:
				if (!completedStateInit)
				{
					// Runs only while completedStateInit is false; the boss does not set it, so
					// the handover is left to Cambiar_Minijuego.
					mgc.Cambiar_Minijuego();
				}
				break;

			case StateType.ROUND_RESULT:
				if (!waiting)
				{
					if (isCorrect) // Si el jugador acertó, hemos de dar refuerzo positivo y seguir hasta que se agoten las preguntas o se llegue a
					{			   // que la duración de la partida espiro, que se pasará automáticamente a estado de GAME_RESULT
						pantalla.minigame.text_central.SetText(string.Empty);  // Hide the text of the solution in all cases
						Wait( lapseResultCorrect, StateType.PLAYING); // Wait results lapse, after will switch to playing state automatically depending on the result
					}
					else
						Wait( lapseResultError, StateType.PLAYING); // Wait results lapse, after will switch to playing state automatically depending on the result
				}
				break;

			case StateType.GAME_RESULT:
				if (!waiting) {
				}
				break;

			// Juego terminado, reiniciar o abandonar el flujo del juego.
			case StateType.END:
				if (!waiting) // solo entramos cuando tenemos la espera sin pausas, y ha expirado el tiempo que queriamos antes de acabar la partida
				{
					// Ending the boss leaves the minigame scene entirely and goes back to the
					// level selector.
					Application.LoadLevel("Level Selector");
				}
				break;
				
			default:
				break;
		}
	}

	override public void CheckIfCorrect(int id )
	{
		
	}

	virtual public void createNewQuestion()
	{
		
	}
	
	// Show the solution once the player fails
	override public void ShowSolution(bool show)
	{
		
	}

	virtual public void SetNumbers(UnityScript.Lang.Array newNumbers)
	{
	}

}
