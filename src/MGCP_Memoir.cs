/*
 * Runs a memory minigame. Two CSV tables for the current profile are parsed into int grids: one
 * maps icon ids to set ids, and one gives the counts for each round. CrearSets groups the icon ids
 * into sets from the first table. In each round, createNewQuestion draws central icons from set 0
 * and from one easy and one hard set, SHOW_IMAGES shows them briefly, and PLAYING puts them on
 * buttons mixed with decoys from the same sets. The player must press every button that carries a
 * shown icon; one wrong press ends the round, and ShowSolution then blinks the buttons still
 * flagged in pendientesEncontrar.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class MGCP_Memoir : MGCP_BASE
{
	/// <summary>
	/// Scratch grid of raw cells; InitMinigame reuses it for both CSV files before each is
	/// converted to ints.
	/// </summary>
	public string[,] csv;

	/// <summary>
	/// Row 0 holds an icon id and row 1 its set id, one icon per column; an icon whose set id is
	/// negative is left out of every set.
	/// </summary>
	public int[,] reglasIconos;

	/// <summary>
	/// One column per round. Row 1 is the number of central images, rows 2 to 4 say how many come
	/// from set 0, the easy set and the hard set, and rows 5 to 7 how many decoys come from those
	/// same three sets.
	/// </summary>
	public int[,] rondas;

	public int maxSetId;

	public Array setsFacilesIds;

	public Array setsDificilesIds;

	public Array setsFacilesUsadosIds;

	public Array setsDificilesUsadosIds;

	/// <summary>
	/// Indexed by set id; each entry lists the icon ids of that set.
	/// </summary>
	public Array[] sets;

	/// <summary>
	/// Set-0 icons already drawn, so later rounds avoid repeating them until GetImagesSet resets
	/// the list.
	/// </summary>
	public Array iconosUsadosSet0;

	public int numIconosSet0;

	public Array spritesIds;

	public Array spritesCentroIds;

	public int set1;

	public int set2;

	/// <summary>
	/// Set ids from 1 up to this value count as easy, and larger ones as hard.
	/// </summary>
	public int maxSet1Id;

	/// <summary>
	/// Button icons; there are eight slots, so a round may place at most eight ids in spritesIds.
	/// </summary>
	public UnityEngine.Sprite[] sprites;

	public UnityEngine.Sprite[] spritesCentro;

	public int numImages;

	public int maxImages;

	/// <summary>
	/// One flag per button, true while its icon is a central one that has not yet been pressed.
	/// </summary>
	public bool[] pendientesEncontrar;

	public int numCorrects;

	public float[] lapseShowImages;

	public MGCP_Memoir()
	{
		numImages = 4;
		maxImages = 4;
		// Seconds the central icons stay visible, indexed by numImages minus one: one image shows
		// for 1 second and four for 2.5, so numImages must stay between 1 and 4.
		lapseShowImages = new float[4] { 1f, 1.5f, 2f, 2.5f };
	}

	public override void InitMinigame()
	{
		boss_playing_initial_state = StateType.SHOW_IMAGES;
		base.InitMinigame();
		minigameNameId = "mg1_name";
		sets = new Array().ToBuiltin(typeof(Array)) as Array[];
		maxSet1Id = 19;
		setsFacilesIds = new Array();
		setsDificilesIds = new Array();
		setsFacilesUsadosIds = new Array();
		setsDificilesUsadosIds = new Array();
		iconosUsadosSet0 = new Array();
		spritesIds = new Array();
		spritesCentroIds = new Array();
		sprites = new UnityEngine.Sprite[8];
		spritesCentro = new UnityEngine.Sprite[4];
		pendientesEncontrar = new bool[8];
		csv = CSVReaderJS.SplitCsvGrid((UnityEngine.Resources.Load("Csv/" + GameManager.game_profile + "/minigames_rules", typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset).text);
		reglasIconos = MGCP_Memoir.ArrayCastInt(csv);
		csv = CSVReaderJS.SplitCsvGrid((UnityEngine.Resources.Load("Csv/" + GameManager.game_profile + "/rondasMemoir_" + difficultyLevel, typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset).text);
		rondas = MGCP_Memoir.ArrayCastInt(csv);
		// The set count is needed before CrearSets, which sizes the sets array from it.
		maxSetId = FindMaxSet(reglasIconos, 1);
		CrearSets();
		rondaReglas = UnityEngine.Mathf.Min(rondaActual, rondas.GetUpperBound(1) - 1);
	}

	public override void InitPartida()
	{
		base.InitPartida();
		setsFacilesUsadosIds = new Array();
		setsDificilesUsadosIds = new Array();
		iconosUsadosSet0 = new Array();
		rondaActual = 0;
		rondaReglas = 0;
		spritesIds = new Array();
		spritesCentroIds = new Array();
		sprites = new UnityEngine.Sprite[8];
		spritesCentro = new UnityEngine.Sprite[4];
		pendientesEncontrar = new bool[8];
		// A count of 0 shows no central icons.
		pantalla.minigame.ShowIcons(spritesCentro, 0, true);
	}

	public override void Update()
	{
		base.Update();
		switch (state)
		{
		case StateType.COUNTDOWN:
			if (!waiting)
			{
				// While the tutorial preference is still 0, the countdown and time-up sounds are
				// stopped before the tutorial popup appears.
				if (UnityEngine.PlayerPrefs.GetInt("Memorize_tutorial" + "_" + GameManager.game_profile, 0) == 0)
				{
					MasterAudio.StopAllOfSound("SFX_ANIM_COUNTDOWN");
					MasterAudio.StopAllOfSound("SFX_ANIM_TIMEUP");
				}
				ls.Show_PopUp("Memorize_tutorial", true, true, 0.5f);
				Wait(3f, StateType.SHOW_IMAGES);
			}
			break;
		case StateType.SHOW_IMAGES:
			if (!completedStateInit)
			{
				SetButtonsState(Minigame_Button.ButtonStates.inactive);
				completedStateInit = true;
			}
			if (!waiting)
			{
				// The play timer is halted while the icons are being memorized.
				if (timer.playTimeEnabled)
				{
					timer.StopTime();
					print("STOP");
				}
				spritesIds = new Array();
				spritesCentroIds = new Array();
				pantalla.Clear();
				numCorrects = 0;
				numButtons = numButtonsLevel[difficultyLevel];
				// The central image count comes from row 1 of the current round column, and it
				// also selects the display time below.
				numImages = rondas[1, rondaReglas];
				createNewQuestion();
				pantalla.minigame.ShowIcons(spritesCentro, numImages, true);
				pantalla.minigame.text_central.SetText(TextManager.GetText(string.Empty));
				pantalla.minigame.text_abajo.SetText(TextManager.GetText("Memorize"));
				Wait(lapseShowImages[numImages - 1], StateType.PLAYING);
			}
			break;
		case StateType.PLAYING:
			if (!completedStateInit)
			{
				pantalla.ShowState(state, true);
				// A count of 0 hides the central icons, so the player has to choose from memory.
				pantalla.minigame.ShowIcons(spritesCentro, 0, true);
				pantalla.minigame.text_abajo.SetText(TextManager.GetText(string.Empty));
				pantalla.minigame.text_central.SetText(TextManager.GetText("Select"));
				SetButtonsIcons(sprites);
				completedStateInit = true;
			}
			break;
		case StateType.ROUND_RESULT:
			if (!waiting)
			{
				LimpiarPerndientes();
				pantalla.minigame.text_central.SetText(TextManager.GetText(string.Empty));
				if (isCorrect)
				{
					if (GameManager.infinityMode && !mgc.is_final_boss)
					{
						timer.StopTime();
					}
					// After a correct round the rule column follows rondaActual, capped at the
					// last column of the table.
					rondaReglas = UnityEngine.Mathf.Min(rondaActual, rondas.GetUpperBound(1));
					Wait(lapseResultCorrect, StateType.SHOW_IMAGES);
				}
				else
				{
					// After a mistake the central icons are shown again while ShowSolution marks
					// the buttons.
					pantalla.minigame.ShowIcons(spritesCentro, numImages, true);
					Wait(lapseResultError, StateType.SHOW_IMAGES);
				}
			}
			break;
		case StateType.GAME_RESULT:
			break;
		case StateType.END:
			break;
		}
	}

	/// <summary>
	/// Looks up the pressed button's icon among the first numImages central ids. A hit marks the
	/// button correct and clears its pending flag; a miss moves to ROUND_RESULT at once. When hits
	/// reach numImages (for example 3 of 3), the remaining active buttons turn inactive and the
	/// round is scored correct.
	/// </summary>
	public override void CheckIfCorrect(int id)
	{
		bool found = false;
		for (int i = 0; i < numImages; i++)
		{
			if (RuntimeServices.EqualityOperator(spritesCentroIds[i], spritesIds[id]))
			{
				found = true;
				break;
			}
		}
		if (found)
		{
			MasterAudio.PlaySound("SFX_REPLY_RIGHT");
			numCorrects++;
			pendientesEncontrar[id] = false;
			buttons[id].SetState(Minigame_Button.ButtonStates.correct);
		}
		else
		{
			MasterAudio.PlaySound("SFX_REPLY_WRONG_02");
			SetState(StateType.ROUND_RESULT);
			buttons[id].SetState(Minigame_Button.ButtonStates.incorrect);
		}
		// With modoDios set, any press ends the round as correct.
		if (numCorrects == numImages || GameManager.modoDios == true)
		{
			SetButtonsStateIf(Minigame_Button.ButtonStates.active, Minigame_Button.ButtonStates.inactive);
			isCorrect = true;
			SetState(StateType.ROUND_RESULT);
		}
	}

	public virtual void createNewQuestion()
	{
		spritesIds = new Array();
		spritesCentroIds = new Array();
		set1 = 0;
		set2 = 0;
		// Rows 3 and 4 decide whether an easy or a hard set is drawn. If not, set1 or set2 stays
		// 0, and because that row's count is not positive, GetImagesSet returns an empty array for
		// it.
		if (rondas[3, rondaReglas] > 0)
		{
			set1 = ObtenerSet(dificil: false);
		}
		if (rondas[4, rondaReglas] > 0)
		{
			set2 = ObtenerSet(dificil: true);
		}
		spritesCentroIds = spritesCentroIds.Concat(GetImagesSet(0, rondas[2, rondaReglas], null));
		spritesCentroIds = spritesCentroIds.Concat(GetImagesSet(set1, rondas[3, rondaReglas], null));
		spritesCentroIds = spritesCentroIds.Concat(GetImagesSet(set2, rondas[4, rondaReglas], null));
		RandomizeArray(spritesCentroIds);
		// Decoys are drawn with spritesCentroIds as the exclusion list, so no decoy matches a
		// central icon. The centrals are appended afterwards; for example, 2+1+1 decoys plus 4
		// centrals fill 8 buttons.
		spritesIds = spritesIds.Concat(GetImagesSet(0, rondas[5, rondaReglas], spritesCentroIds));
		spritesIds = spritesIds.Concat(GetImagesSet(set1, rondas[6, rondaReglas], spritesCentroIds));
		spritesIds = spritesIds.Concat(GetImagesSet(set2, rondas[7, rondaReglas], spritesCentroIds));
		spritesIds = spritesIds.Concat(spritesCentroIds);
		RandomizeArray(spritesIds);
		// The sprites must be loaded after the final shuffle so that each slot lines up with its
		// id, and MarcarPendientes needs both id arrays in their final order.
		LoadSprites();
		MarcarPendientes();
	}

	/// <summary>
	/// Draws numIconos distinct icon ids at random from sets[setId]. It rejects ids already chosen
	/// in this call, ids in iconosUsadosSet0, and ids in notIn when that is given; ids taken from
	/// set 0 are recorded as used. It returns an empty array when the set is smaller than
	/// numIconos, and null after more than 1000 draws.
	/// </summary>
	public virtual Array GetImagesSet(int setId, int numIconos, Array notIn)
	{
		int attempts = 0;
		int iconId = -1;
		Array chosenIcons = new Array();
		// The used list is cleared once eight or fewer unused set-0 icons remain; with 30 set-0
		// icons, it resets after 22 have been drawn.
		if (iconosUsadosSet0.length >= numIconosSet0 - 8)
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
				iconId = RuntimeServices.UnboxInt32(sets[setId][UnityEngine.Random.Range(0, sets[setId].length)]);
				if (InArray(chosenIcons, iconId))
				{
					iconId = -1;
				}
				if (InArray(iconosUsadosSet0, iconId))
				{
					iconId = -1;
				}
				if (notIn != null && iconId != -1 && InArray(notIn, iconId))
				{
					iconId = -1;
				}
				if (iconId != -1)
				{
					chosenIcons.Add(iconId);
					if (setId == 0)
					{
						iconosUsadosSet0.Add(iconId);
					}
					numIconos--;
				}
				attempts++;
				if (attempts > 1000)
				{
					print("GetImagesSet Peto | Set " + setId + " numIcos " + numIconos + " arrIconos " + chosenIcons);
					chosenIcons = null;
					break;
				}
			}
		}
		return chosenIcons;
	}

	/// <summary>
	/// Each icon with a non-negative set id is appended to sets[setId]. Each new set id from 1 to
	/// maxSet1Id is recorded once as easy, each one above that as hard, and set-0 icons are counted
	/// into numIconosSet0. maxSetId must already be known, because sets has maxSetId + 1 entries
	/// indexed by set id.
	/// </summary>
	public virtual void CrearSets()
	{
		sets = new Array[maxSetId + 1];
		for (int i = 0; i < maxSetId + 1; i++)
		{
			sets[i] = new Array();
		}
		for (int j = 0; j < reglasIconos.GetUpperBound(1); j++)
		{
			if (reglasIconos[1, j] >= 0)
			{
				if (!InArray(setsFacilesIds, reglasIconos[1, j]) && reglasIconos[1, j] > 0 && reglasIconos[1, j] <= maxSet1Id)
				{
					setsFacilesIds.Add(reglasIconos[1, j]);
				}
				if (!InArray(setsDificilesIds, reglasIconos[1, j]) && reglasIconos[1, j] > maxSet1Id)
				{
					setsDificilesIds.Add(reglasIconos[1, j]);
				}
				sets[reglasIconos[1, j]].Add(reglasIconos[0, j]);
				if (reglasIconos[1, j] == 0)
				{
					numIconosSet0++;
				}
			}
		}
	}

	/// <summary>
	/// Picks a random easy or hard set id that is not in the matching used list and adds it there;
	/// usedIds is the field's own array, so Add and Clear change the stored history. Once all but
	/// one candidate have been used, the history is cleared: with 5 easy sets, after 4 picks the
	/// next draw is from all 5. After more than 1000 failed draws it returns 0, which is set 0.
	/// </summary>
	public virtual int ObtenerSet(bool dificil)
	{
		int attempts = 0;
		bool found = false;
		int result = 0;
		Array usedIds = (dificil ? setsDificilesUsadosIds : setsFacilesUsadosIds);
		Array candidateIds = (dificil ? setsDificilesIds : setsFacilesIds);
		if (usedIds.length >= candidateIds.length - 1)
		{
			usedIds.Clear();
		}
		while (!found)
		{
			result = RuntimeServices.UnboxInt32(candidateIds[UnityEngine.Random.Range(0, candidateIds.length)]);
			if (!InArray(usedIds, result))
			{
				usedIds.Add(result);
				found = true;
			}
			attempts++;
			if (attempts > 1000)
			{
				result = 0;
				print("Peto ObtenerSets");
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the largest value in row 1 of the grid; it starts from 0, so an all-negative row
	/// gives 0.
	/// </summary>
	public virtual int FindMaxSet(int[,] intArray, int col)
	{
		int maxSet = 0;
		for (int i = 0; i < intArray.GetUpperBound(1); i++)
		{
			maxSet = UnityEngine.Mathf.Max(maxSet, intArray[1, i]);
		}
		return maxSet;
	}

	/// <summary>
	/// Sprites are loaded from Resources under Icons/ with the id as the file name; spritesIds may
	/// hold at most 8 ids and spritesCentroIds at most 4 to fit the arrays.
	/// </summary>
	public virtual void LoadSprites()
	{
		int i;
		for (i = 0; i < spritesIds.length; i++)
		{
			sprites[i] = (UnityEngine.Sprite)UnityEngine.Resources.Load("Icons/" + spritesIds[i], typeof(UnityEngine.Sprite));
		}
		for (i = 0; i < spritesCentroIds.length; i++)
		{
			spritesCentro[i] = (UnityEngine.Sprite)UnityEngine.Resources.Load("Icons/" + spritesCentroIds[i], typeof(UnityEngine.Sprite));
		}
	}

	/// <summary>
	/// Flags each of the first numButtons buttons whose id matches one of the first numImages
	/// central ids. Flags start false because InitPartida and every round result clear them.
	/// </summary>
	public virtual void MarcarPendientes()
	{
		for (int i = 0; i < numButtons; i++)
		{
			for (int j = 0; j < numImages; j++)
			{
				if (RuntimeServices.EqualityOperator(spritesCentroIds[j], spritesIds[i]))
				{
					pendientesEncontrar[i] = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// When showing, blinks each button still flagged as pending, meaning a central icon the player
	/// did not find, and makes the remaining active buttons inactive.
	/// </summary>
	public override void ShowSolution(bool show)
	{
		pantalla.minigame.ShowIcons(show, numImages);
		pantalla.minigame.text_abajo.SetText(string.Empty);
		if (show != true)
		{
			return;
		}
		pantalla.minigame.text_abajo.SetText(TextManager.GetText("Mistake"));
		for (int i = 0; i < numButtons; i++)
		{
			if (pendientesEncontrar[i] == true)
			{
				buttons[i].SetState(Minigame_Button.ButtonStates.incorrect_blink);
			}
		}
		SetButtonsStateIf(Minigame_Button.ButtonStates.active, Minigame_Button.ButtonStates.inactive);
	}

	/// <summary>
	/// Clears flags for maxButtons entries, so maxButtons must not exceed the eight slots.
	/// </summary>
	public virtual void LimpiarPerndientes()
	{
		for (int i = 0; i < maxButtons; i++)
		{
			pendientesEncontrar[i] = false;
		}
	}

	/// <summary>
	/// Shuffles in place by the Fisher-Yates method, swapping each position from the end with a
	/// random position at or before it.
	/// </summary>
	public static void RandomizeArray(Array arr)
	{
		for (int i = arr.length - 1; i > 0; i--)
		{
			// Random.Range with ints excludes its maximum, so j runs from 0 to i.
			int j = UnityEngine.Random.Range(0, i + 1);
			object temp = arr[i];
			arr[i] = arr[j];
			arr[j] = temp;
		}
	}

	/// <summary>
	/// Compares with Boo's runtime equality, so boxed ints stored in the Array match the int
	/// argument by value.
	/// </summary>
	public virtual bool InArray(Array inArray, int findMe)
	{
		for (int i = 0; i < inArray.length; i++)
		{
			if (RuntimeServices.EqualityOperator(inArray[i], findMe))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Converts a string grid to ints in the same row and column layout, writing -1 for cells that
	/// do not parse. The output is GetUpperBound(0) by GetUpperBound(1) cells, so the last index of
	/// each dimension is not copied; a 3 by 5 grid gives 2 by 4.
	/// </summary>
	public static int[,] ArrayCastInt(string[,] inArray)
	{
		int result;
		int[,] output = new int[inArray.GetUpperBound(0), inArray.GetUpperBound(1)];
		for (int i = 0; i < inArray.GetUpperBound(1); i++)
		{
			for (int j = 0; j < inArray.GetUpperBound(0); j++)
			{
				output[j, i] = (int.TryParse(inArray[j, i], out result) ? int.Parse(inArray[j, i]) : (-1));
			}
		}
		return output;
	}

	/// <summary>
	/// Debug dump that prints one line per column, with the cells separated by bars.
	/// </summary>
	public static void PrintMatrixInt(int[,] inArray)
	{
		print("PrintMatrixInt " + inArray.GetUpperBound(0) + " " + inArray.GetUpperBound(1));
		string text = string.Empty;
		for (int i = 0; i <= inArray.GetUpperBound(1); i++)
		{
			for (int j = 0; j <= inArray.GetUpperBound(0); j++)
			{
				text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(inArray[j, i], " | "));
			}
			text = text + "\n\r";
		}
		print(text);
	}

	public static void PrintMatrixFloat(float[,] inArray)
	{
		string text = string.Empty;
		for (int i = 0; i <= inArray.GetUpperBound(1); i++)
		{
			for (int j = 0; j <= inArray.GetUpperBound(0); j++)
			{
				text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(inArray[j, i], " | "));
			}
			text = text + "\n\r";
		}
		print(text);
	}

	/// <summary>
	/// Debug dump of the easy and hard set ids, followed by the icon ids of every set.
	/// </summary>
	public virtual void PrintArraySets()
	{
		string text = "SETS_FACILES -> ";
		int i;
		for (i = 0; i < setsFacilesIds.length; i++)
		{
			text = text + setsFacilesIds[i] + " | ";
		}
		text = text + "SETS_DIFICILES -> ";
		for (i = 0; i < setsDificilesIds.length; i++)
		{
			text = text + setsDificilesIds[i] + " | ";
		}
		text = text + "\n\r";
		for (int j = 0; j < sets.Length; j++)
		{
			text = text + "SET " + j + " -> ";
			for (int k = 0; k < sets[j].length; k++)
			{
				text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(sets[j][k], " | "));
			}
			text = text + "\n\r";
		}
		print(text);
	}
}
