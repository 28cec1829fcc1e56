/*
 * Runs a memory round: target icons appear in the centre and the player must pick each of them
 * among the buttons. InitMinigame parses an icon table, which CrearSets groups into per-set lists
 * with easy and hard set ids, and a per-difficulty rounds table whose row rondaReglas fixes how
 * many targets and distractors come from set 0, an easy set and a hard set. Each entry to PLAYING
 * builds a question through createNewQuestion and GetImagesSet and marks the target buttons in
 * pendientesEncontrar. CheckIfCorrect clears those marks as targets are found and moves to
 * ROUND_RESULT on a miss or when all are found.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MGCP_Siluetas : MGCP_BASE 
{
    /// <summary>
    /// Scratch grid for parsed CSV text; it is overwritten by the rounds file right after the icon
    /// rules are converted.
    /// </summary>
    public string[,] csv;

    public int[,] reglasIconos;
    /// <summary>
    /// Rounds table indexed [column, row], one row per round: column 1 is the number of centre
    /// icons, columns 2 to 4 the targets drawn from set 0, the easy set and the hard set, columns 5
    /// to 7 the distractors from those same sets, and column 8 how many centre slots get flipped.
    /// </summary>
    public int[,] rondas;

    /* Reglas tabla de iconos:
        1- ID del icono
        2- Icono / 2 papel
        3- SET (0 siempre:con todos, 1:Juegos, 2:Otros) / Tipo de edicion
    */

    public int maxSetId;

    /// <summary>
    /// Set ids from 1 to maxSet1Id, each listed once; ObtenerSet draws the easy set of a round from
    /// here.
    /// </summary>
    public Array setsFacilesIds;
    /// <summary>
    /// Set ids above maxSet1Id, from which ObtenerSet draws the hard set of a round.
    /// </summary>
    public Array setsDificilesIds;

    /// <summary>
    /// Easy and hard set ids already drawn; ObtenerSet clears each list once it holds all but one
    /// of the available ids.
    /// </summary>
    public Array setsFacilesUsadosIds;
    public Array setsDificilesUsadosIds;

    /// <summary>
    /// Icon ids grouped by set id, index 0 holding the icons whose set column is 0; built by
    /// CrearSets.
    /// </summary>
    public Array[] sets;

    /// <summary>
    /// Set 0 icons already drawn in this game; GetImagesSet rejects any icon found here whatever
    /// set it is drawing from, and clears the list once it nears numIconosSet0.
    /// </summary>
    public Array iconosUsadosSet0;
    /// <summary>
    /// Count of icon rows whose set is 0, summed by CrearSets.
    /// </summary>
    public int numIconosSet0;

    public Array spritesIds;
    public Array spritesCentroIds;
    /// <summary>
    /// Easy and hard set ids chosen for the current question; 0 when the round draws nothing from
    /// that kind of set.
    /// </summary>
    public int set1;
    public int set2;
    /// <summary>
    /// Highest set id that counts as easy; ids above it are hard.
    /// </summary>
    public int maxSet1Id;

    /// <summary>
    /// Button sprites follow spritesIds and centre sprites follow spritesCentroIds, in the same
    /// shuffled order; LoadSprites fills both.
    /// </summary>
    public Sprite[] sprites;
    public Sprite[] spritesCentro;

    public int numImages; 
    public int maxImages;

    /// <summary>
    /// True for each button whose icon is a target not yet picked; ShowSolution blinks the ones
    /// still set.
    /// </summary>
    public bool[] pendientesEncontrar;
    public int numCorrects;

    /// <summary>
    /// Memorise time in seconds by image count, read at index numImages-1: one image gives 1 s,
    /// four give 2.5 s.
    /// </summary>
    public float[] lapseShowImages;

    public Material tintedAlpha;

    public MGCP_Siluetas()
    {
        numImages = 4;
        maxImages = 4;
        lapseShowImages = new float[] {1f, 1.5f, 2.0f, 2.5f};
    }

    public override void InitMinigame()
    {
        boss_playing_initial_state = StateType.PLAYING;

        base.InitMinigame();

        minigameNameId = "mg6_name";

        // Placeholder; CrearSets replaces it with one Array per set id.
        sets = (Array[])new Array().ToBuiltin(typeof(Array));

        maxSet1Id = 5;

        setsFacilesIds = new Array();
        setsDificilesIds = new Array();

        setsFacilesUsadosIds = new Array();
        setsDificilesUsadosIds = new Array();

        iconosUsadosSet0 = new Array();

        spritesIds = new Array();
        spritesCentroIds = new Array();

        sprites = new Sprite[8];
        spritesCentro = new Sprite[4];

        pendientesEncontrar = new bool[8];

        tintedAlpha = (Material)Resources.Load("Materials/TintedAlphaSiluetas", typeof(Material));
        pantalla.minigame.SetMaterial(tintedAlpha);

        // Icon rules come from the profile's minigames_rules CSV; cells that do not parse become
        // -1 in ArrayCastInt.
        csv = CSVReaderJS.SplitCsvGrid(((TextAsset)Resources.Load("Csv/" + GameManager.game_profile + "/minigames_rules", typeof(TextAsset))).text); 
        reglasIconos = ArrayCastInt(csv);

        // The rounds file name includes difficultyLevel, so each difficulty has its own table.
        csv = CSVReaderJS.SplitCsvGrid(((TextAsset)Resources.Load("Csv/" + GameManager.game_profile + "/rondasSiluetas_" + difficultyLevel, typeof(TextAsset))).text);              
        rondas = ArrayCastInt(csv);

        // maxSetId must be known before CrearSets, which sizes sets with it and fills the Array
        // fields created above.
        maxSetId = FindMaxSet(reglasIconos, 2);

        CrearSets();

        // Rounds past the table's end keep reusing the last row: with GetUpperBound(1) equal to
        // 10, any rondaActual of 9 or more gives row 9.
        rondaReglas = Mathf.Min(rondaActual, rondas.GetUpperBound(1)-1);

    }

    public override void InitPartida()
    {
        base.InitPartida();

        // A new game clears the histories of used sets and icons but keeps sets and the tables
        // loaded in InitMinigame.
        setsFacilesUsadosIds = new Array();
        setsDificilesUsadosIds = new Array();

        iconosUsadosSet0 = new Array();

        rondaActual = 0;
        rondaReglas = 0;

        spritesIds = new Array();
        spritesCentroIds = new Array();

        sprites = new Sprite[8];
        spritesCentro = new Sprite[4];

        pendientesEncontrar = new bool[8];

        pantalla.minigame.ShowIcons(spritesCentro, 0, true);
	}	

    public override void Update()
    {
		base.Update();
        
        switch (state) 
        {
            case StateType.COUNTDOWN:                
                if ( !waiting )                                                
                {
                    // The countdown sounds are stopped only while the player-prefs flag for this
                    // tutorial and profile is still 0.
                    if (PlayerPrefs.GetInt("Silhouette_tutorial" + "_" + GameManager.game_profile, 0) == 0)
                    {
                        MasterAudio.StopAllOfSound("SFX_ANIM_COUNTDOWN");
                        MasterAudio.StopAllOfSound("SFX_ANIM_TIMEUP");
                    }
                    ls.Show_PopUp("Silhouette_tutorial", true, true, 0.5f);
                    // This minigame goes from the countdown straight to PLAYING after a
                    // three-second wait.
                    Wait(3, StateType.PLAYING);
                }
                break;

            case StateType.SHOW_IMAGES:
                if( !waiting )
                {
                    pantalla.Clear();
                    SetButtonsState(Minigame_Button.ButtonStates.inactive);
                    pantalla.minigame.text_abajo.SetText(TextManager.GetText("Memorize"));      
                    // The wait length follows the image count through lapseShowImages, then play
                    // moves to PLAYING.
                    Wait(lapseShowImages[numImages-1], StateType.PLAYING);
                }
                break;

            case StateType.PLAYING :
                // completedStateInit guards the setup, so a new question is built once per entry
                // into PLAYING rather than every frame.
                if ( !completedStateInit ) 
                {
                    spritesIds = new Array();
                    spritesCentroIds = new Array();
                         
                    numButtons = numButtonsLevel[difficultyLevel];
                        
                    numCorrects = 0;
                
                    // numImages must be set before createNewQuestion, whose MarcarPendientes reads
                    // it.
                    numImages = rondas[1, rondaReglas];
                	createNewQuestion();

                    pantalla.minigame.ShowIcons(spritesCentro, numImages, true);                    
                    pantalla.minigame.text_abajo.SetText(TextManager.GetText("Identify"));
                    pantalla.minigame.text_central.SetText(TextManager.GetText(""));
                    // The sprites are loaded by createNewQuestion, so they are ready before being
                    // handed to the centre display and the buttons.
                    SetButtonsIcons (sprites);

                    completedStateInit = true;
                    pantalla.ShowState(state, true); 
            	}                
            	break;

            case StateType.ROUND_RESULT:
            	// Every frame of this state calls FlipIcon with false on the four centre slots,
            	// the reverse of the true calls made in createNewQuestion.
            	pantalla.minigame.FlipIcon (0, false);
                pantalla.minigame.FlipIcon (1, false);
                pantalla.minigame.FlipIcon (2, false);
                pantalla.minigame.FlipIcon (3, false);       		
            	if (!waiting) 
            	{
                	LimpiarPerndientes();                                               

                    pantalla.minigame.text_central.SetText(TextManager.GetText(""));
                    pantalla.minigame.ShowIcons(spritesCentro, 0, true);

            		if (isCorrect)
            		{
                        // Only a correct round recomputes rondaReglas; after a miss the next
                        // question uses the same row.
                        rondaReglas = Mathf.Min(rondaActual, rondas.GetUpperBound(1)-1);
                        
						Wait(lapseResultCorrect, StateType.PLAYING);
            		} 
            		else 
            		{
                        // After a miss the targets are shown again during the error pause.
                        pantalla.minigame.ShowIcons(spritesCentro, numImages, true);
                        Wait(lapseResultError, StateType.PLAYING);
            		}
            	}      		
            	break;  

        	case StateType.GAME_RESULT :
                pantalla.minigame.ShowIcons(spritesCentro, 0, true);
            	break;       	

        } 
	}

    /// <summary>
    /// A pick is right when the button's icon id equals any of the first numImages centre ids;
    /// right picks count toward numCorrects and clear the button's pending mark, and a wrong pick
    /// ends the round at once.
    /// </summary>
    public override void CheckIfCorrect(int id)
    {        
        // In god mode, any click completes the round.
        bool found = false;
        for (int iMain = 0; iMain < numImages; iMain++)
        {
            if (object.Equals(spritesCentroIds[iMain], spritesIds[id]))
            {
                found = true;
                break;
            }
        }
        if ( found )
        {
            MasterAudio.PlaySound("SFX_REPLY_RIGHT");
            numCorrects++;
            pendientesEncontrar[id] = false;
            buttons[id].SetState (Minigame_Button.ButtonStates.correct);
        }
        else 
        {
            MasterAudio.PlaySound("SFX_REPLY_WRONG_02");
            SetState(StateType.ROUND_RESULT);
            buttons[id].SetState (Minigame_Button.ButtonStates.incorrect);
        }

        // Reaching numImages right picks ends the round as a success and turns the still-active
        // buttons inactive.
        if ( numCorrects == numImages || GameManager.modoDios == true )
        {
            SetButtonsStateIf(Minigame_Button.ButtonStates.active, Minigame_Button.ButtonStates.inactive);
            isCorrect = true;
            SetState(StateType.ROUND_RESULT);
        }
    }

    /// <summary>
    /// Builds one question from row rondaReglas: draws targets, shuffles them, draws distractors
    /// that exclude the targets, appends the targets, shuffles the full list, flips some centre
    /// slots, then loads sprites and marks pending buttons. For example, a row with 4 in column 1,
    /// 2 in columns 2 and 3, and 4 in column 5 yields four centre ids and eight button ids.
    /// </summary>
    public virtual void createNewQuestion()
    {
        spritesIds = new Array();
        spritesCentroIds = new Array();


        // En caso de ser 2 set
        set1 = 0;
        set2 = 0;

        print("New Question | Ronda Reglas " + rondaReglas + " Max Reglas " + (rondas.GetUpperBound(1) - 1)+ " Ronda " + rondaActual);

        // set1 and set2 stay 0 unless the row asks for icons from that kind of set, so the later
        // calls with a zero count draw nothing from set 0.
        if (rondas[3, rondaReglas] > 0)
            set1 = ObtenerSet(false);
        if (rondas[4, rondaReglas] > 0)
            set2 = ObtenerSet(true);
        
        // Targets are drawn first so the distractor draws can exclude them through notIn.
        spritesCentroIds = spritesCentroIds.Concat(GetImagesSet(0, rondas[2, rondaReglas], null));
        spritesCentroIds = spritesCentroIds.Concat(GetImagesSet(set1, rondas[3, rondaReglas], null));
        spritesCentroIds = spritesCentroIds.Concat(GetImagesSet(set2, rondas[4, rondaReglas], null));

        // Shuffled before the distractors are drawn, so the centre order is random; button order
        // gets its own shuffle below.
        RandomizeArray(spritesCentroIds);

        spritesIds = spritesIds.Concat(GetImagesSet(0, rondas[5, rondaReglas], spritesCentroIds));
        spritesIds = spritesIds.Concat(GetImagesSet(set1, rondas[6, rondaReglas], spritesCentroIds));
        spritesIds = spritesIds.Concat(GetImagesSet(set2, rondas[7, rondaReglas], spritesCentroIds));
        // Every target is also a button, mixed among the distractors by the shuffle that follows.
        spritesIds = spritesIds.Concat(spritesCentroIds);


        RandomizeArray(spritesIds);

        if (rondas[8, rondaReglas] > 0) 
        {            
            // Random.Range with ints excludes the upper bound, so the offset runs from 1 to the
            // column 8 value. With column 8 at 2, column 1 at 4 and an offset of 3, slots 3 and 0
            // are flipped: the flipped slots are consecutive, wrapping around the image count.
            int random = UnityEngine.Random.Range (1, rondas[8, rondaReglas] + 1);
            for (int Random_ID = 0; Random_ID < rondas[8, rondaReglas]; Random_ID++ ) 
            {
                int Flipped_ID = (Random_ID + random) % rondas[1, rondaReglas];
                pantalla.minigame.FlipIcon (Flipped_ID, true);
            }
        }

        

        // Sprites and pending marks are set only after both id lists are final.
        LoadSprites();
        MarcarPendientes();
    }

    /// <summary>
    /// Draws numIconos distinct random ids from sets[setId], skipping ids already used in set 0 and
    /// ids in notIn. Returns an empty Array when the set holds fewer ids than asked, and null when
    /// 2000 draws have not filled the request.
    /// </summary>
    public virtual Array GetImagesSet(int setId, int numIconos, Array notIn)
    {
        int safe = 0;
        int findMe = -1;
        Array iconosSelected = new Array();

        // The set 0 history is cleared once it holds numIconosSet0 minus 40 ids: with 100 set 0
        // icons, after 60 have been used.
        if (iconosUsadosSet0.length >= (numIconosSet0 - 40)) // iconosrepetidos / set
        {
            iconosUsadosSet0 = new Array();
        }

        if (sets[setId].length < numIconos)
        {
            print("El set no tiene suficientes imagenes.");
        }        
        else
        {
            while (numIconos > 0)
            {
                // Rejected draws still count toward safe, so a set with few usable ids can reach
                // the 2000 limit.
                findMe = (int)sets[setId][UnityEngine.Random.Range(0, sets[setId].length)];
                
                // Mientras el array de iconos seleccionados ya tiene el icono, buscar otro
                if (InArray(iconosSelected, findMe)) findMe = -1;

                // Si el icono ya fué usado
                if (InArray(iconosUsadosSet0, findMe)) findMe = -1;

                // Si el icono se busca en un array que no puede contenerlo
                if (notIn != null && findMe != -1 && InArray(notIn, findMe)) findMe = -1;

                // Si todo fué bien, agregar a la generacion actual
                if ( findMe != -1)
                {
                    iconosSelected.Add(findMe);

                    //Agregar solo los del set 0 a la historia
                    if (setId == 0) iconosUsadosSet0.Add(findMe);

                    numIconos--;
                }
                safe++;
                if (safe > 2000)
                {
                    print("GetImagesSet Peto | Set " + setId + " numIcos " + numIconos + " arrIconos " + iconosSelected + " Ronda " + rondaReglas);
                    iconosSelected = null;
                    break;
                }
            }
        }
        return iconosSelected;
    }

    /// <summary>
    /// Walks the icon rows, skipping those whose set cell is negative, including cells that did not
    /// parse and became -1, adds each icon id to its set's list and registers each set id once as
    /// easy or hard. Set 0 is in neither list, so ObtenerSet returns it only on failure.
    /// </summary>
    public virtual void CrearSets()
    {
        sets = new Array[maxSetId+1];

        for (int iSet = 0; iSet < maxSetId+1; iSet++)
            sets[iSet] = new Array();

        for (int iRow = 0; iRow < reglasIconos.GetUpperBound(1); iRow++) 
        {
            if (reglasIconos[2, iRow] >= 0) 
            {                
                // Señalador set0 -> totalidad de iconos
                if (!InArray(setsFacilesIds, reglasIconos[2, iRow]) && reglasIconos[2, iRow] > 0 && reglasIconos[2, iRow] <= maxSet1Id )
                    setsFacilesIds.Add(reglasIconos[2, iRow]);
                if (!InArray(setsDificilesIds, reglasIconos[2, iRow]) && reglasIconos[2, iRow] > maxSet1Id )
                    setsDificilesIds.Add(reglasIconos[2, iRow]);

                // Fase 1 -> Agregar el id del icono al set especifico
                sets[reglasIconos[2, iRow]].Add(reglasIconos[0, iRow]);

                if (reglasIconos[2, iRow] == 0)
                    numIconosSet0++;                
            }
        }
    }

	/// <summary>
	/// Picks a random easy or hard set id not used since the last reset and records it. usados
	/// refers to the same Array as the field, so Add also updates the stored history. Returns 0
	/// after 1000 failed draws.
	/// </summary>
	public virtual int ObtenerSet(bool dificil) 
	{
        int safe = 0;
        bool found = false;
        int setEncontrado = 0;

        Array usados;
        Array seteables;

        if (!dificil)
        {
            usados = setsFacilesUsadosIds;
            seteables = setsFacilesIds;
        }
        else
        {
            usados = setsDificilesUsadosIds;
            seteables = setsDificilesIds;
        }

        // With four easy sets, after three draws the history is cleared before the fourth, so any
        // of the four may come next.
        if (usados.length >= (seteables.length-1))
        {
            usados = new Array();
            if (!dificil)
                setsFacilesUsadosIds = usados;
            else
                setsDificilesUsadosIds = usados;
        }
        while (!found)
        {
            setEncontrado = (int) seteables[ UnityEngine.Random.Range(0, seteables.length ) ];

            if (!InArray(usados, setEncontrado)) 
            {
                usados.Add(setEncontrado);
                found = true;
            }
            safe++;
            if (safe > 1000) 
            {
                setEncontrado = 0;
                print ("Peto ObtenerSets");
                break;
            }
        }
        return setEncontrado;
	}

    /// <summary>
    /// Largest value in column col over the row indices below GetUpperBound(1); it starts from 0,
    /// so negative cells never raise it.
    /// </summary>
    public virtual int FindMaxSet(int[,] intArray, int col) 
    {
        int maxValue = 0;
        for( int i=0; i< intArray.GetUpperBound(1); i++) 
        {
            maxValue = Mathf.Max(maxValue, intArray[col, i]);
        }
        return maxValue;
    }

    /// <summary>
    /// Icons load from Resources under Icons/ followed by the id; spritesIds can fill at most eight
    /// slots and spritesCentroIds four, the sizes of the arrays written here.
    /// </summary>
    public virtual void LoadSprites()
    {
        for (int i = 0; i < spritesIds.length; i++)
            sprites[i] = (Sprite)Resources.Load("Icons/" + spritesIds[i], typeof(Sprite));

        for (int i = 0; i < spritesCentroIds.length; i++)
            spritesCentro[i] = (Sprite)Resources.Load("Icons/" + spritesCentroIds[i], typeof(Sprite));        
    }

    /// <summary>
    /// Marks each of the first numButtons buttons whose id equals one of the first numImages centre
    /// ids. Marks are only set here; LimpiarPerndientes in ROUND_RESULT and InitPartida clear them.
    /// </summary>
    public virtual void MarcarPendientes()
    {
        for (int iBoton = 0; iBoton < numButtons; iBoton++)
        {
            for (int iImagen = 0; iImagen < numImages; iImagen++)
            {
                if (object.Equals(spritesCentroIds[iImagen], spritesIds[iBoton]))
                {
                    pendientesEncontrar[iBoton] = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// On show, blinks every button still marked pending, the targets the player did not find, then
    /// makes the remaining active buttons inactive.
    /// </summary>
    public override void ShowSolution(bool show)
    {
        pantalla.minigame.ShowIcons(show, numImages);
        pantalla.minigame.text_abajo.SetText(string.Empty);

        if (show == true)
        {
            pantalla.minigame.text_abajo.SetText(TextManager.GetText("Mistake"));

            for (int iRespuesta = 0; iRespuesta < numButtons; iRespuesta++)
                if (pendientesEncontrar[iRespuesta] == true)
                    buttons[iRespuesta].SetState (Minigame_Button.ButtonStates.incorrect_blink);

            SetButtonsStateIf(Minigame_Button.ButtonStates.active, Minigame_Button.ButtonStates.inactive);           
        }
    }

    /// <summary>
    /// Clears maxButtons entries of pendientesEncontrar, which holds eight.
    /// </summary>
    public virtual void LimpiarPerndientes()
    {
        for (int i = 0; i < maxButtons; i++)
            pendientesEncontrar[i] = false;
    }

    /// <summary>
    /// Shuffles in place. The index is drawn from 0 to i, so an element may keep its slot.
    /// </summary>
    public static void RandomizeArray(Array arr)
    {
        for(int i = arr.length - 1; i > 0; i--) {
          int index = UnityEngine.Random.Range(0, i + 1);
          object item = arr[i];
          arr[i] = arr[index];
          arr[index] = item;
        }
    }

    /// <summary>
    /// Compares with object.Equals, so a boxed entry matches only when it is an int holding the
    /// same value as findMe.
    /// </summary>
    public virtual bool InArray(Array inArray, int findMe)
    {
        for (int i = 0; i < inArray.length; i++)
            if (object.Equals(inArray[i], findMe))
                return true;

        return false;
    }

    /// <summary>
    /// Converts a [column, row] string grid to ints, writing -1 for any cell that does not parse.
    /// Each dimension of the result is GetUpperBound long, one less than the input, so a 10 by 20
    /// grid gives 9 by 19 and its last column and row are dropped.
    /// </summary>
    public static int[,] ArrayCastInt(string[,] inArray)
    {
        int checkValue;
        int[,] intArray = new int[inArray.GetUpperBound(0), inArray.GetUpperBound(1)];

        for (int y = 0; y < inArray.GetUpperBound(1); y++)
            for (int x = 0; x < inArray.GetUpperBound(0); x++)
                intArray[x, y] = int.TryParse(inArray[x, y], out checkValue) ? int.Parse(inArray[x, y]) : -1;

        return intArray;
    }

    /// <summary>
    /// Logs the bounds, then every cell row by row; unlike ArrayCastInt, the loops include the
    /// upper bound.
    /// </summary>
    public static void PrintMatrixInt(int[,] inArray)
    {
        print("PrintMatrixInt " + inArray.GetUpperBound(0) + " " + inArray.GetUpperBound(1));
        string completo = "";
        for (int y = 0; y <= inArray.GetUpperBound(1); y++)
        {
            for (int x = 0; x <= inArray.GetUpperBound(0); x++)
                completo += inArray[x, y] + " | ";

            completo += "\n\r";
        }
        print(completo);
    }

    /// <summary>
    /// Same row-by-row layout as PrintMatrixInt for a float grid, without the bounds line.
    /// </summary>
    public static void PrintMatrixFloat(float[,] inArray)
    {

        string completo = "";
        for (int y = 0; y <= inArray.GetUpperBound(1); y++)
        {
            for (int x = 0; x <= inArray.GetUpperBound(0); x++)
                completo += inArray[x, y] + " | ";

            completo += "\n\r";
        }
        print(completo);
    }

    /// <summary>
    /// Logs the easy and hard set ids, then the icon ids held by each set.
    /// </summary>
    public virtual void PrintArraySets()
    {
        string completo = "";

        completo = "SETS_FACILES -> ";
        for (int i = 0; i < setsFacilesIds.length; i++)
            completo += setsFacilesIds[i] + " | ";

        completo += "SETS_DIFICILES -> ";
        for (int i = 0; i < setsDificilesIds.length; i++)
            completo += setsDificilesIds[i] + " | ";
        completo += "\n\r";

        for (int iMatriz = 0; iMatriz < sets.Length; iMatriz++)
        {
            completo += "SET " + iMatriz + " -> ";
            for (int iRow = 0; iRow < sets[iMatriz].length; iRow++)
                completo +=  sets[iMatriz][iRow] + " | ";
            completo += "\n\r";
        }        

        print (completo);
    }

}
