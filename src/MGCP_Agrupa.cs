/*
 * Runs a grouping game: each round names a group, hides one or two of its icons among distractor
 * icons on the buttons, and the player must pick every hidden answer. InitMinigame parses two CSV
 * rule grids into int tables, and CrearSets builds from them a group-to-icons map and a
 * question-to-icons map, so it must run before any question is built. Update drives the states:
 * each entry into PLAYING calls createNewQuestion, which fills id_iconos_actuales and
 * id_sprites_botones and loads their sprites. CheckIfCorrect then checks each pick against those
 * lists and moves to ROUND_RESULT, which waits and returns to PLAYING.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[Serializable]
public class MGCP_Agrupa : MGCP_BASE
{
	public string[,] csv;
	/// <summary>
	/// Row 0 holds an icon id and row 1 its similarity group, one column per icon; non-numeric
	/// cells are -1.
	/// </summary>
	public int[,] reglasIconos;
	/// <summary>
	/// Row 0 holds a question key and the rows below it hold that question's icon ids, where only
	/// positive cells count.
	/// </summary>
	public int[,] reglasAgrupa;
	public Dictionary<int, List<int>> sets_agrupa;
	/// <summary>
	/// Group id from reglasIconos row 1 mapped to every icon id in that group; used to keep
	/// look-alike icons out of the distractors.
	/// </summary>
	public Dictionary<int, List<int>> sets_memoir;
	public int id_pregunta;
	/// <summary>
	/// Cleared once it passes 60 entries, so questions can repeat after that.
	/// </summary>
	public List<int> id_preguntas_usadas;
	public List<int> id_iconos_actuales;
	public int num_quedan_completar;
	/// <summary>
	/// Icon id shown on each button, indexed by button; CheckIfCorrect and ShowSolution look
	/// answers up here.
	/// </summary>
	public int[] id_sprites_botones;
	public Sprite[] sprites_botones;

    #region Initializers

    public override  void InitMinigame()
	{
		boss_playing_initial_state = StateType.PLAYING;
		base.InitMinigame();
		minigameNameId = "mg11_name";

		sets_agrupa = new Dictionary<int, List<int>>();
		sets_memoir = new Dictionary<int, List<int>>();
		id_pregunta = 0;
		id_preguntas_usadas = new List<int>();
		id_iconos_actuales = new List<int>();
		id_sprites_botones = new int[8];
		sprites_botones = new Sprite[8];
		csv = CSVReaderJS.SplitCsvGrid (((TextAsset)Resources.Load("Csv/" + GameManager.game_profile + "/minigames_rules", typeof(TextAsset))).text);
		reglasIconos = ArrayCastInt(csv);

		// csv is reused, so after this line it holds only the group rules grid.
		csv = CSVReaderJS.SplitCsvGrid (((TextAsset)Resources.Load("Csv/" + GameManager.game_profile + "/group_rules", typeof(TextAsset))).text);
		reglasAgrupa = ArrayCastInt(csv);

		CrearSets();
    }

	public override void InitPartida()
	{
		base.InitPartida();

		// Rule tables and sets from InitMinigame are kept; only per-game round state is reset.
		id_pregunta = 0;
		id_preguntas_usadas = new List<int>();
		id_iconos_actuales = new List<int>();
		id_sprites_botones = new int[8];
		sprites_botones = new Sprite[8];
	}

    #endregion

    #region Update implementation

    public override void Update()
	{
		base.Update();

		switch(state)
		{
			case StateType.COUNTDOWN:
				if(!waiting)
				{
					// BLOQUEAMOS SONIDOS COUNTDOWN A VECES SUENAN DESPUES DEL TUTORIAL
					if(PlayerPrefs.GetInt ("Group_tutorial" + '_' + GameManager.game_profile,0) == 0)
					{
						MasterAudio.StopAllOfSound("SFX_ANIM_COUNTDOWN");
						MasterAudio.StopAllOfSound("SFX_ANIM_TIMEUP");
					}
					ls.Show_PopUp("Group_tutorial", true, true, 0.5f);
					pantalla.minigame.text_abajo.SetText("");
					pantalla.minigame.text_central.SetText("");
					Wait (3f, StateType.PLAYING);
				}
				break;
			
			case StateType.PLAYING:
				// completedStateInit guards this block so a new question is built once per entry
				// into PLAYING, not on every frame.
				if(!completedStateInit)
				{
					pantalla.ShowState(state, true);
					SetButtonsState(Minigame_Button.ButtonStates.active);
					pantalla.Clear();

					createNewQuestion ();
					pantalla.minigame.text_abajo.SetText(TextManager.GetText ("Group"));
					pantalla.minigame.text_central.SetText(TextManager.GetText ("qg_" + id_pregunta));
					SetButtonsIcons (sprites_botones);

					completedStateInit = true;
				}
				break;
			
			case StateType.ROUND_RESULT:
				if(!waiting)
				{
					pantalla.minigame.text_abajo.SetText("");

					if(isCorrect)
					{
						pantalla.minigame.text_central.SetText("");
						Wait (lapseResultCorrect, StateType.PLAYING);
					}
					else
					{
						// The question text stays visible after a wrong pick, and the round goes
						// back to PLAYING, which builds a new question.
						Wait (lapseResultError, StateType.PLAYING);
					}
				}
                break;
			
			case StateType.GAME_RESULT:
				if(!waiting)
				{
					pantalla.minigame.text_abajo.SetText("");
					pantalla.minigame.text_central.SetText("");
				}
                break;
																
			case StateType.END:
				break;
		}
	}

    #endregion

    #region New methods

    public override void CheckIfCorrect(int id)
	{
		// id is a button index, so the button's icon id is looked up before checking it against
		// the answers.
		if(id_iconos_actuales.Contains(id_sprites_botones[id]))
		{
			MasterAudio.PlaySound("SFX_REPLY_RIGHT", 1);
			buttons[id].SetState(Minigame_Button.ButtonStates.correct);

			num_quedan_completar--;
		}
		else
		{
			MasterAudio.PlaySound("SFX_REPLY_WRONG_02", 1);
			buttons[id].SetState(Minigame_Button.ButtonStates.incorrect);
			SetState (StateType.ROUND_RESULT);
		}

		// This finishes the round after any pick whenever modoDios is true.
		if(num_quedan_completar == 0 || GameManager.modoDios == true)
		{
			isCorrect = true;
			SetButtonsStateIf(Minigame_Button.ButtonStates.active, Minigame_Button.ButtonStates.inactive);
			SetState (StateType.ROUND_RESULT);
		}
	}

	public virtual  void createNewQuestion ()
	{
		int intentos = 0;
		// Random.Range with ints excludes the max, so with reglasAgrupa 9 columns wide the id is 0
		// to 7; ids already used are redrawn.
		id_pregunta = Random.Range (0, reglasAgrupa.GetUpperBound (1));

		while (id_preguntas_usadas.Contains (id_pregunta))
			id_pregunta = Random.Range (0, reglasAgrupa.GetUpperBound (1));

		id_preguntas_usadas.Add (id_pregunta);
		if (id_preguntas_usadas.Count > 60)
			id_preguntas_usadas.Clear ();

		print ("Pregunta " + id_pregunta);

        if (sets_agrupa[id_pregunta].Count == 2 || sets_agrupa[id_pregunta].Count == 1)
            num_quedan_completar = 1;
        else
            num_quedan_completar = Random.Range(1, 3);
        id_iconos_actuales.Clear ();
        int candidato = 0;
        // SI ES LA 1 O LA 2 (GRUPOS CON 1 Y CON 2 ICONOS, LO QUE HACEMOS ES ELEGIR EL QUE ESTA PARA QUE EL USUARIO NO SE TERMINE LA PRUEBA ALUCINADO)
        while(id_iconos_actuales.Count < num_quedan_completar)
        {
            candidato = sets_agrupa[id_pregunta][Random.Range(0, sets_agrupa[id_pregunta].Count)];
            // A candidate of 0 marks a rejected draw, so duplicates are discarded and the loop
            // draws again.
            if (id_iconos_actuales.Contains(candidato))
                candidato = 0;

            if (candidato != 0)
                id_iconos_actuales.Add(candidato); 

            intentos++;
            // Caps the draws so a group with too few distinct icons cannot hang the frame.
            if(intentos > 100000)
            {
                print("peto creando respuesta " + id_pregunta);
                break;
            }
        }

        // CARGAMOS PRIMERO LAS RESPUESTAS A LA PREGUNTA
        List<int> res = new List<int>();
        res.AddRange(id_iconos_actuales);
        id_sprites_botones = (new UnityScript.Lang.Array()).ToBuiltin(typeof(int)) as int[];
        while (res.Count < numButtons)
        {
            // reglasIconos[1, n - 1] is read as the group of icon n, so icon ids are taken to
            // match their column plus one.
            candidato = Random.Range (1, reglasIconos.GetUpperBound (1));
            print("Candidato " + candidato + " Grupo " + reglasIconos[1, candidato -1] + " Indice Dic " + reglasIconos[1, id_iconos_actuales[0] -1] + " Candidato " + id_iconos_actuales[0]);
            // Listed icon ids are never used as distractors.
            if (candidato == 38 || (candidato >= 128 && candidato <= 134) || (candidato >= 142 && candidato <= 162)) //PREGUNTA CAPCIOSA CON LAS COMPARTIR Y UNA PROHIBIDA
               candidato = 0;
            if (candidato != 0 && sets_agrupa[id_pregunta].Contains(candidato))
                candidato = 0;
            // Drops distractors in the same look-alike group as the first answer, unless that
            // group is 0; the next check does the same for a second answer.
            if (candidato != 0 && sets_memoir[reglasIconos[1,id_iconos_actuales[0] -1]].Contains(candidato) && reglasIconos[1,id_iconos_actuales[0] -1] != 0)
                candidato = 0;
            if (candidato != 0 && id_iconos_actuales.Count == 2 && sets_memoir[reglasIconos[1,id_iconos_actuales[1] -1]].Contains(candidato) && reglasIconos[1,id_iconos_actuales[1] -1] != 0)
                candidato = 0;
            if (candidato != 0 && res.Contains(candidato))
                candidato = 0;
            if(candidato != 0)
                res.Add (candidato);
         
            intentos++;
			// intentos is not reset after the answer loop, so this cap counts draws from both
			// loops.
			if(intentos > 200000)
            {
                print("peto rellenando");
				break;
            }
        }

        string str = intentos + " " + id_iconos_actuales.Count + " " + num_quedan_completar + "\n";
        for(int i = 0; i < numButtons;i++)
            str += res[i] + " " + reglasIconos[1,res[i]] + " |";

        id_sprites_botones = res.ToArray ();
        // Shuffles so the answers, which were added first, do not always sit on the first buttons.
        id_sprites_botones = RandomizeArray(new UnityScript.Lang.Array(id_sprites_botones), numButtons).ToBuiltin(typeof(int)) as int[];

		LoadSprites ();
	}

	public virtual void CrearSets()
	{
		string mostrin = "";
		// GetUpperBound(1) is the last column index, so the last column of the table is not read.
		for(int i = 0; i < reglasIconos.GetUpperBound(1); i++)
        {
            if (!sets_memoir.ContainsKey(reglasIconos[1, i]))
                sets_memoir[reglasIconos[1, i]] = new List<int>();
            sets_memoir[reglasIconos[1, i]].Add(reglasIconos[0, i]);
			mostrin += "| " + reglasIconos[0, i];
		}
		print (mostrin);

		mostrin = "";
		for(int i = 0; i < reglasAgrupa.GetUpperBound(1); i++)
		{
			// Assigning a fresh list means a repeated question key keeps only its last column.
			sets_agrupa[reglasAgrupa[0, i]] = new List<int>();
			for(int x = 1; x < reglasAgrupa.GetUpperBound(0); x++)
				if(reglasAgrupa[x, i] > 0)
					sets_agrupa[reglasAgrupa[0, i]].Add(reglasAgrupa[x, i]);
		}
	}

	public virtual void LoadSprites()
	{
		for(int i = 0; i < id_sprites_botones.Length; i++)
			sprites_botones[i] = (Sprite)Resources.Load("Icons/" + id_sprites_botones[i], typeof(Sprite));
	}

    #endregion

    #region Aux methods

	public override void ShowSolution(bool show)
	{
		pantalla.minigame.text_abajo.SetText("");
		if(show == true)
		{
			for(int i = 0; i < numButtons; i++)
            {
				// Every answer button blinks, including ones the player already found, before the
				// rest are made inactive.
				if(id_iconos_actuales.Contains(id_sprites_botones[i]))
				{
					buttons[i].SetState(Minigame_Button.ButtonStates.incorrect_blink);
                }
			}
			SetButtonsStateIf(Minigame_Button.ButtonStates.active, Minigame_Button.ButtonStates.inactive);
		}
	}
	
	public virtual UnityScript.Lang.Array RandomizeArray(UnityScript.Lang.Array arr, int max_pos)
    {
        // Fisher-Yates shuffle in place over indices 0 to max_pos - 1; with max_pos 4, index 3
        // swaps with any of 0 to 3, then index 2 with 0 to 2, and so on, and later items stay put.
        for (int i = max_pos - 1; i >= 0; --i)
        {
            int randomIndex = Random.Range(0, i + 1);
            object tmp = arr[i];
            arr[i] = arr[randomIndex];
            arr[randomIndex] = tmp;
        }
		return arr;
    }
    
    public static int[,] ArrayCastInt(string[,] inArray)
    {
        int a;
        // GetUpperBound is length minus one per dimension, so a 5 by 10 string grid becomes 4 by 9
        // and the last row and column are dropped.
        int[,] outArray  = new int[inArray.GetUpperBound(0), inArray.GetUpperBound(1)];
        for (int j = 0; j < inArray.GetUpperBound(1); j++)
        {
 
            for (int i = 0; i < inArray.GetUpperBound(0); i++)
            {
                // Cells that are not integers, such as headers or blanks, become -1.
                if (!int.TryParse(inArray[i, j], out a))
                    outArray[i, j] = -1;
                else
                    outArray[i, j] = int.Parse(inArray[i, j]);
			}
        }
        return outArray;
    }

	public static void PrintArrayInt(int[] inArray) {
		// Logs the length, then every value followed by " | ".
		print ("PrintArrayInt " + inArray.Length);
		string str = "";
		for (int i = 0; i < inArray.Length; i++)
			str += inArray[i] + " | ";

		print (str);
	}

    #endregion
}
