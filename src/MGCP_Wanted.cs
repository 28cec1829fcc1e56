/*
 * Runs a find-the-face minigame: a target face is shown in the center and the player must tap the
 * button carrying the same image among decoys and blanks. InitMinigame loads a per-profile,
 * per-difficulty CSV of round rules into rondas, and rondaReglas selects the column used for the
 * current round. createNewQuestion builds the list of face ids and shuffles it. LoadSprites then
 * loads the matching sprites and writes the shuffled order back into spritesIds, so button indices
 * line up for CheckIfCorrect and ShowSolution. A single tap ends each round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class MGCP_Wanted : MGCP_BASE
{
    public string[,] csv;
    /// <summary>
    /// Round rules by [row, column]: column rondaReglas holds the current round, row 1 the number
    /// of filled buttons, row 2 the decoys from set 0 and row 3 the decoys from the target's set.
    /// </summary>
    public int[,] rondas;
    /// <summary>
    /// Face id per button after LoadSprites; -1 marks an empty slot.
    /// </summary>
    public List<int> spritesIds;
    /// <summary>
    /// Encoded as set * 100 + face, e.g. set 3, face 7 is 307; 0 means no target has been chosen
    /// yet.
    /// </summary>
    public int spriteCentroId;
    public Sprite[] sprites;
    public Sprite[] spriteCentro;

    public int set_pregunta;
    public int cara_pregunta;
    /// <summary>
    /// Shuffled position of the previous target, so the next layout places it elsewhere.
    /// </summary>
    public int last_position;
    public int[] imagenes_por_set;

    public MGCP_Wanted()
    {
        // Number of faces in each set, indexed by set; set 0 supplies only decoys.
        imagenes_por_set = new int[] {45, 19, 19, 19, 19, 19, 19, 19, 19, 19};
    }

    public override void InitMinigame()
    {
        boss_playing_initial_state = StateType.PLAYING;
        base.InitMinigame();
        minigameNameId = "mg3_name";
        spritesIds = new List<int>();
        spriteCentroId = 0;
        sprites = new Sprite[8];
        spriteCentro = new Sprite[1];

        // The CSV path includes profile and difficulty level, so each pair of them needs its own
        // file.
        csv = CSVReaderJS.SplitCsvGrid(((TextAsset)Resources.Load("Csv/" + GameManager.game_profile + "/rondasWanted_" + difficultyLevel, typeof(TextAsset))).text);

        rondas = ArrayCastInt(csv);
        rondaReglas = Mathf.Min(rondaActual, (rondas.GetUpperBound(1))-1);
    }

    public override void InitPartida()
    {
        base.InitPartida();
        spritesIds = new List<int>();
        spriteCentroId = 0;
        sprites = new Sprite[8];
        spriteCentro = new Sprite[1];

        rondaActual = 0;
        rondaReglas = 0;
    }

    public override void Update()
    {
        base.Update();

        switch(state)
        {   
            case StateType.COUNTDOWN:
                if (!waiting)
                {
                    // Countdown sounds are cut only while this profile's tutorial flag is 0.
                    if (PlayerPrefs.GetInt("Wanted_tutorial" + "_" + GameManager.game_profile, 0) == 0)
                    {
                        MasterAudio.StopAllOfSound("SFX_ANIM_COUNTDOWN");
                        MasterAudio.StopAllOfSound("SFX_ANIM_TIMEUP");
                    }
                    ls.Show_PopUp("Wanted_tutorial");
                    Wait(3, StateType.PLAYING);
                }

                break;

            case StateType.PLAYING:
                if (!completedStateInit)
                {
                    // Runs once per entry into PLAYING; createNewQuestion must fill sprites and
                    // spriteCentro before they are shown.
                    pantalla.ShowState(state);
                    createNewQuestion();
                    pantalla.minigame.ShowIcons(spriteCentro, 1, true);
                    pantalla.minigame.text_abajo.SetText(TextManager.GetText("Catch_it"));
                    pantalla.minigame.text_central.SetText(TextManager.GetText(""));
                    SetButtonsIcons(sprites);
                    completedStateInit = true;
                }
                break;

            case StateType.ROUND_RESULT:
                if (!waiting)
                {
                    if(isCorrect)
                    {
                        // Clamps the rule column so rounds beyond the table keep using its last
                        // column.
                        rondaReglas = Mathf.Min(rondaActual, rondas.GetUpperBound(1));
                        pantalla.minigame.text_abajo.SetText(TextManager.GetText(""));
                        Wait(lapseResultCorrect, StateType.PLAYING);
                    }
                    else
                    {
                        Wait(lapseResultError, StateType.PLAYING);
                    }
                }
                break;

            case StateType.GAME_RESULT:
                if (!waiting)
                {
                    
                }
                break;

            case StateType.END:
                if (!waiting)
                {
                    
                }
                break;
        }
    }

    public override void CheckIfCorrect (int id)
    {
        // Any tap settles the round: a match marks it correct and deactivates the other buttons,
        // while a miss marks only the tapped button.
        if(spritesIds[id] == spriteCentroId || GameManager.modoDios == true)
        {
            MasterAudio.PlaySound("SFX_REPLY_RIGHT");
            buttons[id].SetState(Minigame_Button.ButtonStates.correct);
            SetButtonsStateIf(Minigame_Button.ButtonStates.active, Minigame_Button.ButtonStates.inactive);
            isCorrect = true;
        }
        else
        {
            MasterAudio.PlaySound("SFX_REPLY_WRONG_02");
            buttons[id].SetState(Minigame_Button.ButtonStates.incorrect);
        }
        SetState(StateType.ROUND_RESULT);
    }

    public virtual void createNewQuestion ()
    {
        int index = 0;
        UnityScript.Lang.Array barajados = null;

        spritesIds.Clear();
        // The set is drawn from 1 to 9, so an id is at least 100 and never 0; the target therefore
        // carries over to later questions until spriteCentroId is reset to 0, as InitMinigame and
        // InitPartida do.
        if (spriteCentroId == 0)
        {
          set_pregunta = UnityEngine.Random.Range(1, imagenes_por_set.Length);
          cara_pregunta = UnityEngine.Random.Range(0, imagenes_por_set[set_pregunta]);

          spriteCentroId = ((set_pregunta * 100) + cara_pregunta);
        }

        spritesIds.Add(spriteCentroId);

        // These ids skip the set * 100 offset, so they are faces of set 0.
        while (spritesIds.Count < rondas[2, rondaReglas] + 1)
        {

              index = UnityEngine.Random.Range(0, imagenes_por_set[0]);
              if (!spritesIds.Contains(index))
              {
                    spritesIds.Add(index);
              }
        }
        // Decoys from the target's own set get the set * 100 offset; the Contains check keeps them
        // distinct from each other and from the target.
        while (spritesIds.Count < rondas[3, rondaReglas] + rondas[2, rondaReglas] + 1)
        {

              index = UnityEngine.Random.Range(0, imagenes_por_set[set_pregunta]);
              index += 100 * set_pregunta ;
              if (!spritesIds.Contains(index))

              {
                    spritesIds.Add(index);
              }
        }

        // Pads with -1 blank slots. Example: numButtons 8 and rows 1, 2, 3 holding 6, 2, 3 give 1
        // target + 2 + 3 decoys + 2 blanks = 8.
        for (int i = 0; i < numButtons - rondas[1, rondaReglas]; i++)
        {

            spritesIds.Add(-1);
        }

        barajados = RandomizeArray(spritesIds.ToArray());

        // Reshuffles until the target lands away from the slot it held last round; last_position
        // starts at 0.
        while (object.Equals(barajados[last_position], spriteCentroId))
        {
              barajados = RandomizeArray(spritesIds.ToArray());
        }

        last_position = IndexOfArray(barajados, spriteCentroId);

        
        LoadSprites(barajados);

        PrintList(spritesIds);
        print(spriteCentroId + "\n");
    }

    /// <summary>
    /// Blank slots get the Naves/Null sprite and an inactive button, and the others load from Caras
    /// Wanted by id. Writing arr back into spritesIds keeps each button index matched to its face.
    /// </summary>
    public virtual void LoadSprites(UnityScript.Lang.Array arr)
    {
        for (int i = 0; i < spritesIds.Count; i++)
        {
            sprites[i] = object.Equals(arr[i], -1) ? (Sprite)Resources.Load("Naves/Null", typeof(Sprite)) : (Sprite)Resources.Load("Caras Wanted/" + arr[i], typeof(Sprite));
            spritesIds[i] = (int)arr[i];

            if (object.Equals(arr[i], -1))
            {
                buttons[i].SetState(Minigame_Button.ButtonStates.inactive);
            }

        }
        spriteCentro[0] = (Sprite)Resources.Load("Caras Wanted/" + spriteCentroId, typeof(Sprite));
    }

    /// <summary>
    /// Blinks the target's button and disables the remaining active ones.
    /// </summary>
    public override void ShowSolution(bool show)
    {
        if (show == true)
        {
            pantalla.minigame.text_abajo.SetText(TextManager.GetText("Mistake"));
            for(int i = 0; i < numButtons; i++)
            {
                if (spritesIds[i] == spriteCentroId)
                {
                    buttons[i].SetState(Minigame_Button.ButtonStates.incorrect_blink);
                }
            }
            SetButtonsStateIf(Minigame_Button.ButtonStates.active, Minigame_Button.ButtonStates.inactive);
        }
    }

    /// <summary>
    /// Fisher–Yates shuffle over the whole array in place; the same instance is returned.
    /// </summary>
    public static UnityScript.Lang.Array RandomizeArray (UnityScript.Lang.Array arr)
    {
        for (int i = (arr.length)-1; i > 0; --i)
        {
            int j = UnityEngine.Random.Range(0,i+1);
            object temp = arr[i];
            arr[i] = arr[j];
            arr[j] = temp;
        }
        return arr;
    }

    /// <summary>
    /// Compares boxed entries with object.Equals, so only an int of equal value matches.
    /// </summary>
    public virtual bool InArray (UnityScript.Lang.Array inArray, int findMe)
    {
        for (int i = 0; i < inArray.length; i++)
        {
            if (object.Equals(inArray[i], findMe))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first matching index, or -1 when absent.
    /// </summary>
    public virtual int IndexOfArray (UnityScript.Lang.Array inArray, int findMe)
    {
        for (int i = 0; i < inArray.length; i++)
        {
            if (object.Equals(inArray[i], findMe))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The output takes each dimension's upper bound as its size and the loops stop below it; any
    /// cell that does not parse as an int becomes -1.
    /// </summary>
    public static int[,] ArrayCastInt (string[,] inArray)
    {
        int valor;
        valor = 0;
        int[,] outArray = new int[inArray.GetUpperBound(0), inArray.GetUpperBound(1)];
        for (int x = 0; x < inArray.GetUpperBound(1); x++)
        {
            for (int y = 0; y < inArray.GetUpperBound(0); y++)
            {
                outArray[y,x] = !int.TryParse(inArray[y,x], out valor) ? -1 : int.Parse(inArray[y,x]);
            }
        }
        return outArray;
    }

    /// <summary>
    /// Logs entries as "- 3- 7".
    /// </summary>
    public static void PrintList (List<int> lista)
    {
        string text = string.Empty;
        for (int n = 0; n < lista.Count; n++)
        {
            text = text + "- " + lista[n];
        }

        print(text);
    }

    /// <summary>
    /// Prints both upper bounds, then one line per second-dimension index.
    /// </summary>
    public static void PrintMatrixInt (int[,] inArray)
    {
        print("PrintMatrixInt " + inArray.GetUpperBound(0) + " " + inArray.GetUpperBound(1));
        string texto = string.Empty;
        for (int y = 0; y <= inArray.GetUpperBound(1); y++)
        {
            for (int x = 0; x <= inArray.GetUpperBound(0); x++)
            {
                texto += inArray[x,y] + " | ";
            }
            texto += ("\n\r");
        }

        print(texto);
    }
}
