using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI; 

/// <summary>
/// Spell-it minigame: the picture is shown and the letters of its word are mixed with distinct
/// filler letters across the buttons.
/// </summary>
[System.Serializable]
public class MGCP_Deletrea: MGCP_BASE {
	
	//Work Vars
	public string[,] csv; //datos del csv
	public int[,] rondas; //Rango de iconos con los que juega
	
	//Minigame Vars
	public ArrayList[] id_palabras;
	public ArrayList palabras_usadas;
	public string palabra_actual;
	public int caracter_actual;
	public ArrayList set_caracteres;
	public ArrayList set_palabras;
	public int max_iconos;
	public Sprite[] spritesCentro;
	public string[] letras_boton;
	
	public MGCP_Deletrea()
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
		
		minigameNameId = "mg10_name"; // Set the name of this minigame to show on several places
		
		//Work vars Load
		max_iconos = 223;
		// Indexed by word length; only slots 3 to 8 are filled, so nine slots are needed.
		id_palabras = new ArrayList[9];
		palabras_usadas = new ArrayList();
		palabra_actual = "";
		caracter_actual = 0;
		
		set_caracteres = new ArrayList();
		set_palabras = new ArrayList();
		letras_boton = new string[8];
		spritesCentro = new Sprite[4];
		
		csv = CSVReaderJS.SplitCsvGrid(((TextAsset)Resources.Load("Csv/" + GameManager.game_profile + "/rondasDeletrea", typeof(TextAsset))).text);
		rondas = ArrayCastInt(csv);
		
		PrintMatrixInt(rondas);
		
