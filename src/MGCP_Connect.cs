using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI; 

/// <summary>
/// Connect minigame: the centre icon appears on exactly two buttons and the round is won when both
/// are pressed without a wrong press.
/// </summary>
[System.Serializable]
public class MGCP_Connect: MGCP_BASE {
	
	//Work Vars
	public string[,] csv; //datos del csv
	public int[,] reglasIconos; //Rango de iconos con los que juega
	
	//Minigame Vars
	public List<int>[] id_notas;
	public int[] id_notas_botones;
	public int id_nota_centro;
	public int last_nota_centro;
	public Sprite[] sprites_notas_botones;
	public Sprite[] sprite_nota_centro;
	
	public MGCP_Connect()
	{
	}

	// Initialize the MGCP Engine, calling base InitMinigame (all MGCP_BASE) whose execute like gravity functions,
	// and inisialize this minigame logic vars and the buttons.
	// After this implementations we are ready for InitPartida, to get in countdown state
	// This method is launched at start only one time at start, then the boss reinit the minigame each time it is called
	override public void InitMinigame()
	{
		boss_playing_initial_state = StateType.PLAYING; // boss default state to start PLAYING 
		
		base.InitMinigame(); // Recommended call on any child implementation
		
		minigameNameId = "mg9_name"; // Set the name of this minigame to show on several places
		
		//Work vars Load
		id_notas = new List<int>[4];
		id_notas_botones = new int[8];
		id_nota_centro = 0;
		sprites_notas_botones = new Sprite[8];
		
		sprite_nota_centro = new Sprite[1];
		
		// Rules are loaded per game profile, so every profile needs its own
		// Csv/<profile>/minigames_rules text asset.
		csv = CSVReaderJS.SplitCsvGrid(((TextAsset)Resources.Load("Csv/" + GameManager.game_profile + "/minigames_rules", typeof(TextAsset))).text);
		reglasIconos = ArrayCastInt(csv);
		
		// CrearSets needs reglasIconos, so it must run after the CSV is cast.
		CrearSets();
	}

	// Initializes the GAME, when we play a new serie of minigames
	override public void InitPartida()
	{
		base.InitPartida(); // Recommended call on any child implementation

		//Work vars Load
		id_notas_botones = new int[8]; // Init again the buttons notes
		id_nota_centro = 0;
		sprites_notas_botones = new Sprite[8]; // Will appear buttons of first state countdown
		sprite_nota_centro = new Sprite[1]; // Will appear center prite of first state countdown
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
					if (UnityEngine.PlayerPrefs.GetInt ("Connect_tutorial" + "_" + GameManager.game_profile, 0) == 0)
					{
						MasterAudio.StopAllOfSound("SFX_ANIM_COUNTDOWN");
						MasterAudio.StopAllOfSound("SFX_ANIM_TIMEUP");
					}
					ls.Show_PopUp("Connect_tutorial", true, true, 0.5f);

					pantalla.minigame.text_abajo.SetText(TextManager.GetText(string.Empty));

					Wait( 3 ,StateType.PLAYING); // Wait for seconds, after will switch to playing state automatically
				}
				break;
				
			case StateType.PLAYING:
				// When in this state the first time, execute all the init game state and then allow to be inside state for countdown seconds time
				if (!completedStateInit)
				{
					// Modificacion del volumen de los tracks y volumen de Zero y sfx (antes de init the minigame state)
					if (!mgc.is_final_boss)
						plc.FadeToVolume(0f, 0f, null);
					else
						plc.FadeToVolume(0.2f, 0.2f, null);

					pantalla.ShowState(state, true);
					
					SetButtonsState(Minigame_Button.ButtonStates.active);
					
					//Matrix
					pantalla.Clear();
					
					// Set before createNewQuestion because SetButtonsIds uses numButtons to decide
					// how many pairs to shuffle.
					numButtons = this.numButtonsLevel[difficultyLevel];
					
					//Work Vars
					createNewQuestion();
					
					pantalla.minigame.ShowIcons(sprite_nota_centro, 1, true);
					
					pantalla.minigame.text_abajo.SetText(TextManager.GetText("Connect"));
					pantalla.minigame.text_central.SetText(TextManager.GetText(string.Empty));
					
					// Sprites are loaded after createNewQuestion so they match the new
					// id_notas_botones.
					sprites_notas_botones = LoadSprites(id_notas_botones);
					SetButtonsIcons(sprites_notas_botones);
					
					// This must appear in all minigames
					completedStateInit = true;
				}
				break;
				
