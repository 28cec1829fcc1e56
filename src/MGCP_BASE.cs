/*
 * Base behaviour for a button-driven timed minigame, run as a per-frame state machine. Update
 * drives COUNTDOWN, SHOW_IMAGES/PLAYING, ROUND_RESULT, GAME_RESULT and END, with PAUSE parked on
 * top of whatever state was active. SetState and Wait share the waiting fields, so a pending
 * delayed transition is dropped whenever the state is changed directly. Subclasses fill in
 * CheckIfCorrect and ShowSolution and call SetState or Wait to move between rounds. In final-boss
 * runs the round counters are copied to and from the Minigame_Controller, so one game's progress
 * carries into the next scene. At game end, results go into the SaveGame_Manager save data, which
 * is then queued for upload.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

[System.Serializable]
public class MGCP_BASE : MonoBehaviour
{
	
	//Script del controlador del juego
	public Minigame_Controller mgc;
	
	//Script de la pantalla de carga
	public Loading_Screen ls;

	//Botones del Minijuego
	public Minigame_Button[] buttons;

	//Máximo número de botones que pondrá en pantalla el minijuego. (Será el número de botones el del nivel de dificultad mayor)
	public int maxButtons = 8;

	//Número de botones del nivel de dificultadd actual.	
	public int numButtons = 8;
	
	//Pantalla central
	public Control_Pantalla pantalla;

	//HUD inferior del juego
	public Minigame_HUD hud;

	//Estado del boss jugable
	public StateType boss_playing_initial_state; 

	//Variables de minijuego
	public string minigameNameId = "mg1_name";
	/// <summary>
	/// Index into the three-entry level tables below (numButtonsLevel, lapseRoundLevel,
	/// maxScoreLevel), so it must stay within 0 to 2.
	/// </summary>
	public int difficultyLevel;
	public string[] difficultyName;
	
	//Timer del miniujeo
	public Timer timerPrefab;
	public Timer timer;
	public Timer roundTimer;
	public Timer countDown;

	//Control de estado del minijuego
	public StateType state = StateType.COUNTDOWN;
	/// <summary>
	/// Set by the subclass when a PLAYING answer is right; read once when ROUND_RESULT is entered,
	/// to score the round.
	/// </summary>
	public bool isCorrect;
	/// <summary>
	/// While false, the SHOW_IMAGES/PLAYING branch of Update re-arms the round timer and buttons
	/// every frame. SetState resets it to false, and pausing saves and restores it.
	/// </summary>
	public bool completedStateInit;
	
	//Estado del minijuego anterior al cambiar a estado pausa
	public StateType pauseState = StateType.NULL;
	/// <summary>
	/// Copy of completedStateInit taken when pausing, so that resuming does not re-run or skip the
	/// state's setup.
	/// </summary>
	public bool pauseCompletedStateInit;

	//Largo de tiempo de ronda
	public int[] numButtonsLevel;
	/// <summary>
	/// Per-level score used as the HUD maximum. It is also the divisor in AddTimeBonus that turns
	/// hits into a progress fraction.
	/// </summary>
	public float[] maxScoreLevel;
	/// <summary>
	/// Upper edges of the hit-fraction bands in AddTimeBonus: at most 0.25, at most 0.5, at most
	/// 0.75, and above 0.75.
	/// </summary>
	public float[] difficultyPercentage;
	
	//Datos del juego
	public int score;
	public int combo;
	public int maxCombo;
	public float[] comboBonus;
	public int hits;
	public int misses;
	/// <summary>
	/// Holds Time.time when play starts and becomes the elapsed seconds only when GAME_RESULT
	/// subtracts it from the current time.
	/// </summary>
	public float tiempoJugado;
	public float time_bonus;
	public int rondaActual;
	/// <summary>
	/// Rule-round index. AddTimeBonus uses it to pick a row of the bonus table, so bonusMJ must
	/// have a row for rondaReglas + 1.
	/// </summary>
	public int rondaReglas;
	
	/// <summary>
	/// True while Wait is counting down. Several Update branches run their one-off setup only when
	/// this is false.
	/// </summary>
	protected bool waiting = false;
	protected float waitingStart;
	protected float waitingLapse;
	/// <summary>
	/// State applied by Update once the wait expires. NO_NEXT means the wait only delays and leads
	/// to no state change.
	/// </summary>
	protected StateType waitingNextState = StateType.NO_NEXT;
	
	//Para la intro del Minijuego
	public float[] lapseRoundLevel;
	//Para los resultados de cada jugada
	public float lapseResultCorrect = 0.5f;
	public float lapseResultError = 2f;
	
	//Para mostrar los resultados del juego.
	public float lapseGameResult = 5f;

	//Playlist activa
	public PlaylistController plc;
	public int actualBgTheme;
	public string actualPlayList;
	
	//Contador de tiempo restante
	public int last_call = 3;
	
	//Copia de seguridad para modo Boss
	public Sprite[] pause_icons;
	public Sprite[] sound_icons;
	public Sprite[] result_icons;
	public Sprite[] config_icons;
	
	//Retardo de pulsación del pause para no cambiar a BSO por error.
	public float last_pause_click = 0f;
	/// <summary>
	/// Minimum gap between pause clicks, kept next to last_pause_click, which PauseClicked stamps
	/// with Time.time.
	/// </summary>
	public float pause_click_delay = 0.1f;
	/// <summary>
	/// Mirrors the pause button's enabled flag. DisablePause sets both, and PauseClicked does
	/// nothing while it is true.
	/// </summary>
	public bool pause_disabled;

	//Variable para remapear el array de botones
	public int[] tabla_conversion_botones;

	//Skip frames
	public int frame_skip = 0;

	//Variable para informar al libro que se ha ganado el bonus de tiempo
	public bool got_time_bonus;

	//Variables de estadisticas para el libro
	public float reply_init_time = 0;
	/// <summary>
	/// One entry per round, in seconds rounded to hundredths. Missed rounds are stored as negative
	/// values.
	/// </summary>
	public List<float> reply_times;
	public List<int> rules_rounds;
	public List<int> correct_replies;
	/// <summary>
	/// Failure count above which TooManyRetries reports true when the player has received no help.
	/// The helped limit applies once minigame_ayudas is above zero.
	/// </summary>
	public int too_many_retries = 5;
	public int too_many_retries_helped = 2;

	//Variables modo infinito
	public float infinite_round_time;
	/// <summary>
	/// Factor applied to the infinite-mode round time after every correct answer. With 0.95, a 10 s
	/// round becomes 9.5 s, then 9.025 s.
	/// </summary>
	public float infinite_round_decrement = 0.95f;
	public bool infinite_new_record;
	public int infinite_last_record;
	/// <summary>
	/// Multiplier on the bonus table's first threshold to get the starting infinite-mode round
	/// time. For example, a 2 s threshold gives 14 s.
	/// </summary>
	public int infinite_round_time_multiplayer = 7;
	
	/// <summary>
	/// Finds the loading screen before InitMinigame runs, because the Android back-key handling and
	/// the menus rely on ls.
	/// </summary>
	public virtual void Start()
	{
		ls = (Loading_Screen)GameObject.Find("Camera Loading y PopUps").GetComponent(typeof(Loading_Screen));


		InitMinigame();
	}
	 
	public virtual void InitMinigame()
	{
		// Resets the result pauses to their defaults on every init, so values changed by a
		// previous game do not carry over when Replay re-initialises.
		lapseResultCorrect = 0.5f;
		lapseResultError = 2f;
		lapseGameResult = 5f;

		mgc = (Minigame_Controller)GameObject.Find("Minigame Controller").GetComponent(typeof(Minigame_Controller));
		pantalla = (Control_Pantalla)GameObject.Find("Contenedor Pantalla Central").GetComponent(typeof(Control_Pantalla));
		hud = (Minigame_HUD)GameObject.Find("Contenedor HUD").GetComponent(typeof(Minigame_HUD));
		plc = (PlaylistController)GameObject.Find("PlaylistController").GetComponent(typeof(PlaylistController));

		buttons = mgc.buttons;
		timer = mgc.timer;
		countDown = mgc.countDown;
		roundTimer = mgc.roundTimer;
		pause_icons = mgc.pause_icons;
		sound_icons = mgc.sound_icons;
		result_icons = mgc.result_icons;
		config_icons = mgc.config_icons;
		
		// The controller's difficulty selects one entry from each three-level table. Button counts
		// are 4, 6 or 8, always within maxButtons.
		difficultyLevel = mgc.difficulty;
		numButtonsLevel = new int[3] {4, 6, 8};
		numButtons = numButtonsLevel[difficultyLevel];
		difficultyPercentage = new float[3] {0.25f, 0.5f, 0.75f};
		comboBonus = new float[3] {0.25f, 0.5f, 0.75f};

		if (!mgc.is_final_boss)
		{
			// In a final-boss run the play start time is restored from the controller further
			// down, so the clock is not restarted here.
			tiempoJugado = Time.time;
		}

		// Rows 0 to 2 of tiemposMJ give the round length per difficulty and rows 3 to 5 the
		// maximum score, in the minigame's column.
		lapseRoundLevel = new float[3] {GameManager.tiemposMJ[0,GameManager.GetMGOrderedId()],GameManager.tiemposMJ[1,GameManager.GetMGOrderedId()],GameManager.tiemposMJ[2,GameManager.GetMGOrderedId()]};
		maxScoreLevel = new float[3] {GameManager.tiemposMJ[3,GameManager.GetMGOrderedId()],GameManager.tiemposMJ[4,GameManager.GetMGOrderedId()],GameManager.tiemposMJ[5,GameManager.GetMGOrderedId()]};


		// God mode and infinite mode override the table values. Infinite mode is checked last, so
		// its values win when both are set.
		if (GameManager.modoDios == true)
		{
			lapseRoundLevel = new float[3] {15f,15f,15f};
			maxScoreLevel = new float[3] {4f,4f,4f}; 
		}

		if (GameManager.infinityMode) {
			lapseRoundLevel = new float[3] {5f,7f,9f};
			maxScoreLevel = new float[3] {14f,15f,16f}; 
			infinite_round_time = GameManager.bonusMJ[difficultyLevel][1,GameManager.GetMGOrderedId()]*infinite_round_time_multiplayer;
			print ("Infinite mode " + infinite_round_time);
			infinite_new_record = false;

			hud.ShowBarraEnergia(false);
		}

		// Only on the last minigame in infinite mode is the starting round time pushed to the
		// controller, truncated to whole seconds.
		if ( GameManager.infinityMode && state == StateType.COUNTDOWN && 
		     GameManager.selectedMiniGameId == GameManager.num_minijuegos-1)
			 mgc.infinite_round_time = (int)infinite_round_time;

		tabla_conversion_botones= new int[8]{6,7,4,5,2,3,0,1};

		// All maxButtons slots are wired up, even when the level uses fewer. InitUI receives
		// numButtons so each slot can lay itself out for the current count.
		for (var i=0; i<maxButtons; i++)
		{
			buttons[i] = GameObject.Find("Contenedor_Boton_" + i).GetComponent<Minigame_Button>();
			buttons[i].SetTarget(this.transform.gameObject);
			buttons[i].Start();
			buttons[i].InitUI(i, numButtons);
		}

		plc.FadeToVolume(1f,1f);
		
		pantalla.minigame.Awake();

		// The boss branch restores counters and statistics saved by Save_Vars_Boss in the previous
		// scene instead of resetting them in InitPartida.
		if (mgc.is_final_boss) {
			//Si es el caso del Boss final, hay que recuperar valores del minijuego pa'atras.
			pantalla.results.ShowResults(false);

			//Retrieve Variables
			score = mgc.score;
			combo = mgc.combo;
			maxCombo = mgc.maxCombo;
			hits = mgc.hits;
			misses = mgc.misses;
			tiempoJugado = mgc.tiempoJugado;
			rondaActual = mgc.rondaActual;
			rondaReglas = mgc.rondaReglas;

			actualBgTheme = mgc.actualBgTheme;

			//Stats
			reply_init_time = mgc.reply_init_time;
			reply_times = mgc.reply_times;
			rules_rounds = mgc.rules_rounds;
			correct_replies = mgc.correct_replies;

			//Retrieve Infinite Mode Time
			infinite_round_time = mgc.infinite_round_time;
			print ("Infinite mode " + infinite_round_time);

			//Set new State
			if (GameManager.selectedMiniGameId != GameManager.num_minijuegos-1 && state == StateType.COUNTDOWN)
			{
				SetState(boss_playing_initial_state);
			}

			if (state == StateType.COUNTDOWN && GameManager.selectedMiniGameId ==  GameManager.num_minijuegos-1)
			{
				if (!mgc.mostrar_resultados_final_boss)
				InitBSO();
			}
		} else { 
			InitPartida();
		}
	}

	public virtual void InitPartida()
	{
		// InitBSO leaves the playlist at zero volume. The COUNTDOWN branch fades it back in when
		// the countdown reaches zero.
		InitBSO();

		pantalla.results.ShowResults(false);
		
		hits = 0;
		misses = 0;
		rondaActual = 0;
		rondaReglas = 0;
		combo = 0;
		maxCombo = 0;
		tiempoJugado = Time.time;
		
		//Statistics
		reply_init_time = 0;
		reply_times = new List<float>();
		rules_rounds = new List<int>();
		correct_replies = new List<int>();
		
		//Allow Pause
		DisablePause(false);
		
		// Queues a friends-score request and kicks the server communication queue so it is
		// processed.
		GameManager.server_com.cola.Add("GetFriendsScores");
		GameManager.server_com.Next_Communication();
		Tracker.trackEvent("Evento","Screen", ("Minigame_" + GameManager.selectedMiniGameId + "_" + GameManager.difficulty +"_" + GameManager.game_profile), 0);
	}

	public virtual void Update()
	{
		// On Android, Back closes the pause menu, leaves from the countdown or results screen, or
		// ends a running game. A game ended this way first gets its played-times counter
		// decremented, cancelling the increment made later in ShowMenuResults.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (state == StateType.PAUSE)
				{
					PauseClicked();
				}
				else if (state == StateType.GAME_RESULT || state == StateType.COUNTDOWN)
				{
					// If the loading canvas is open, Back only hides it; a second press loads the
					// level selector.
					if (ls.canvas.enabled == true)
					{
						ls.Hide();
					}
					else
					{
						ls.Show_Loading();
						Application.LoadLevel("Level Selector");
					}
				} else if (state != StateType.COUNTDOWN) {
					SaveGame_Manager.sg.minigame_played_times[GameManager.selectedMiniGameId, GameManager.difficulty] -= 1;
					TimeOut();
				}
			}
		}

		// Switches background music as time runs out. The two characters at index 7 of the clip
		// name mark the current section. Thresholds are 60%, 30% and 10% of the round length; with
		// a 60 s round they are 36 s, 18 s and 6 s.
		if (state == StateType.PLAYING  && !GameManager.infinityMode)
		{
			if (timer.GetTime() < 6*lapseRoundLevel[difficultyLevel]/10 && (plc.ActiveAudioSource.clip.name).Substring(7,2) == "_A")
			{
				actualBgTheme = 1;
				plc.PlayNextSong();
			}
			if (timer.GetTime() < 3*lapseRoundLevel[difficultyLevel]/10 && (plc.ActiveAudioSource.clip.name).Substring(7,2) == "_B")
			{
				actualBgTheme = 2;
				plc.PlayNextSong();
			}
			if (timer.GetTime() < 1*lapseRoundLevel[difficultyLevel]/10 && (plc.ActiveAudioSource.clip.name).Substring(7,2) == "_C")
			{
				actualBgTheme = 3;
				plc.PlayNextSong();
			}
		}
		
		
		
		//Espera y cambio de estado siguiente
		if (waiting)
		{
			// Once the wait expires, the boss case hands control to the next boss minigame and
			// disables this behaviour. Otherwise the screen is cleared and the queued state
			// applied.
			if (Time.time >(waitingStart + waitingLapse))
			{
				waitingStart = 0;
				waitingLapse = 0;
				waiting = false;

				if (mgc.is_final_boss && state == StateType.ROUND_RESULT && waitingNextState == boss_playing_initial_state && GameManager.selectedMiniGameId != GameManager.num_minijuegos-1) {
					Save_Vars_Boss();
					mgc.Cambiar_Minijuego();
					this.enabled = false;
					state = StateType.NO_NEXT;
				}
				else if (waitingNextState != StateType.NO_NEXT)
				{
					HideEverything();
					SetState(waitingNextState);
					waitingNextState = StateType.NO_NEXT;
				}
			}
		}


		if(state != StateType.SHOW_IMAGES && state != StateType.COUNTDOWN && state != StateType.GAME_RESULT)
			hud.SetCrono(timer.GetTime());

		// During the countdown the HUD clock animates. It reads 0 while playTime is at least 4 and
		// fills linearly between 4 and 2; at playTime 3 it shows (3-4)·(-1)/2 = half of the
		// maximum. Between 1 and 2 it is held full.
		if (state == StateType.COUNTDOWN || pauseState == StateType.COUNTDOWN)
		{
			if (countDown.playTime >= 4)
			{
				hud.SetCrono(0);
				timer.SetFixedTime(0);
			}

			if (countDown.playTime < 4 && countDown.playTime > 2)
				hud.SetCrono(hud.GetMaxTime() *((countDown.playTime - 4F) * (-1) /2F));
			
			if (countDown.playTime > 1 && countDown.playTime < 2)
				hud.SetCrono(hud.GetMaxTime());
     	}
		// Plays one warning sound per whole second below last_call while a round is live, counting
		// last_call down to 0 so each second sounds only once.
		if (timer.seconds < last_call && last_call > 0) {
			
			if (state == StateType.PLAYING ||state == StateType.ROUND_RESULT) {
				MasterAudio.PlaySound("SFX_TIMEOUT");
				last_call--;
			}
		}

		switch (state)
		{
			case StateType.PAUSE:
				break;
			case StateType.COUNTDOWN:
				// Setup runs on every frame where no wait is pending. While a wait is pending, the
				// else branch only updates the countdown digits.
				if (!waiting) {
					//State COUNTDOWN
					pantalla.Clear();
					
					string energy_init = null;
					float en = 0;

					//Check if player is in the state previous to boss
					if (GameManager.selectedMiniGameId == SaveGame_Manager.sg.ultimo_minijuego && GameManager.difficulty == SaveGame_Manager.sg.ultimo_dificultad) {
						
						if (SaveGame_Manager.sg.ultimo_energia > 0) {
							en = SaveGame_Manager.sg.ultimo_energia;
							energy_init = (en*100).ToString("F0");
						} else {
							en = SaveGame_Manager.sg.minigame_energia[GameManager.selectedMiniGameId,GameManager.difficulty];
							energy_init = (en*100).ToString("F0");
						}

					} else {

						en = SaveGame_Manager.sg.minigame_energia[GameManager.selectedMiniGameId,GameManager.difficulty];
						energy_init = (en*100).ToString("F0");
					}

					pantalla.results.charge_init = en;

					if (!GameManager.infinityMode)
						pantalla.countdown.SetGameInfo(TextManager.GetText(minigameNameId), TextManager.GetText("Difficulty_" + GameManager.difficulty), energy_init);
					else pantalla.countdown.SetGameInfoInfinityMode(TextManager.GetText(minigameNameId), TextManager.GetText("Infinite_mode"), SaveGame_Manager.sg.minigame_infinite_record[GameManager.selectedMiniGameId,GameManager.difficulty].ToString());
					
					StartButtons();
					hud.Start();
					
					score = 0;
					
					SetButtonsState(Minigame_Button.ButtonStates.inactive);
					
					hud.SetScore(score);
					
					countDown.StartTime();
					countDown.CountdownTimer();
					countDown.AddToTime(3.9f); // 0.1f little fix :P

					timer.StartTime();
					timer.CountdownTimer();
					
					if (!GameManager.infinityMode) {

						if (GameManager.tiempoExtra == true)
						{
							GameManager.sgm.Retrieve();
							// The game timer gets the round length plus 2.9 s to cover the
							// countdown. One-off extra time is added and then cleared from the
							// save data, so it applies to a single game only.
							timer.AddToTime (lapseRoundLevel[difficultyLevel]+2.9f + SaveGame_Manager.sg.extra_time);
							hud.InitUI(lapseRoundLevel[difficultyLevel] + SaveGame_Manager.sg.extra_time, (int)maxScoreLevel[difficultyLevel]);
							SaveGame_Manager.sg.extra_time = 0;
							GameManager.sgm.Store();
							GameManager.tiempoExtra = false;
							
						} else {
							timer.AddToTime (lapseRoundLevel[difficultyLevel]+2.9f);
							hud.InitUI(lapseRoundLevel[difficultyLevel], (int)maxScoreLevel[difficultyLevel]);

						}
						
					} else {
						print("Add To Timer " + infinite_round_time);
						timer.AddToTime (infinite_round_time + 2.9f); //+2.9fmas que el anterior
						hud.InitUI(infinite_round_time, (int)maxScoreLevel[difficultyLevel]);
					}

					
					// Sonidos fijos del countdown.
					MasterAudio.PlaySound("SFX_ANIM_COUNTDOWN", 1f, null, 1f, null, false, false);
					MasterAudio.PlaySound("SFX_ANIM_TIMEUP");
					
					
					timer.SetFixedTime(0);
					pantalla.ShowState(state, true);
				}
				else
				{
					pantalla.countdown.SetCountdown((int)countDown.GetSeconds());
					
					if (countDown.GetSeconds() == 0)
					{
						
						plc.RestartPlaylist();
						actualBgTheme = 0;
						plc.FadeToVolume(1f, 1f);
					}
				}
				break;
				
				
			case StateType.SHOW_IMAGES:
			case StateType.PLAYING:
				// Clears the round-result combo texts when showing images without a pending wait.
				if (state == StateType.SHOW_IMAGES && !waiting) {
					pantalla.roundResults.combo.SetText(TextManager.GetText(""));
					pantalla.roundResults.combo_value.SetText("");
				}

				if (completedStateInit == false)
				{
					// Resumes the game clock if it was stopped, then starts a new reply
					// measurement from this frame.
					if (timer.playTimeEnabled == false)
					{
						timer.ContinueDownFromStopTime();
					}
					
					roundTimer.StartTime();
					reply_init_time = Time.time;
					isCorrect = false;
					SetButtonsState(Minigame_Button.ButtonStates.active);
				}
				break;
				
				
			case StateType.ROUND_RESULT:
				if (!waiting) {

					// Stores the reply time rounded to hundredths and negates it for a miss; for
					// example, 1.234 s becomes 1.23 or -1.23.
					reply_times.Add(Mathf.Round((Time.time - reply_init_time)*100)/100);
					print("Reply Time " + reply_times[reply_times.Count-1]);
					if (!isCorrect)
						reply_times[reply_times.Count-1] = reply_times[reply_times.Count-1]*(-1);

					rules_rounds.Add(rondaReglas);
					correct_replies.Add(isCorrect ? 1 : 0);

					if (isCorrect) { //Ronda correcta
						
						// hits is incremented before AddTimeBonus runs, so the bonus band is
						// chosen using the count that includes this answer.
						rondaActual++;
						
						hud.SetScore(++score);

						hits++;
						combo++;

						if (AddTimeBonus()) {
							MasterAudio.PlaySound("SFX_BONUS");
							pantalla.roundResults.combo.SetText(TextManager.GetText("Time_bonus"));
							pantalla.roundResults.combo_value.SetText("+" + time_bonus);
							maxCombo++;
						} else {
							pantalla.roundResults.combo.SetText("");
							pantalla.roundResults.combo_value.SetText("");
						}

						
						pantalla.ShowState(state, true);

						if (GameManager.infinityMode) {
							// In infinite mode each correct answer shrinks the round time. The
							// timer is then moved by the difference so that the time left equals
							// the new round time.
							infinite_round_time *= infinite_round_decrement; //Decrement over time
							
							timer.AddToTime (infinite_round_time - timer.GetTime());

							print("Timer " + timer.GetTime() + " Add " + infinite_round_time);
						}
					} else { //Ronda incorrecta
						
						pantalla.roundResults.combo.SetText("");
						pantalla.roundResults.combo_value.SetText("");

						misses++;
						combo = 0;

						ShowSolution(true);
						
						// In infinite mode any miss ends the game, a little before the error pause
						// would elapse.
						if (GameManager.infinityMode)
							Invoke("TimeOut", lapseResultError - 0.05f);	//Janky fix to put wait before time out on infinite mode. Good on difficulty and stats.
						
					}
				}
				break;
				
				
			case StateType.GAME_RESULT:
				// Runs once: the Wait at the end leaves waiting set, so this block is skipped on
				// later frames.
				if (!waiting) {
					var save = false;
					//State RESULTS
					DisablePause(true);


					plc.FadeToVolume(0, 1f);
					
					//New values in battery
					
					GameManager.sgm.Retrieve();

					hud.SetCrono(0);

					if (!GameManager.infinityMode) { //Not infinite
						
						CheckDesbloqueos();
						
						// Energy is recorded only if it beats both the stored per-minigame value
						// and the saved last energy, and doing so resets the failure count.
						// Otherwise the failure count increases. Either way the save is stored in
						// normal mode.
						if ((SaveGame_Manager.sg.minigame_energia[GameManager.selectedMiniGameId,GameManager.difficulty] < hud.barra_energia.fillAmount) && (SaveGame_Manager.sg.ultimo_energia < hud.barra_energia.fillAmount)) {
							SaveGame_Manager.sg.ultimo_energia = UnityEngine.Mathf.Round(hud.barra_energia.fillAmount*1000)/1000f;
							
							SaveGame_Manager.sg.minigame_fallos[GameManager.selectedMiniGameId, GameManager.difficulty] = 0;
							save = true;
							
						} else {
							SaveGame_Manager.sg.minigame_fallos[GameManager.selectedMiniGameId, GameManager.difficulty] += 1;
							save = true;

						}
						
						if (SaveGame_Manager.sg.minigame_aciertos[GameManager.selectedMiniGameId, GameManager.difficulty] < hits) {
							SaveGame_Manager.sg.minigame_aciertos[GameManager.selectedMiniGameId, GameManager.difficulty] = hits;
							save = true;
						}
						
						
						if (SaveGame_Manager.sg.minigame_max_combo[GameManager.selectedMiniGameId, GameManager.difficulty] < maxCombo) {
							SaveGame_Manager.sg.minigame_max_combo[GameManager.selectedMiniGameId, GameManager.difficulty] = maxCombo;
							
							GameManager.gestor_eventos.Check_Time_Bonus_Achievements(maxCombo);
							save = true;
						}
						
					}
					else //Infinite
					{
						//hits => numero de respuestas correctas infinity mode

						infinite_last_record = SaveGame_Manager.sg.minigame_infinite_record[GameManager.selectedMiniGameId,GameManager.difficulty];
						
						if (SaveGame_Manager.sg.minigame_infinite_record[GameManager.selectedMiniGameId,GameManager.difficulty] < hits)
						{
							SaveGame_Manager.sg.minigame_infinite_record[GameManager.selectedMiniGameId,GameManager.difficulty] = hits;
							GameManager.gestor_eventos.Check_Infinite_Points_Achievements(hits);

							infinite_new_record = true;
							save = true;
						}
							
					}
					
					
					// After a save, the total score from the event manager is posted to the
					// platform leaderboard for logged-in adult profiles. Stats and save-game
					// uploads are flagged in PlayerPrefs and queued.
					if (save == true)
					{
						GameManager.sgm.Store();


						int puntuacion = GameManager.gestor_eventos.Contar("Puntos");
						print("Puntos " + puntuacion);

						if ((GameServicesBase.isLoggedGames() )&&(GameManager.game_profile=="Adult"))
						{
							if (Application.platform == RuntimePlatform.Android) {
								GameServicesBase.sendScore(puntuacion,"YOUR_ANDROID_LEADERBOARD_ID");
							}
							else if (Application.platform == RuntimePlatform.IPhonePlayer) {                        
							    GameServicesBase.sendScore(puntuacion,"YOUR_IOS_LEADERBOARD_ID");
							}
						}
						PlayerPrefs.SetInt("Send_Stats",1);
						PlayerPrefs.SetInt("Send_Savegame",1);
						GameManager.server_com.cola.Add("SendStats");	
						GameManager.server_com.cola.Add("SendSaveGame");	
						GameManager.server_com.Next_Communication();
						
					}
					
					// Converts the stored start time into the elapsed play time.
					tiempoJugado = Time.time - tiempoJugado;

					print("Tiempo Jugado: " + tiempoJugado);
					
					ClearButtons();
					pantalla.ShowState(state, true);
					
					timer.ResetTime();
					countDown.ResetTime();
					
					// The result image gets the energy fraction in normal mode and the new-record
					// flag in infinite mode.
					if (!GameManager.infinityMode)
						pantalla.results.Mostrar_Result_Image(true, GameManager.selectedMiniGameId, hud.barra_energia.fillAmount);
					else pantalla.results.Mostrar_Result_Image(true, GameManager.selectedMiniGameId, infinite_new_record);

					// Results appear after 3 s. ShowResults then schedules the menu after a
					// further 2.5 s.
					Invoke("ShowResults", 3);
					
					Wait(1500000, StateType.END);
				}
				break;
				
			case StateType.END:
				if (!waiting) {
				}
				break;
				
			default:
				break;
				
		}
		
	}

	/// <summary>
	/// Unlocks only when the energy bar beats the stored energy. From difficulty 0 with at least
	/// half energy, difficulty 1 opens. From difficulty 1, difficulty 2 and the next minigame's
	/// difficulty 0 open.
	/// </summary>
	public virtual void CheckDesbloqueos() {
		if (hud.barra_energia.fillAmount > SaveGame_Manager.sg.minigame_energia[GameManager.selectedMiniGameId,GameManager.difficulty]) {
			if ((GameManager.difficulty == 0)  && (hud.barra_energia.fillAmount >= 0.5f)) {
				//Desbloquear dificultad 2º-Nivel de lo visto;
				DesbloquearMinijuego(GameManager.selectedMiniGameId, 1);
			}
			
			if ((GameManager.difficulty == 1) && (hud.barra_energia.fillAmount >= 0.5f)) {
				//Desbloquear dificultad 3º-Nivel de lo visto y el minijuego siguiente;
				DesbloquearMinijuego(GameManager.selectedMiniGameId, 2);
				DesbloquearMinijuego(GameManager.selectedMiniGameId+1, 0);
			}
			
		}
	}

	//Funcion que habilitará los minijuegos bloqueados según cumplamos las condiciones.
	public virtual void DesbloquearMinijuego(int id, int diff) {
		// Only entries at -1 are changed, to -10, so repeated calls leave already unlocked or
		// played entries alone. Ids past the last minigame are ignored.
		if ((id < GameManager.num_minijuegos) && (SaveGame_Manager.sg.minigame_energia[id, diff] == -1))
			SaveGame_Manager.sg.minigame_energia[id, diff] = -10;
	}

	/// <summary>
	/// Toggles pause on pauseState. Pausing mutes the minigame bus and playlist and sets timeScale
	/// near zero, so Invoke and Time.time-based waits almost stop. The current state is then stored
	/// and replaced by PAUSE. Resuming reverses each step and restores the saved state and init
	/// flag.
	/// </summary>
	public virtual void PauseClicked() {
		MasterAudio.PlaySound("SFX_BUTTON_PAUSE", 1f, null, 0f, null, false, false);
		
		if (!pause_disabled)
		{
			last_pause_click = Time.time;
			
			if (pauseState == StateType.NULL)
			{
				MasterAudio.FadeBusToVolume("Minigame Base",0,1f,delegate {});
				plc.FadeToVolume(0,1f,delegate {});
				MasterAudio.PlaySound3DAtTransform("COMBO03_A", transform, 2f);
				Time.timeScale = 0.0000001F;
				
				PauseButtons(true);
				ShowMenuPause(true);
				
				pantalla.ShowState(state, false);
				pauseState = state;
				pauseCompletedStateInit = completedStateInit;
				state = StateType.PAUSE;
				
				pantalla.ShowState(state, true);
				pantalla.pause.SetText(TextManager.GetText("Pause"), TextManager.GetText("Select_Option"));
				
				hud.Pause(true);
				
				if (SaveGame_Manager.sg.payed_version == 0) {
					InterstitialManager.showInterstitial(InterstitialManager.KeyPoint.TRANSICION_MINIJUEGO_OPCION);
				}


				Tracker.trackEvent("Evento","Screen", "Pause", 0);


			}
			else
			{
				MasterAudio.FadeBusToVolume("Minigame Base",1f,1f,delegate {});
				plc.FadeToVolume(1f,1f,delegate {});
				MasterAudio.StopSoundGroupOfTransform(transform, "COMBO03_A");
				
				
				PauseButtons(false);
				ShowMenuPause(false);
				pantalla.pause.SetText("", "");
				
				
				pantalla.ShowState(state, false);
				state = pauseState;
				pantalla.ShowState(state, true);
				
				pauseState = StateType.NULL;
				completedStateInit = pauseCompletedStateInit;
				
				hud.Pause(false);
				
				Time.timeScale = 1.0f;
			}
		}
	}
	
	/// <summary>
	/// Hides or shows the pause button together with setting the flag that blocks PauseClicked.
	/// </summary>
	public virtual void DisablePause(bool disable)
	{
		hud.pause_on.enabled = disable;
		pause_disabled = disable;
	}
	
	/// <summary>
	/// The pause menu borrows the game buttons. Buttons 0 to 2 show the pause icons, button 3 shows
	/// the sound icon matching Sound_ON, and buttons 4 to 7 are cleared. PauseMenuClicked uses the
	/// same ids.
	/// </summary>
	public virtual void ShowMenuPause(bool show)
	{
		if (show == true)
		{
				int i = 0;
				while (i <= 2) {
					buttons[i].ShowIcon(pause_icons[i]);
					buttons[i].SetState(Minigame_Button.ButtonStates.active);
				i++;
				}
				if (PlayerPrefs.GetInt("Sound_ON", 0) == 1)
					buttons[3].ShowIcon(sound_icons[1]);
				else
					buttons[3].ShowIcon(sound_icons[0]);
				
			buttons[3].SetState(Minigame_Button.ButtonStates.active);
			
			for (i = 4; i <= 7; i++) {
				buttons[i].Clear();
			}

		}
	}
	
	/// <summary>
	/// Counts the game as played, then may offer a video when TooManyRetries holds in normal mode.
	/// It then lays out the four result buttons that ResultsMenuClicked handles.
	/// </summary>
	public virtual void ShowMenuResults() {
		GameManager.sgm.Retrieve();
		SaveGame_Manager.sg.minigame_played_times[GameManager.selectedMiniGameId, GameManager.difficulty] += 1;
		GameManager.sgm.Store();
		
		GameManager.gestor_eventos.Check_Games_Played_Achievements();

		if (!GameManager.infinityMode) {
			if (TooManyRetries()){
				print("isAwardedVideoAvailableJS");
				GameObject.Find("JSVideos").GetComponent<JSVideos>().SeeVideo();
			}
		} 
		
		
		for (var i = 0; i <= 3; i++) {
				// Button 2 is the social share option and is cleared for non-adult profiles.
				if ((GameManager.game_profile != "Adult") && (i == 2)) {
					buttons[i].Clear();
				} else {
					buttons[i].ShowIcon(result_icons[i]);
					buttons[i].SetState(Minigame_Button.ButtonStates.active);
				}
		}
		for (var i = 4; i <= 7; i++) {
			buttons[i].Clear();
		}
		
		Invoke("ShowInterstitialResults",1);
	}
	
	/// <summary>
	/// Normal mode animates answers and energy from the HUD into the results panel. Infinite mode
	/// shows hits against the previous record. Both then schedule the results menu after 2.5 s.
	/// </summary>
	public virtual void ShowResults() {
		if (!GameManager.infinityMode) {
			
			pantalla.results.ShowResults(true);
			pantalla.results.Mostrar_Result_Image(false, GameManager.selectedMiniGameId, hud.barra_energia.fillAmount);
			pantalla.results.SetText(TextManager.GetText("Correct_answers"), TextManager.GetText("Bonus_combos"), TextManager.GetText("Brain_energy"));
			
			pantalla.results.InitValues();
			
			hud.lerping_speed = 1.2f;
			pantalla.results.lerping_speed = 1.2f;
			
			pantalla.results.ChargeAnswers(score, maxCombo, 0.5f);
			hud.EmptyAnswers(0.5f);
			//Charge BrainEnergy
			pantalla.results.ChargeBattery(hud.barra_energia.fillAmount, 1.5f);
			hud.EmptyEnergy(1.5f);
			
			Invoke("ShowMenuResults", 2.5f);
			
			
		} else {
			
			pantalla.results.SetTextInfiniteMode(hits, infinite_last_record, infinite_new_record);
			
			pantalla.results.Mostrar_Result_Image(false, GameManager.selectedMiniGameId, infinite_new_record);
			
			Invoke("ShowMenuResults", 2.5f);
		}

		
		// Analytics report infinite mode as difficulty 3.
		int showDiff = GameManager.difficulty;

		//Infinite Mode
		if (GameManager.infinityMode)
			showDiff = 3;
		
		Tracker.trackEvent("Evento","Screen", "Results_" + GameManager.selectedMiniGameId + "_" + showDiff +"_" + GameManager.game_profile, 0);
		
		Tracker.trackEvent("Dificultad","Results", "FastCombo_" + GameManager.selectedMiniGameId + "_" + showDiff +"_" + GameManager.game_profile, maxCombo);
		Tracker.trackEvent("Dificultad","Results", "Aciertos_" + GameManager.selectedMiniGameId + "_" + showDiff +"_" + GameManager.game_profile, hits);
		
	}
	
	public virtual void ShowInterstitialResults(){
		if (SaveGame_Manager.sg.payed_version == 0) {
			InterstitialManager.showInterstitial(InterstitialManager.KeyPoint.FIN_PARTIDA_MINIJUEGO);
		}
		
	}
	
	/// <summary>
	/// Arms a delayed transition. Update applies nextState once Time.time passes waitingStart +
	/// lapse. A later SetState call cancels it.
	/// </summary>
	public virtual void Wait(float lapse, StateType nextState) {
		waitingStart = Time.time;
		waitingLapse = lapse;
		waiting = true;
		waitingNextState = nextState;
	}
	
	public virtual void Wait(float lapse) {
		waitingStart = Time.time;
		waitingLapse = lapse;
		waiting = true;
		waitingNextState = StateType.NO_NEXT;
	}
	
	/// <summary>
	/// Presses on inactive buttons are ignored; active ones go to the handler for the current
	/// state.
	/// </summary>
	public virtual void ButtonPressed(int id) {
		//If Button is active
		if (buttons[id].is_active == true)
		{
			switch (state)
			{
				case StateType.PAUSE:
					PauseMenuClicked(id);
					break;
					
				case StateType.COUNTDOWN:
					break;
					
				case StateType.PLAYING:
					CheckIfCorrect(id);
					break;
					
				case StateType.ROUND_RESULT:
					break;
					
				case StateType.GAME_RESULT:
					ResultsMenuClicked(id);
					break;
					
				case StateType.END:
					break;			
					
				default:
					break;
					
			}
			
		}
	}

	//Por si el botón tiene que reaccionar al dedo levantado tb. 
	public virtual void ButtonReleased(int id) {
	}
	
	//Comprueba si el botón pulsado tiene la respuesta correcta y reacciona
	public virtual void CheckIfCorrect(int id) { }
	
	/// <summary>
	/// Id 0 replays: outside infinite mode it records a failure, then unpauses before handing off
	/// to the controller and disabling this behaviour. Id 2 restores timeScale before loading the
	/// menu, since the scene change skips PauseClicked. Id 3 toggles sound and updates the icon.
	/// </summary>
	public virtual void PauseMenuClicked(int id) {
		switch (id)
		{
			case 0:
				GameManager.sgm.Retrieve();
				if (!GameManager.infinityMode)
					SaveGame_Manager.sg.minigame_fallos[GameManager.selectedMiniGameId, GameManager.difficulty] += 1;
				GameManager.sgm.Store();
				
				PauseClicked();
				mgc.Replay_Minijuego();
				SendPartidaCancelada("Replay");
				this.enabled = false;
				break;
			case 1:
				//Continuar
				PauseClicked();
				break;
			case 2:
				//Salir Al Menu
				Time.timeScale = 1.0F;
				
				ls.Show_Loading();

				SendPartidaCancelada("Cancel");

				StartCoroutine(GameManager.LoadScene("Level Selector"));
				break;
			case 3:
				//Switch audio
				if (GameManager.SwitchSound())
					buttons[3].ShowIcon(sound_icons[1]);
				else buttons[3].ShowIcon(sound_icons[0]);
				
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Id 2 shares to Facebook: it logs in first if needed, and only the already-logged-in path
	/// opens the share options.
	/// </summary>
	public virtual void ResultsMenuClicked(int id) {
		switch (id)
		{
			case 0:
				mgc.Replay_Minijuego();
				this.enabled = false;
				break;
			case 1:
				//Salir Al Menu
				
				ls.Show_Loading();
				StartCoroutine(GameManager.LoadScene("Level Selector"));
				
				break;
			case 2:
					FacebookController fc = GameObject.Find("Social Media Controller").GetComponent<FacebookController>();
					if (FB.IsLoggedIn == false)
					{
						fc.Login();
						crearFbPost();
					}
					else
					{
						crearFbPost();
						ls.ShowFacebookOptionsResults();
					}
				break;
			case 3:
				ls.Show_Loading();
				StartCoroutine(GameManager.LoadScene("Stats"));
				break;
			default:
				break;

		}
	}
	
	/// <summary>
	/// Builds the share post from localised texts. It uses this run's difficulty label (or the
	/// infinite-mode label), the minigame name key and the hit count, with an image chosen by
	/// minigame id plus 10.
	/// </summary>
	public virtual void crearFbPost()
	{
		string difficulty;
		if (!GameManager.infinityMode)
			difficulty = TextManager.GetText("Difficulty_" + GameManager.difficulty);
		else difficulty = TextManager.GetText("Infinite_mode");

		string post_title = TextManager.GetText("Post_title2");
		string post_text = TextManager.GetText("Post_text2") + " " + TextManager.GetText("mg" + GameManager.idNombresMinigame[GameManager.selectedMiniGameId] + "_name") + " " + difficulty + " " + hits + " " + TextManager.GetText("Correct_answers");
		string post_description = "";
		string post_image  = "http://studio.example/images/brain_aliens_logos/" + (GameManager.selectedMiniGameId + 10) + "_Brain_Aliens_EI_Achievement_Icon.png";
		print(post_title  + "\n" + post_text + "\n"  + post_description + "\n" + post_image);
		ls.PrepareFbPost(post_title, post_text, post_description, post_image);
		
	}
	
	/// <summary>
	/// Row 0 of bonusMJ for this minigame selects the rule. With 0 the threshold row (1 to 4)
	/// depends on the band of hits / maxScoreLevel. With 1 the row is rondaReglas + 1. With 2 row 1
	/// is always used. A reply faster than the threshold earns 80% of it; for example, a 2 s
	/// threshold and a 1.5 s reply give 1.6 s.
	/// </summary>
	public virtual bool AddTimeBonus() {
		time_bonus = 0;
		if (GameManager.bonusMJ[difficultyLevel][0, GameManager.GetMGOrderedId()] == 0) {
			print("Time Bonus Dificultad");
			float hitsPercentage = (hits) / maxScoreLevel[difficultyLevel];
			
			if ((hitsPercentage <= difficultyPercentage[0]) && (reply_times[reply_times.Count-1] < GameManager.bonusMJ[difficultyLevel][1, GameManager.GetMGOrderedId()])) {
				time_bonus = GameManager.bonusMJ[difficultyLevel][1, GameManager.GetMGOrderedId()]*0.8f;
			}
			
			if ((hitsPercentage > difficultyPercentage[0]) && (hitsPercentage <= difficultyPercentage[1]) && (reply_times[reply_times.Count-1] < GameManager.bonusMJ[difficultyLevel][2, GameManager.GetMGOrderedId()])) {
				time_bonus = GameManager.bonusMJ[difficultyLevel][2, GameManager.GetMGOrderedId()]*0.8f;
			}
			
			if ((hitsPercentage > difficultyPercentage[1]) && (hitsPercentage <= difficultyPercentage[2]) && (reply_times[reply_times.Count-1] < GameManager.bonusMJ[difficultyLevel][3, GameManager.GetMGOrderedId()])) {
				time_bonus = GameManager.bonusMJ[difficultyLevel][3, GameManager.GetMGOrderedId()]*0.8f;
			}
			
			if ((hitsPercentage > difficultyPercentage[2]) && (reply_times[reply_times.Count-1] < GameManager.bonusMJ[difficultyLevel][4, GameManager.GetMGOrderedId()])) {
				time_bonus = GameManager.bonusMJ[difficultyLevel][4, GameManager.GetMGOrderedId()]*0.8f;
			}
			
		}
		
		if (GameManager.bonusMJ[difficultyLevel][0, GameManager.GetMGOrderedId()] == 1) {
			print("Time Bonus Ronda");
			if (reply_times[reply_times.Count-1] < GameManager.bonusMJ[difficultyLevel][rondaReglas + 1, GameManager.GetMGOrderedId()]) {
				time_bonus = GameManager.bonusMJ[difficultyLevel][rondaReglas + 1, GameManager.GetMGOrderedId()]*0.8f;
				print("BONUS RR " + rondaReglas + " MJ " + GameManager.GetMGOrderedId() + " TR " + reply_times[reply_times.Count-1] + " < TB " + GameManager.bonusMJ[difficultyLevel][rondaReglas+1,GameManager.GetMGOrderedId()]);
			} else print("NO BONUS RR " + rondaReglas + " MJ " + GameManager.GetMGOrderedId() + " TR " + reply_times[reply_times.Count-1] + " >= TB " + GameManager.bonusMJ[difficultyLevel][rondaReglas+1,GameManager.GetMGOrderedId()]);
			
		}
		
		if (GameManager.bonusMJ[difficultyLevel][0, GameManager.GetMGOrderedId()] == 2) {
			print("Time Bonus Fijo");
			if (reply_times[reply_times.Count-1] < GameManager.bonusMJ[difficultyLevel][1, GameManager.GetMGOrderedId()]) {
				time_bonus = GameManager.bonusMJ[difficultyLevel][1, GameManager.GetMGOrderedId()]*0.8f;
			}
			
		}
		
		if (time_bonus > 0) {
			// The unrounded bonus goes on the timer. Only the displayed value is rounded to
			// tenths, so 1.64 shows as 1.6.
			timer.AddToTime(time_bonus);
			time_bonus = Mathf.Round(time_bonus*10)/10;

			// Resets the timeout warning counter, capped at 3, so warnings can sound again after
			// time was added.
			last_call = Mathf.Min(Mathf.FloorToInt(timer.seconds + roundTimer.playTime * time_bonus),3);

			return true;
		}
		else return false;
	}

	/// <summary>
	/// True when stored energy is in [0, 1) and failures exceed 5 without help or 2 with help. With
	/// no help, six failures are needed.
	/// </summary>
	public virtual bool TooManyRetries() {
		print("TooMany? " + SaveGame_Manager.sg.minigame_fallos[GameManager.selectedMiniGameId, GameManager.difficulty]);
		if ((SaveGame_Manager.sg.minigame_energia[GameManager.selectedMiniGameId, GameManager.difficulty] < 1f) &&
				(SaveGame_Manager.sg.minigame_energia[GameManager.selectedMiniGameId, GameManager.difficulty] >= 0) &&
				( ((SaveGame_Manager.sg.minigame_ayudas[GameManager.selectedMiniGameId, GameManager.difficulty] == 0) && (SaveGame_Manager.sg.minigame_fallos[GameManager.selectedMiniGameId, GameManager.difficulty] > too_many_retries) ) ||
				  ( (SaveGame_Manager.sg.minigame_ayudas[GameManager.selectedMiniGameId, GameManager.difficulty] > 0) && (SaveGame_Manager.sg.minigame_fallos[GameManager.selectedMiniGameId, GameManager.difficulty] > too_many_retries_helped) ) ) ) {
			return true;
			} else return false;
	}

	public virtual void ShowSolution(bool show) {}
	
	//TimeOut State
	public virtual void TimeOut() {
		
		// Guards against re-entering GAME_RESULT, which would rerun the results setup.
		if (state != StateType.GAME_RESULT)
			SetState(StateType.GAME_RESULT);
		
	}
	
	/// <summary>
	/// Clears any pending Wait before switching. In a boss run without final results, entering
	/// GAME_RESULT instead saves the counters, hands over to the controller and disables this
	/// behaviour; the state is still assigned afterwards.
	/// </summary>
	public virtual void SetState(StateType newState) {
		waitingStart = 0;
		waitingLapse = 0;
		waiting = false;
		waitingNextState = StateType.NO_NEXT;


		if (mgc.is_final_boss && newState == StateType.GAME_RESULT && mgc.mostrar_resultados_final_boss == false) {
			print ("final");
			Save_Vars_Boss();
			mgc.CambiarMinijuegoResultadosBoss();
			this.enabled = false;
		} 

		state = newState;
		completedStateInit = false;
	}
	
	public virtual void Pause() {}
	public virtual void Unpause() {}

	/// <summary>
	/// The loops over maxButtons reach every slot, including those unused at this level. The
	/// content and icon loops below only reach the first numButtons.
	/// </summary>
	public virtual void SetButtonsState(Minigame_Button.ButtonStates state) {
		for (var i=0; i<maxButtons; i++)
		{
			buttons[i].SetState(state);
		}
	}
	
	public virtual void SetButtonsStateIf(Minigame_Button.ButtonStates ifState, Minigame_Button.ButtonStates newState)
	{
		for (var i=0; i<maxButtons; i++)
		{
			buttons[i].SetStateIf(ifState, newState);
		}
	}
	
	public virtual void PauseButtons(bool pause)
	{
		for (var i=0; i<maxButtons; i++)
		{
			buttons[i].Pause(pause);
		}
	}
	
	public virtual void SetButtonsContentType(Minigame_Button.ButtonContent content_type)
	{
		for (var i=0; i<numButtons; i++)
		{
			buttons[i].SetContentType(content_type);
		}
	}
	
	/// <summary>
	/// icons must hold at least numButtons sprites.
	/// </summary>
	public virtual void SetButtonsIcons(Sprite[] icons)
	{
		for (var i=0; i<numButtons; i++)
		{
			buttons[i].ShowIcon(icons[i]);
		}
	}
	
	public virtual void ClearButtons()
	{
		for (var i=0; i<maxButtons; i++)
		{
			buttons[i].Clear();
		}
	}
	
	public virtual void StartButtons()
	{
		for (var i=0; i<maxButtons; i++)
		{
			buttons[i].Start();
		}
	}
	
	public virtual void HideEverything()
	{
		ClearButtons();
		pantalla.Clear();
	}
	
	public virtual void PopUp_Clicked() {
		Time.timeScale = 1.0F;
	}

	//Guarda variables al pasar de Boss 4 BossFinal
	public virtual void Save_Vars_Boss() {
		mgc.score = score;
		mgc.combo = combo;
		mgc.maxCombo = maxCombo;
		mgc.hits = hits;
		mgc.misses = misses;
		mgc.tiempoJugado = tiempoJugado;
		mgc.rondaActual = rondaActual;
		mgc.rondaReglas = rondaReglas;

		mgc.actualBgTheme = actualBgTheme;

		mgc.reply_init_time = reply_init_time;
		mgc.reply_times = reply_times;
		mgc.rules_rounds = rules_rounds;
		mgc.correct_replies = correct_replies;

		mgc.infinite_round_time = (int)infinite_round_time;
	}
	
	public virtual void InitBSO()
	{
			print("BSO");

			// Resets the scene's bus to silent then full, and stops this object's sounds.
			MasterAudio.SetBusVolumeByName(Application.loadedLevelName,0);
			MasterAudio.FadeBusToVolume(Application.loadedLevelName,1,0);
			MasterAudio.StopAllSoundsOfTransform(transform);

			//Comprobamos si ya se ha cargado una playlist.
			if (PlaylistController.Instances[0].ActiveAudioSource.clip == null) {
				actualPlayList = "Combo0" + Random.Range(1,6);
				MasterAudio.StartPlaylist(actualPlayList);
			} else plc.RestartPlaylist();
				
				actualBgTheme = 0;
				plc.FadeToVolume(0,0);
	}
	
	/// <summary>
	/// Joins the elements with a trailing separator, so [1.2, -0.5] becomes "1.2;-0.5;".
	/// </summary>
	public virtual string ArrayToString(UnityScript.Lang.Array arr) {
		var strA = "";
		for (var i = 0; i < arr.length; i++)
		{
			strA = strA + arr[i] + ";";
		}
		return strA;
	}
	
	public virtual void SendPartidaCancelada(string razon) {
		if (GameManager.flurryOn)
		{
			// Pads or trims reply_times to exactly 25 entries, so a game with 3 rounds gains 22
			// zeros.
			while (reply_times.Count < 25)
			reply_times.Add(0f);
			
			while (reply_times.Count > 25)
			reply_times.RemoveAt(25);
			
			// Converts the stored start time into elapsed seconds. tiempoJugado must still hold
			// the start time when this runs.
			tiempoJugado = Time.time - tiempoJugado;
			
			string[] datos = new string[] {"razon:" + razon,
			"prof:" + ((GameManager.game_profile == "Adult") ? "1" : "0"),
			"time:" + (Mathf.Round(tiempoJugado*100)/100),
			"mg:" + GameManager.GetMGOrderedId() + "." + GameManager.difficulty + "." + ((GameManager.infinityMode) ? "1" : "0"),
			"hit:" + hits,
			"miss:" + misses,
			"combo:" + maxCombo,
			"energy:" + (Mathf.Round(hud.barra_energia.fillAmount*1000)/10),
			"tiempos:" + ArrayToString(reply_times.ToArray()),};
		}
	}
}