		CrearSets();
		// Clamped so rondaReglas always points at a column that ArrayCastInt kept.
		rondaReglas = Mathf.Min(rondaActual, rondas.GetUpperBound(1) - 1);
	}

	// Initializes the GAME, when we play a new serie of minigames
	override public void InitPartida()
	{
		base.InitPartida(); // Recommended call on any child implementation
		
		//Work vars Load
		rondaActual = 0;
		palabras_usadas = new ArrayList();
		palabra_actual = "";
		caracter_actual = 0;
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
					if (UnityEngine.PlayerPrefs.GetInt ("Spell_it_tutorial" + "_" + GameManager.game_profile, 0) == 0)
					{
						MasterAudio.StopAllOfSound("SFX_ANIM_COUNTDOWN");
						MasterAudio.StopAllOfSound("SFX_ANIM_TIMEUP");
					}
					ls.Show_PopUp("Spell_it_tutorial", true, true, 0.5f);

					pantalla.minigame.text_abajo.SetText(TextManager.GetText(string.Empty));

					Wait( 3 ,StateType.PLAYING); // Wait for seconds, after will switch to playing state automatically
				}
				break;
				
			case StateType.PLAYING:
				// When in this state the first time, execute all the init game state and then allow to be inside state for countdown seconds time
				if (!completedStateInit)
				{
					pantalla.ShowState(state, true);
					
					SetButtonsState(Minigame_Button.ButtonStates.active);
					
					//Matrix
					pantalla.Clear();
					caracter_actual = 0;
					
					numButtons = this.numButtonsLevel[difficultyLevel];
					
					//Work Vars
					createNewQuestion();
					
					pantalla.minigame.ShowIcons(spritesCentro, 1, true);
					
					//Text
					pantalla.minigame.text_abajo.SetText(TextManager.GetText("Spell_it"));
					pantalla.minigame.text_central.SetText(TextManager.GetText(string.Empty));
					
					SetLetras(letras_boton);
					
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
						// The rules column advances only on correct answers and stops at the last
						// kept column.
						rondaReglas = Mathf.Min(rondaActual, rondas.GetUpperBound(1)-1);
						Wait( lapseResultCorrect, StateType.PLAYING); // Wait results lapse, after will switch to playing state automatically depending on the result
					}
					else
					{
						// Mostramos la palabra correcta
						pantalla.minigame.text_central.SetText(palabra_actual);
						Wait( lapseResultError, StateType.PLAYING); // Wait results lapse, after will switch to playing state automatically depending on the result
					}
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

	// Each tap must give the next letter of the word; a wrong letter ends the round
	override public void CheckIfCorrect(int id)
	{
		if (letras_boton[id] == palabra_actual[caracter_actual].ToString())
		{
			MasterAudio.PlaySound("SFX_REPLY_RIGHT");
			buttons[id].SetState(Minigame_Button.ButtonStates.correct);
			caracter_actual++;
		}
		else
		{
			MasterAudio.PlaySound("SFX_REPLY_WRONG_02");
			buttons[id].SetState(Minigame_Button.ButtonStates.incorrect);
			SetState(StateType.ROUND_RESULT);
		}

		if (caracter_actual == palabra_actual.Length || GameManager.modoDios == true)
		{
			isCorrect = true;
			SetButtonsStateIf(Minigame_Button.ButtonStates.active, Minigame_Button.ButtonStates.inactive);
			SetState(StateType.ROUND_RESULT);
		}
	}

	// Computes the next question, depending on the level and the actual hits ratio
	virtual public void createNewQuestion()
	{
		var tmpAnswOk = false;
		// Row 0 of rondas is skipped; rows 1 to 3 give the word length group for each difficulty.
		var tmpId = rondas[difficultyLevel+1, rondaReglas];
		var key = 0;
		var control = 5;
		
		//vaciar
		if (palabras_usadas.Count >= id_palabras[tmpId].Count - 2)
			palabras_usadas.RemoveAt(0);
		
		while(!tmpAnswOk)
		{
			if (control != 0){
				// Five random tries exclude the last word, then a linear scan from the last key
				// guarantees termination.
				key = UnityEngine.Random.Range(0, id_palabras[tmpId].Count-1);
				control--;
			}
			else{
				key++;
				key %= id_palabras[tmpId].Count;
			}
			
			if (palabras_usadas.IndexOf(id_palabras[tmpId][key]) == -1)
				tmpAnswOk = true;
		}
		
		palabra_actual = (string)set_palabras[(int)id_palabras[tmpId][key]];
		
		palabras_usadas.Add(id_palabras[tmpId][key]);
		
		caracter_actual = 0;
		
		MonoBehaviour.print("palabra = " + palabra_actual);
		
		//inicializar
		letras_boton = new string[]{"0", "0", "0", "0", "0", "0", "0", "0"};
		
		char tmpCarac;
		
		// Copiar palabra, cada letra si se quiere es un boton
		for(var i=0; i < palabra_actual.Length; i++)
			letras_boton[i] = palabra_actual[i].ToString();
		
		for(var i = palabra_actual.Length; i < numButtons; i++)
		{
			tmpAnswOk = false;
			
			while(!tmpAnswOk)
			{
				// Buscar caracteres aleatorios para mostrar en zona de botones
				tmpCarac = (char)set_caracteres[Random.Range(0,set_caracteres.Count-1)];
				
				// Si no esta en la pregunta actual, la metemos
				if(!InArrayStr(letras_boton, tmpCarac.ToString()))
				{
					letras_boton[i] = tmpCarac.ToString();
					tmpAnswOk = true;
				}
			}
		}
		
		// Secuencia aleatoria de los botones
		letras_boton = (string[])RandomizeArray(letras_boton, numButtons).ToBuiltin(typeof(string));
		
		spritesCentro[0] = (Sprite)Resources.Load("Icons/" + id_palabras[tmpId][key], typeof(Sprite));
		MonoBehaviour.print("Icons/" + id_palabras[tmpId][key] );
	}
	
	virtual public void CrearSets(){
		
		var tmpPalab = ""; //Palabra temporal para cuentas
		var tmpPalabras = ""; //Palabra para guardar el total.
		var tmpIndividuo = ""; //Palabra para guardar el total.
		tmpIndividuo = "";
		
		//Imprime las palabras
		for (var i = 0; i <= max_iconos; i++){
			set_palabras.Add(TextManager.GetText("i_"+i));
			tmpIndividuo += TextManager.GetText("i_"+i) + " ";
		}
		
		MonoBehaviour.print(tmpIndividuo);
		tmpIndividuo = "";
		
		var tmpIdPalab = new ArrayList();
		var tmpTextPalab = new ArrayList();
		
		//Buscamos palabras por longitud, de 3 a 8 letras
		for(var j = 3; j < 9;j++){
			tmpIdPalab = new ArrayList();
			tmpTextPalab = new ArrayList();
			
			for (var i = 0; i <= max_iconos; i++){
				tmpPalab = (string)set_palabras[i];
				// Skips texts whose second character is an underscore, and repeated words so each
				// word is used once.
				if (tmpPalab[1] != '_' && tmpTextPalab.IndexOf(tmpPalab) == -1 && tmpPalab.Length == j){
					tmpIdPalab.Add(i);
					tmpTextPalab.Add(tmpPalab);
					
					tmpPalabras += tmpPalab + " ";
					
					//Letras que existen
					for (var k = 0; k < tmpPalab.Length; k++)
						if (set_caracteres.IndexOf(tmpPalab[k]) == -1){
							set_caracteres.Add(tmpPalab[k]);
							tmpIndividuo += tmpPalab[k]+" ";
						}
				}
			}
			
			id_palabras[j] = tmpIdPalab;
			MonoBehaviour.print(j+" "+tmpIdPalab.Count);
		}
		// Three-letter words are added to the four-letter group so that group has more choices.
		id_palabras[4].AddRange(id_palabras[3]);// Pasamos de 3 a 4
		
		MonoBehaviour.print(tmpIndividuo);
		MonoBehaviour.print(tmpPalabras);
	}
	
	virtual public void LoadSprites(){
	}
	
	virtual public void MarcarPendientes(){
	}
	
	virtual public void SetLetras(UnityScript.Lang.Array newLetras)
	{
		// buttons each has its own id according to the order will be shown in the camer view in the screen
		for (var id_button = 0; id_button < numButtons; id_button++)
			buttons[id_button].SetText(""+newLetras[id_button]);
	}
	
	virtual public UnityScript.Lang.Array  RandomizeArray(UnityScript.Lang.Array arr, int max_pos){
		object tmpanswer;
		
		//randomiza
		for (var i = max_pos - 1; i > 0; i--){
			var j = Random.Range(0, i + 1);
			tmpanswer = arr[i];
			arr[i] = arr[j];
			arr[j] = tmpanswer;
		}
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
		
		for(var i = 0; i <= inArray.GetUpperBound(1); i++){
			for (var j = 0; j <= inArray.GetUpperBound(0); j++){
				tmp += inArray[j,i] +" | ";
			}
			tmp += "\n\r";
		}
		MonoBehaviour.print(tmp);
	}
	
	virtual public void PrintArraySets(){
	}
}