			case StateType.ROUND_RESULT:
				if (!waiting)
				{
					pantalla.minigame.text_abajo.SetText(TextManager.GetText(string.Empty));
					
					if (isCorrect) // Si el jugador acertó, hemos de dar refuerzo positivo y seguir hasta que se agoten las preguntas o se llegue a
					{			   // que la duración de la partida espiro, que se pasará automáticamente a estado de GAME_RESULT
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
				
			case StateType.END:
				if (!waiting)
				{
				}
				break;
				
			default:
				break;
		}
	}

	override public void PauseClicked() // paused or unpaused the game
	{
		base.PauseClicked(); // Here we execute the actual behaviour on the base class, that is normally recommended.

		//Exclusivo de MGCP_
		if (UnityEngine.Time.timeScale == 1) // Time scale changes in inherit PauseClicked method, 1 = unpaused, so check if we have changed to unpaused
			// Modificacion del volumen de los tracks y volumen de Zero y sfx (volver tal cuál también cuando volvamos a seleccionarlo)
			if (!mgc.is_final_boss)
				plc.FadeToVolume(0f, 0f, null);
			else
				plc.FadeToVolume(0.2f, 0.2f, null);
	}

	override public void CheckIfCorrect(int id )
	{
		// A right press only plays a sound; the round is decided by the count of pressed buttons
		// below.
		if (id_notas_botones[id] == id_nota_centro)
		{
			MasterAudio.PlaySound("SFX_REPLY_RIGHT", 0.20f);
		}
		else
		{
			// Play SFX for the wrong answer
			MasterAudio.PlaySound("SFX_REPLY_WRONG_02", 1.0f);

			// The round is failed because of the wrong answer, no more chances until next question
			buttons[id].SetState(Minigame_Button.ButtonStates.incorrect); // Mark as incorrect the wrong answer until next round (update state will change the state anyway)
			// Entering ROUND_RESULT here also blocks the success branch below, since it checks the
			// state.
			SetState(StateType.ROUND_RESULT);
		}

		int count_pressed = 0;
		for (var i2 = 0; i2 < numButtons; i2++)
			if (buttons[i2].is_clicked == true)
				count_pressed += 1;

		// Success needs both matching buttons pressed and no earlier wrong press; god mode skips
		// both checks.
		if ((count_pressed == 2 && state != StateType.ROUND_RESULT) || GameManager.modoDios == true)
		{
			isCorrect = true;
			for (var i2 = 0; i2 < numButtons; i2++)
				if (id_notas_botones[i2] == id_nota_centro)
					buttons[i2].SetState(Minigame_Button.ButtonStates.correct);
				
			// Modulo 7 maps any icon id onto one of seven note sounds, e.g. id 23 plays Nota_2.
			MasterAudio.PlaySound("Nota_"+(id_notas_botones[id] % 7), 1.0f);
			SetButtonsStateIf(Minigame_Button.ButtonStates.active, Minigame_Button.ButtonStates.inactive);
			SetState(StateType.ROUND_RESULT); // Switch states
		}
	}

	// Call this function on each button release
	override public void ButtonReleased(int id) 
	{
		
	}

	// Computes the next question, depending on the level and the actual hits ratio
	virtual public void createNewQuestion()
	{
		// Integer division if hits and maxScoreLevel are ints, so percent is 0 until hits reach
		// the level maximum.
		float percent = hits/maxScoreLevel[difficultyLevel];
		var tmpid = new List<int>();
		int[] setsQuantity = null;
		
		// The four bands choose how many icons to take from each group; fewer groups with more
		// icons means similar icons side by side.
		if (percent <= difficultyPercentage[0]){
			switch(difficultyLevel){
			case 0:
				setsQuantity = new int[]{1,1};
				break;
			case 1:
				setsQuantity = new int[]{1,1,1};
				break;
			case 2:
				setsQuantity = new int[]{1,1,1,1};
				break;
			}
		}
		
		if (percent > difficultyPercentage[0] && percent <= difficultyPercentage[1]){
			switch(difficultyLevel){
			case 0:
				setsQuantity = new int[]{1,1};
				break;
			case 1:
				setsQuantity = new int[]{2,1};
				break;
			case 2:
				setsQuantity = new int[]{2,1,1};
				break;
			}
		}
		
		if (percent > difficultyPercentage[1] && percent <= difficultyPercentage[2]){
			switch(difficultyLevel){
			case 0:
				setsQuantity = new int[]{2};
				break;
			case 1:
				setsQuantity = new int[]{3};
				break;
			case 2:
				setsQuantity = new int[]{3,1};
				break;
			}
		}
		
		if (percent > difficultyPercentage[2]){
			switch(difficultyLevel){
			case 0:
				setsQuantity = new int[]{2};
				break;
			case 1:
				setsQuantity = new int[]{3};
				break;
			case 2:
				setsQuantity = new int[]{4};
				break;
			}
		}
		
		tmpid = CreateQuestionSet(setsQuantity);
		
		last_nota_centro = id_nota_centro;
		// Repeats until the centre icon differs from the previous one, so a question with only one
		// distinct id never ends.
		while (last_nota_centro == id_nota_centro)
			id_nota_centro = tmpid[Random.Range(0, tmpid.Count)];
		
		sprite_nota_centro[0] = (Sprite)Resources.Load("Icons/"+id_nota_centro, typeof(Sprite));
		
		SetButtonsIds(tmpid.ToArray());
	}
	
