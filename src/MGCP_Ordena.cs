/*
 * Runs a number-ordering minigame. Each round fills the buttons with distinct random numbers and
 * picks ascending or descending order at random, and the player must press the numbers in that
 * order. createNewQuestion chooses the number range from how far the player's hits have progressed
 * and keeps the sorted copy in ordenados. CheckIfCorrect then moves actual through that copy one
 * press at a time.
 */
using System;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class MGCP_Ordena : MGCP_BASE
{
	public int[] numbers;

	/// <summary>
	/// The numbers in the order they must be pressed; actual is the index of the next one.
	/// </summary>
	public int[] ordenados;

	public int actual;

	/// <summary>
	/// True means ascending (Low_to_High); false means descending.
	/// </summary>
	public bool direccion;

	public override void InitMinigame()
	{
		boss_playing_initial_state = StateType.PLAYING;
		base.InitMinigame();
		minigameNameId = "mg2_name";
		numbers = new int[8];
		ordenados = new int[8];
		if (GameManager.game_profile == "Kid")
		{
			// For the Kid profile, progress must pass 2 before the widest number spans are used.
			difficultyPercentage = new float[3] { 0.35f, 0.7f, 2f };
		}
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
		switch (state)
		{
		case StateType.COUNTDOWN:
			if (!waiting)
			{
				if (UnityEngine.PlayerPrefs.GetInt("Order_tutorial" + "_" + GameManager.game_profile, 0) == 0)
				{
					MasterAudio.StopAllOfSound("SFX_ANIM_COUNTDOWN");
					MasterAudio.StopAllOfSound("SFX_ANIM_TIMEUP");
				}
				ls.Show_PopUp("Order_tutorial", true, true, 0.5f);
				// actual and numButtons are set before PLAYING builds the first question.
				actual = 0;
				numButtons = numButtonsLevel[difficultyLevel];
				Wait(3f, StateType.PLAYING);
			}
			break;
		case StateType.PLAYING:
			if (!completedStateInit)
			{
				pantalla.ShowState(state, true);
				createNewQuestion();
				SetNumbers(numbers);
				pantalla.minigame.text_central.SetText((!direccion) ? TextManager.GetText("High_to_Low") : TextManager.GetText("Low_to_High"));
				completedStateInit = true;
			}
			break;
		case StateType.ROUND_RESULT:
			if (!waiting)
			{
				if (isCorrect)
				{
					pantalla.minigame.text_central.SetText(string.Empty);
					Wait(lapseResultCorrect, StateType.PLAYING);
				}
				else
				{
					Wait(lapseResultError, StateType.PLAYING);
				}
			}
			break;
		case StateType.GAME_RESULT:
			break;
		case StateType.END:
			if (!waiting)
			{
				UnityEngine.Application.LoadLevel("Level Selector");
			}
			break;
		}
	}

	public override void CheckIfCorrect(int id)
	{
		// The pressed number must equal ordenados[actual]. A match advances actual, and a mismatch
		// ends the round at once. Once every number has been pressed (4 of 4 makes actual equal
		// ordenados.Length), or with modoDios set, the round is scored correct.
		buttons[id].SetState((numbers[id] != ordenados[actual]) ? Minigame_Button.ButtonStates.incorrect : Minigame_Button.ButtonStates.correct);
		if (numbers[id] == ordenados[actual])
		{
			MasterAudio.PlaySound("SFX_REPLY_RIGHT");
			actual++;
		}
		else
		{
			MasterAudio.PlaySound("SFX_REPLY_WRONG_02");
			SetState(StateType.ROUND_RESULT);
		}
		if (actual == ordenados.Length || GameManager.modoDios == true)
		{
			isCorrect = true;
			SetState(StateType.ROUND_RESULT);
		}
	}

	public virtual void createNewQuestion()
	{
		// Progress is hits over this level's maximum score. The final boss halves it and rounds to
		// a whole number, so 0.6 becomes 0.3 and then 0.
		float progress = hits / maxScoreLevel[difficultyLevel];
		if (mgc.is_final_boss)
		{
			progress = UnityEngine.Mathf.Round(progress / 2f);
		}
		// A draw above 5 in the range 0 to 10 picks ascending order, which gives about even odds.
		direccion = UnityEngine.Random.Range(0f, 10f) > 5f;
		actual = 0;
		// Up to the first threshold the numbers run from 10 to 98 with distinct tens digits, for
		// example 23, 47, 81. Between the first and second thresholds they are any distinct
		// numbers from 10 to 98.
		if (!(progress > difficultyPercentage[0]))
		{
			numbers = RandArrayMod(10, 99, numButtons, 10);
		}
		if (!(progress <= difficultyPercentage[0]) && !(progress > difficultyPercentage[1]))
		{
			numbers = RandArray(10, 99, numButtons);
		}
		int start;
		// Between the second and third thresholds all numbers fall in an 18-value span starting at
		// 11, 21 and so on up to 71; with a start of 41 they range from 41 to 58.
		if (!(progress <= difficultyPercentage[1]) && !(progress > difficultyPercentage[2]))
		{
			start = UnityEngine.Random.Range(1, 8) * 10 + 1;
			numbers = RandArray(start, start + 18, numButtons);
		}
		// Above the third threshold the span is 100 values starting between 151 and 841, for
		// example 311 to 410.
		if (!(progress <= difficultyPercentage[2]))
		{
			start = UnityEngine.Random.Range(15, 85) * 10 + 1;
			numbers = RandArray(start, start + 100, numButtons);
		}
		// Sorting a clone keeps numbers in button order; the reverse gives descending order.
		ordenados = (int[])numbers.Clone();
		System.Array.Sort(ordenados);
		if (!direccion)
		{
			System.Array.Reverse(ordenados);
		}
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
	/// Draws size distinct ints from minVal up to maxVal - 1 by rejection, so the range must hold
	/// at least size values or the loop never ends. Unfilled slots are 0, so 0 can never be
	/// accepted as a new value.
	/// </summary>
	public virtual int[] RandArray(int minVal, int maxVal, int size)
	{
		int[] result = new int[size];
		int value = 0;
		int count = 0;
		while (count < size)
		{
			value = UnityEngine.Random.Range(minVal, maxVal);
			if (!InArray(result, value))
			{
				result[count] = value;
				count++;
			}
		}
		return result;
	}

	public virtual bool InArrayMod(int[] array, int el, int @base)
	{
		for (int i = 0; i < array.Length; i++)
		{
			if (UnityEngine.Mathf.Floor(array[i] / @base) == UnityEngine.Mathf.Floor(el / @base))
			{
				return true;
			}
		}
		return false;
	}

	public virtual int[] RandArrayMod(int minVal, int maxVal, int size, int @base)
	{
		int[] result = new int[size];
		int value = 0;
		int count = 0;
		while (count < size)
		{
			value = UnityEngine.Random.Range(minVal, maxVal);
			if (!InArrayMod(result, value, @base))
			{
				result[count] = value;
				count++;
			}
		}
		return result;
	}

	/// <summary>
	/// Restores the direction hint. When showing, it blinks the button holding the next expected
	/// number and then deactivates the remaining active buttons.
	/// </summary>
	public override void ShowSolution(bool show)
	{
		pantalla.minigame.text_central.SetText((!direccion) ? TextManager.GetText("High_to_Low") : TextManager.GetText("Low_to_High"));
		if (show == true)
		{
			for (int i = 0; i < numButtons; i++)
			{
				if (numbers[i] == ordenados[actual])
				{
					buttons[i].SetState(Minigame_Button.ButtonStates.incorrect_blink);
				}
			}
			SetButtonsStateIf(Minigame_Button.ButtonStates.active, Minigame_Button.ButtonStates.inactive);
		}
	}

	/// <summary>
	/// Writes each of the first numButtons values as button text.
	/// </summary>
	public virtual void SetNumbers(Array newNumbers)
	{
		for (int i = 0; i < numButtons; i++)
		{
			buttons[i].SetText(newNumbers[i].ToString());
		}
	}
}
