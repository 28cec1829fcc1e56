/*
 * Runs an addition minigame: each round picks a target sum from a rule table, fills the button
 * numbers, and the player taps numbers whose running total must reach the target.
 * createNewQuestion chooses the target and calls GenerateNewSet, then shuffles the first
 * numButtons entries of numbers, which the PLAYING step of Update writes onto the buttons.
 * CheckIfCorrect adds each tapped value to suma_actual and answer, then asks EsPosible whether the
 * remainder can still be made from the untapped numbers. A dead end undoes the tap, blinks the
 * buttons whose values EsPosible returns, and ends the round. answer, suma_actual and numbers are
 * shared by these methods and reset with each new question.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public partial class MGCP_Suma : MGCP_BASE
{
    /// <summary>
    /// Rows are grouped four per difficulty level and picked as difficultyLevel * 4 + band; in each
    /// row, entry 1 goes to GenerateNewSet and entries 2 and 3 bound the target sum, both
    /// inclusive.
    /// </summary>
    public int[][] reglas;
    public List<int> sets;
    /// <summary>
    /// Holds at most the three most recent targets, oldest first, so a new target repeats none of
    /// them.
    /// </summary>
    public List<int> used_questions;
    /// <summary>
    /// Values tapped so far this round, in tap order; an undone tap is removed from the end.
    /// </summary>
    public List<int> answer;
    /// <summary>
    /// Eight slots, of which only the first numButtons are shown, shuffled and searched.
    /// </summary>
    public int[] numbers;
    public int suma_actual;
    public int suma_objetivo;

    public MGCP_Suma()
    {
        // Each range spans at least four values, so the three remembered targets can never rule
        // out a whole range.
        reglas = new int[][] {
            new int[] {0, 2, 3, 9},    // facil solo dificil lo que se empieza
            new int[] {0, 2, 10, 15},  // mitad desde dificil lo que se empieza
            new int[] {0, 3, 14, 19},
            new int[] {0, 3, 20, 24},  // dificil lo que se acaba

            new int[] {1, 2, 7, 12},   // facil solo dificil lo que se empieza
            new int[] {1, 3, 11, 15},  // mitad desde dificil lo que se empieza
            new int[] {1, 3, 16, 20},
            new int[] {1, 3, 21, 24},  // dificil lo que se acaba

            new int[] {2, 3, 12, 16},  // facil solo dificil lo que se empieza
            new int[] {2, 3, 17, 22},  // mitad desde dificil lo que se empieza
            new int[] {2, 4, 20, 25},
            new int[] {2, 4, 26, 30}   // dificil lo que se acaba

        };
    }

    public override void InitMinigame()
    {
        boss_playing_initial_state = StateType.PLAYING;
        base.InitMinigame();
        minigameNameId = "mg7_name";
        sets = new List<int>();
        used_questions = new List<int>();
        answer = new List<int>();
        numbers = new int[8];
        suma_actual = 0;
        suma_objetivo = 0;
        SetButtonsContentType(Minigame_Button.ButtonContent.text);
    }

    public override void InitPartida()
    {
        base.InitPartida();
        pantalla.minigame.text_central.SetText(string.Empty);
    }

    public override void Update()
    {
        base.Update();

        switch(state)
        {
            case StateType.COUNTDOWN:
                if (!waiting)
                {
                    // The countdown sounds are stopped only while this profile's tutorial flag is
                    // still 0; the popup call is made either way.
                    if (PlayerPrefs.GetInt("Addition_tutorial" + "_" + GameManager.game_profile, 0) == 0)
                    {
                        MasterAudio.StopAllOfSound("SFX_ANIM_COUNTDOWN");
                        MasterAudio.StopAllOfSound("SFX_ANIM_TIMEUP");
                    }
                    ls.Show_PopUp("Addition_tutorial");
                    // numButtons is set here, before PLAYING, because createNewQuestion,
                    // SetNumbers, EsPosible and EncenderCorrectos all limit their loops to it.
                    numButtons = numButtonsLevel[difficultyLevel];
                    Wait(3, StateType.PLAYING);
                }
                break;

            case StateType.PLAYING:
                // completedStateInit makes this setup run once per entry into PLAYING;
                // createNewQuestion must come first so SetNumbers shows the freshly shuffled
                // values.
                if (!completedStateInit)
                {
                    pantalla.ShowState(state);
                    createNewQuestion();
                    SetNumbers(numbers);   
                    pantalla.minigame.text_central.SetText(string.Empty + suma_objetivo);
                    pantalla.minigame.text_abajo.SetText(TextManager.GetText("Add_me"));
                    completedStateInit = true;
                }
                break;

            case StateType.ROUND_RESULT:
                if (!waiting)
                {
                    // A correct round clears the target and prompt texts; a wrong one leaves them
                    // up while the highlighted buttons show a way to finish.
                    if(isCorrect)
                    {                        
                        pantalla.minigame.text_central.SetText(string.Empty);
                        pantalla.minigame.text_abajo.SetText(string.Empty);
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
                    // END leaves the minigame by loading the level selector scene once no wait is
                    // running.
                    Application.LoadLevel("Level Selector");
                }
                break;
        }
    }

    public override void CheckIfCorrect (int id)
    {
        // With GameManager.modoDios on, every tap ends the round as correct.
        suma_actual += numbers[id];
        answer.Add(numbers[id]);
        // EsPosible returns a subset of the untapped numbers for the remainder, and an empty list
        // means this tap left the target out of reach. Example: target 12 after taps 5 and 4
        // leaves 3 to find among the rest.
        List<int> lista_valores = EsPosible(suma_objetivo - suma_actual);
        PrintIntArray(lista_valores.ToArray());

        if (lista_valores.Count > 0)
        {
            buttons[id].SetState(Minigame_Button.ButtonStates.correct);
        }
        else
        {
            buttons[id].SetState(Minigame_Button.ButtonStates.incorrect);
        }

        // With the target hit exactly, the remainder is 0 and the returned list may be empty, so a
        // 0 is added to keep the tap counted as right.
        if(suma_actual == suma_objetivo)
        {
            lista_valores.Add(0);
        }

        
        if (lista_valores.Count > 0)
        {
            MasterAudio.PlaySound("SFX_REPLY_RIGHT");
            buttons[id].SetState(Minigame_Button.ButtonStates.correct);
        }
        else
        {
            MasterAudio.PlaySound("SFX_REPLY_WRONG_02");
            buttons[id].SetState(Minigame_Button.ButtonStates.incorrect);

            // The wrong value is taken back out of suma_actual and answer, so the recomputed list
            // shows a way to finish from the state before the bad tap.
            suma_actual -= numbers[id];
            answer.RemoveAt((answer.Count)-1);
            lista_valores = EsPosible(suma_objetivo - suma_actual);
            EncenderCorrectos(lista_valores);

            SetState(StateType.ROUND_RESULT);
        }

        // Reaching the target exactly, e.g. 5 + 4 + 3 for 12, marks the round correct.
        if (suma_actual == suma_objetivo || GameManager.modoDios == true)
        {
            isCorrect = true;
            SetState(StateType.ROUND_RESULT);
        }
    }

    /// <summary>
    /// Matches by value, so every button showing a listed number blinks, including buttons with
    /// equal values.
    /// </summary>
    public virtual void EncenderCorrectos(List<int> lista_valores)
    {
        for(int i = 0; i < numButtons; i++)
        {
            if (lista_valores.Contains(numbers[i]))
            {
                buttons[i].SetState(Minigame_Button.ButtonStates.incorrect_blink);
            }
        }
    }



    /// <summary>
    /// Exclusion is by value: any number equal to one already in answer is dropped from the
    /// candidates, even if it sits on a different button.
    /// </summary>
    public virtual List<int> EsPosible(int suma)
    {
        List<int> lista_numeros = new List<int>();
        for(int i = 0; i < numButtons; i++)
        {
            if (!answer.Contains(numbers[i]))
            {
                lista_numeros.Add(numbers[i]);
            }
        }

        return GetMinSumSet(lista_numeros.ToArray(), suma);

    }

    /// <summary>
    /// Joins answer with plus signs and appends the running total, e.g. answer 3, 5, 4 with
    /// suma_actual 12 gives "3+5+4=12"; it needs at least one entry, since answer[-1] throws
    /// otherwise.
    /// </summary>
    public virtual string ObtenerStrResultado()
    {
        String resultado = string.Empty;
        for (int i = 0; i < answer.Count - 1; i++)
        {
            resultado = resultado + answer[i] + "+";
        }
        resultado = resultado + answer[(answer.Count) - 1] + "=";
        resultado = resultado + suma_actual;
        return resultado;
    }

    public virtual void createNewQuestion ()
	{
        // hr is the hit ratio that selects the band: band 0 up to difficultyPercentage[0], bands 1
        // and 2 up to the next two thresholds, and band 3 above difficultyPercentage[2].
        float hr = hits / maxScoreLevel[difficultyLevel];
        suma_objetivo = 0;
        answer.Clear();

        while (suma_objetivo == 0)
        {
            if (hr <= difficultyPercentage[0])
            {
                // Random.Range with ints excludes its maximum, hence the + 1. Example:
                // difficultyLevel 1 in band 2 reads row 6, {1, 3, 16, 20}, giving a target from 16
                // to 20.
                suma_objetivo = UnityEngine.Random.Range(reglas[(difficultyLevel * 4) + 0][2], reglas[(difficultyLevel * 4) + 0][3] + 1);
            }
            if (hr > difficultyPercentage[0] && hr <= difficultyPercentage[1])
            {
                suma_objetivo = UnityEngine.Random.Range(reglas[(difficultyLevel * 4) + 1][2], reglas[(difficultyLevel*4) + 1][3] + 1);
            }
            if (hr > difficultyPercentage[1] && hr <= difficultyPercentage[2])
            {
                suma_objetivo = UnityEngine.Random.Range(reglas[(difficultyLevel * 4) + 2][2], reglas[(difficultyLevel*4) + 2][3] + 1);
            }
            if (hr > difficultyPercentage[2])
            {
                suma_objetivo = UnityEngine.Random.Range(reglas[(difficultyLevel * 4) + 3][2], reglas[(difficultyLevel*4) + 3][3] + 1);
            }

            // A repeat of a remembered target is reset to 0 and the loop draws again; 0 never ends
            // the loop early because every range starts above it.
            if (used_questions.Contains(suma_objetivo))
            {
                suma_objetivo = 0;
            }
            else
            {
                used_questions.Add(suma_objetivo);
            }
            if (used_questions.Count > 3)
            {
                used_questions.RemoveAt(0);
            }
        }
        

        // The band is tested again against the same hr, so the value passed to GenerateNewSet
        // comes from the same row as the target.
        if (hr <= difficultyPercentage[0])
        {
            GenerateNewSet(reglas[(difficultyLevel*4) + 0][1], suma_objetivo);
        }
        if (hr > difficultyPercentage[0] && hr <= difficultyPercentage[1])
        {
            GenerateNewSet(reglas[(difficultyLevel * 4) + 1][1], suma_objetivo);
        }
        if (hr > difficultyPercentage[1] && hr <= difficultyPercentage[2])
        {
            GenerateNewSet(reglas[(difficultyLevel * 4) + 2][1], suma_objetivo);
        }
        if (hr > difficultyPercentage[2])
        {
            GenerateNewSet(reglas[(difficultyLevel * 4) + 3][1], suma_objetivo);
        }
        
        // Only the first numButtons slots are shuffled; the result is converted back to int[].
        numbers = (int[])RandomizeArray(numbers, numButtons).ToBuiltin(typeof(int));
        suma_actual = 0;
        
        PrintIntArray(numbers);
	}

    /// <summary>
    /// Draws distinct values in [minVal, maxVal). The array starts filled with zeros, so 0 already
    /// counts as present and is never drawn; the range must hold at least size nonzero values or
    /// the loop never ends.
    /// </summary>
    public virtual int[] RandArray (int minVal, int maxVal, int size)
    {
        int[] intsInArray = new int [size];
        int nextInt = 0;

        int n = 0;
        while (n < size)
        {
            nextInt = UnityEngine.Random.Range(minVal, maxVal);
            if (!InArray(intsInArray, nextInt))
            {
                intsInArray[n] = nextInt;
                n++;
            }
        }
        return intsInArray;
    }

    public virtual bool InArrayMod (int[] array, int el, int @base)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (Mathf.Floor(array[i]/@base) == Mathf.Floor(el/@base))
            {
                return true;
            }
        }

        return false;
    }

    public virtual int[] RandArrayMod (int minVal, int maxVal, int size, int @base)
    {
        int[] intsInArray = new int [size];
        int nextInt = 0;

        int n = 0;
        while (n < size)
        {
            nextInt = UnityEngine.Random.Range(minVal, maxVal);
            if (!InArrayMod(intsInArray, nextInt, @base))
            {
                intsInArray[n] = nextInt;
                n++;
            }
        }
        return intsInArray;
    }

    /// <summary>
    /// Only acts when show is true; false changes nothing.
    /// </summary>
    public override void ShowSolution(bool show)
    {
        if (show == true)
        {
            SetButtonsStateIf(Minigame_Button.ButtonStates.active, Minigame_Button.ButtonStates.inactive);
        }
    }

    /// <summary>
    /// Reads only the first numButtons entries; the caller passes the int[] numbers.
    /// </summary>
    public virtual void SetNumbers(UnityScript.Lang.Array newNumbers)
    {
        for(int i = 0; i < numButtons; i++)
        {
            buttons[i].SetText(newNumbers[i].ToString());
        }
    }

    /// <summary>
    /// Fisher–Yates shuffle of positions 0 to max_pos - 1 in place; entries from max_pos on stay
    /// where they are, and the same array is returned.
    /// </summary>
    public virtual UnityScript.Lang.Array RandomizeArray(UnityScript.Lang.Array arr, int max_pos) // se le dice la maxima posicion a randomizar
    {
        for (int i = max_pos - 1; i >= 0; --i)
        {
            // At i = 0 the swap does nothing.
            int j = UnityEngine.Random.Range(0,i+1);
            object temp = arr[i];
            arr[i] = arr[j];
            arr[j] = temp;
        }
        return arr;
    }

    public virtual bool InArray(int[] array, int el)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == el)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Logs values with a trailing separator, e.g. {3, 5} prints "3 - 5 - ".
    /// </summary>
    public virtual void PrintIntArray (int[] arr)
    {
        string text = string.Empty;
        for (int n = 0; n < arr.Length; n++)
        {
            text = text + arr[n] + " - ";
        }

        print(text);
    }
}