	virtual public void SetButtonsIds(int[] questionArray){
		
		var tmpQ = questionArray;
		// Only the first numButtons/2 entries are shuffled; each id is written twice, once to even
		// and once to odd buttons, giving every icon exactly two buttons.
		tmpQ = (int[])RandomizeArray(tmpQ, numButtons/2).ToBuiltin(typeof(int));
		
		// Extra swap because RandomizeArray never leaves the last shuffled entry at its own place,
		// e.g. with 2 entries they always swap.
		if (numButtons == 4 && Random.Range(0,10) > 5){
			var tmp = tmpQ[0];
			tmpQ[0] = tmpQ[1];
			tmpQ[1] = tmp;
		}
		
		for(var i = 0; i < tmpQ.Length; i++)
			id_notas_botones[i*2] = tmpQ[i];
		
		tmpQ = (int[])RandomizeArray(tmpQ, numButtons/2).ToBuiltin(typeof(int));
		
		if (numButtons == 4 && Random.Range(0,10) > 5){
			var tmp = tmpQ[0];
			tmpQ[0] = tmpQ[1];
			tmpQ[1] = tmp;
		}
		
		if (numButtons == 6 && Random.Range(0,10) > 5){
			var tmp = tmpQ[2];
			tmpQ[2] = tmpQ[1];
			tmpQ[1] = tmp;
		}
		
		for(var i = 0; i < tmpQ.Length; i++)
			id_notas_botones[i*2+1] = tmpQ[i];
		
		PrintIntArray(id_notas_botones);
	}
	
	virtual public List<int> CreateQuestionSet(int[] setsQuantity){
		
		//Posibles notas para la siguiente pregunta
		var tmpNotaCentro = new List<int>();
		// Starting group is 0 to 2, and groups are then taken cyclically, e.g. start 2 with three
		// sets uses groups 2, 3, 0.
		var ids = Random.Range(0,3);
		
		for(var i = 0; i < setsQuantity.Length; i++)
			tmpNotaCentro.AddRange(GetIdsFromList(id_notas[(ids+i)%4], setsQuantity[i], new List<int>()));
		
		return tmpNotaCentro;
	}
	
	virtual public List<int> GetIdsFromList(List<int> from, int numIds, List<int> notIn){
		var intents = 0;
		var tmp = -1; //Variable temporal para ids
		var RoundActual = new List<int>();
		
		// Ids are drawn without repetition; if the list is too small an empty list comes back.
		if (from.Count >= numIds){
			while (numIds > 0){
				tmp = from[Random.Range(0, from.Count)];
				
				if (RoundActual.IndexOf(tmp) >= 0 || notIn.IndexOf(tmp) >= 0)
					tmp = -1;
				
				if(tmp != -1){
					RoundActual.Add(tmp);
					numIds--;
				}
				
				intents++;
				
				// Caps random retries at 1000 so a list with too many duplicates cannot lock the
				// frame.
				if (intents > 1000){
					MonoBehaviour.print("getOut");
					break;
				}
			}
		}
		else
			MonoBehaviour.print("From no tiene suficientes ids.");
		
		return RoundActual;
	}
	
	virtual public void CrearSets(){
		id_notas[0] = new List<int>();
		id_notas[1] = new List<int>();
		id_notas[2] = new List<int>();
		id_notas[3] = new List<int>();
		
		// Row 1 of the rules holds a group code per icon column; codes 27 to 30 fill groups 0 to 3
		// and other codes are ignored.
		for (var i = 0; i < reglasIconos.GetUpperBound(1); i++){
			var tmp = reglasIconos[1,i];
			if (tmp == 27)
				id_notas[0].Add(i);
			else if(tmp == 28)
				id_notas[1].Add(i);
			else if(tmp == 29)
				id_notas[2].Add(i);
			else if(tmp == 30)
				id_notas[3].Add(i);	
		}
	}
	
	virtual public Sprite[] LoadSprites(int[] spritesIds){
		
		var sprites = new List<Sprite>();
		
		for (int i = 0; i < spritesIds.Length; i++)
			sprites.Add((Sprite)Resources.Load("Icons/"+spritesIds[i], typeof(Sprite)));
		
		return sprites.ToArray();
	}
	
	override public void ShowSolution(bool show){
		
		if (show == true){
			for(var i = 0; i < numButtons; i++)
				if (id_notas_botones[i] == id_nota_centro)
					buttons[i].SetState(Minigame_Button.ButtonStates.incorrect_blink); // Set the right answer as incorrect
				
			SetButtonsStateIf(Minigame_Button.ButtonStates.active, Minigame_Button.ButtonStates.inactive); // Disable all active buttons
		}
	}
	
	virtual public UnityScript.Lang.Array RandomizeArray(UnityScript.Lang.Array arr, int max_pos){
		object tmpanswer;
		
		//randomiza
		for (var i = max_pos - 1; i >= 0; i--){
			// Random.Range with int bounds excludes i, so each element swaps with an earlier one.
			var j = Random.Range(0, i);
			tmpanswer = arr[i];
			arr[i] = arr[j];
			arr[j] = tmpanswer;
		}
		return arr;
	}
	
	virtual public UnityScript.Lang.Array  RotateArray(UnityScript.Lang.Array arr, int max_pos){
		var tmpanswer = arr[max_pos - 1];
		
		//Rota
		for (var i = max_pos - 1; i > 0; i--)
			arr[i] = arr[i-1];
		
		arr[0] = tmpanswer;
		
		return arr;
	}
	
	virtual public bool InArray(UnityScript.Lang.Array inArray, int findMe){
		
		for(var i = 0; i < inArray.length; i++)
			if (object.Equals(inArray[i], findMe)){
				return true;
			}
		
		return false;
	}
	
	virtual public bool InArrayStr(System.String[] inArray, System.String findMe){
		
		for(var i = 0; i < inArray.Length; i++)
			if (inArray[i] == findMe){
				return true;
			}
		
		return false;
	}
	
	public static int[,] ArrayCastInt(string[,] inArray){
		
		// GetUpperBound gives the last index, so the last row and column of the CSV are dropped;
		// cells that do not parse become -1.
		var tmp = new int[inArray.GetUpperBound(0), inArray.GetUpperBound(1)]; 
		int result;
		
		for(var i = 0; i < inArray.GetUpperBound(1); i++){
			for (var j = 0; j < inArray.GetUpperBound(0); j++){
				tmp[j,i] = int.TryParse(inArray[j,i], out result) ? int.Parse(inArray[j,i]) : -1;
			}
		}
		return tmp;
	}
	
	public static void PrintMatrixInt(int[,] inArray){
		
		MonoBehaviour.print("PrintMatrixInt "+inArray.GetUpperBound(0)+" "+inArray.GetUpperBound(1));
		string tmp = "";
		
		for(var i = 0; i <= inArray.GetUpperBound(1); i++){
			for (var j = 0; j <= inArray.GetUpperBound(0); j++){
				tmp += inArray[j,i] +" | ";
			}
			tmp += "\n\r";
		}
		MonoBehaviour.print(tmp);
	}
	
	public static void PrintMatrixFloat(float[,] inArray){
		
		string tmp = "";
		
		for(var i = 0; i < inArray.GetUpperBound(1); i++){
			for (var j = 0; j < inArray.GetUpperBound(0); j++){
				tmp += inArray[j,i] +" | ";
			}
			tmp += "\n\r";
		}
		MonoBehaviour.print(tmp);
	}
	
	virtual public void PrintIntArray(int[] arr){
		var result = "";
		
		for (var i = 0; i < arr.Length; i++)
			result += arr[i] + " - ";
		
		MonoBehaviour.print(result);
	}
	
	virtual public void PrintArraySets(){
	}
}
