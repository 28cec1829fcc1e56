/*
 * Builds randomized icon questions from CSV tables for the current game profile and logs them. The
 * rules file becomes an int matrix indexed [column,row], with column 0 an icon id and column 1 its
 * set id. FindMaxSet must run before CrearSets, which sizes the sets array by that maximum. Each
 * of three difficulty tables then drives 101 questions: createNewQuestion reads icon counts from
 * columns 2 to 7, picks sets with ObtenerSet and draws icons with GetImagesSet.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[System.Serializable]
public class testCSV : MonoBehaviour {
	
	public string[,] csv;
	public int[,] reglasIconos;
	public int[,] rondas;
	public int maxSetId;
	public UnityScript.Lang.Array setsIds;
	/// <summary>
	/// Set ids already drawn; cleared per difficulty and whenever nearly all are used.
	/// </summary>
	public UnityScript.Lang.Array setsUsadosIds;
	/// <summary>
	/// Icon ids grouped by set id; index 0 holds icons whose set id is 0.
	/// </summary>
	public UnityScript.Lang.Array[] sets;
	public int rondaActual;
	public int numIconos;
	public UnityScript.Lang.Array spritesIds;
	public UnityScript.Lang.Array spritesCentroIds;
	public int set1;
	public int set2;
	public int numButtons = 8;
	public Sprite[] sprites;
	public Sprite[] spritesCentro;
	
	public virtual void Start () {	
		sets = new UnityScript.Lang.Array[0];
		setsIds = new UnityScript.Lang.Array();
		setsUsadosIds = new UnityScript.Lang.Array();
		rondaActual = 0;
		csv = CSVReaderJS.SplitCsvGrid(((TextAsset)Resources.Load("Csv/"+GameManager.game_profile+"/minigames_rules",typeof(TextAsset))).text);
		reglasIconos = ArrayCastInt(csv);
		PrintMatrixInt(reglasIconos);
		print(FindMaxSet(reglasIconos,1));
		maxSetId = FindMaxSet(reglasIconos,1);
		CrearSets();

		for (int dif = 0; dif <= 2; dif++) {
			setsUsadosIds = new UnityScript.Lang.Array();
			print("Dificultad "+dif);
			csv = CSVReaderJS.SplitCsvGrid(((TextAsset)Resources.Load("Csv/"+GameManager.game_profile+"/rondasMemoir_"+dif,typeof(TextAsset))).text);
			rondas = ArrayCastInt(csv);
			PrintMatrixInt(rondas);
			for (int l = 0; l <= 100; l++) {
				rondaActual = l;
				// Rounds beyond the table's last index replay the last one, so every iteration
				// reads valid round data.
				if (l > rondas.GetUpperBound(1)) rondaActual = rondas.GetUpperBound(1);
				print("-- Ronda actual "+rondaActual);
				createNewQuestion();
			}
		}
	}

	public virtual void PrintDebug() {
		print("Sets "+set1+" "+set2);
		print (setsUsadosIds);
	}

	public virtual void createNewQuestion() {
		spritesIds = new UnityScript.Lang.Array();
		spritesCentroIds = new UnityScript.Lang.Array();
		set1 = 0;
		set2 = 0;
		// A set is drawn only when its count is positive; otherwise the id stays 0 and the
		// zero-count draw returns an empty list.
		if (rondas[3,rondaActual] > 0) set1 = ObtenerSet();
		if (rondas[4,rondaActual] > 0) set2 = ObtenerSet();
		spritesCentroIds = spritesCentroIds.Concat( GetImagesSet(0,rondas[2,rondaActual],null) );
		spritesCentroIds = spritesCentroIds.Concat( GetImagesSet(set1,rondas[3,rondaActual],null) );
		spritesCentroIds = spritesCentroIds.Concat( GetImagesSet(set2,rondas[4,rondaActual],null) );
		print(spritesCentroIds);
		
		// Each draw passes spritesIds as notIn, so these three groups share no icon ids.
		spritesIds = spritesIds.Concat( GetImagesSet(0,rondas[5,rondaActual],spritesIds) );
		spritesIds = spritesIds.Concat( GetImagesSet(set1,rondas[6,rondaActual],spritesIds) );
		spritesIds = spritesIds.Concat( GetImagesSet(set2,rondas[7,rondaActual],spritesIds) );
		// Center icons join the list before the shuffle, so their positions mix with the rest.
		spritesIds = spritesIds.Concat( spritesCentroIds );
		
		RandomizeArray(spritesIds);
		print(spritesIds);
	}

	public virtual UnityScript.Lang.Array GetImagesSet(int setId,int numIconos,UnityScript.Lang.Array notIn) {
		int imgId = -1, libres = 0;
		UnityScript.Lang.Array setImagesSelected = new UnityScript.Lang.Array();
		// When the set's icons outside notIn are too few this returns an empty list instead of
		// looping forever.
		for (int i = 0; i < sets[setId].length; i++) if (notIn == null || !InArray(notIn,(int)sets[setId][i])) libres++;
		// For example, a 5-icon set with 3 ids in notIn and a request for 3 gives libres 2, so an
		// empty list is returned.
		if (libres < numIconos) print("El set no tiene suficientes imagenes.");
		else {
			// Loops until enough distinct icons are drawn.
			while (numIconos > 0) {
				imgId = (int)sets[setId][UnityEngine.Random.Range(0,sets[setId].length)];
				if (InArray(setImagesSelected,imgId)) imgId = -1;
				if (notIn != null && InArray(notIn,imgId)) imgId = -1;
				if (imgId != -1) {
					setImagesSelected.Add(imgId);
					numIconos--;
				}
			}
		}
		return setImagesSelected;
	}

	public virtual int ObtenerSet() {
		int rep = 0;
		bool seleccionado = false;
		int setRes = 0;
		// With 5 set ids the list is cleared once 4 are used, so the fifth call may pick any set
		// again.
		if (setsUsadosIds.length >= setsIds.length-1) setsUsadosIds = new UnityScript.Lang.Array();
		while (!seleccionado) {
			setRes = (int)setsIds[UnityEngine.Random.Range(0,setsIds.length)];
			if (!InArray(setsUsadosIds,setRes)) {
				setsUsadosIds.Add(setRes);
				seleccionado = true;
			}
			rep++;
			// After 1000 rejected draws the shared set 0 is returned instead.
			if (rep > 1000) {
				setRes = 0;
				break;
			}
		}
		return setRes;
	}
	
	public virtual void CrearSets() {
		sets = new UnityScript.Lang.Array[maxSetId+1];
		for (int setId = 0; setId < (maxSetId+1); setId++) sets[setId] = new UnityScript.Lang.Array();
		// Rows with a negative set id, including unparsable cells mapped to -1, are skipped.
		for (int i = 0; i < reglasIconos.GetUpperBound(1); i++) {
			if (reglasIconos[1,i] >= 0) {
				// Set 0 never enters setsIds, so ObtenerSet returns it only as the fallback.
				if (!InArray(setsIds,reglasIconos[1,i]) && reglasIconos[1,i] > 0 ) setsIds.Add(reglasIconos[1,i]);
				sets[reglasIconos[1,i]].Add(reglasIconos[0,i]);
				numIconos++;
			}
		}
	}
	
	/// <summary>
	/// Scans column 1 of each row and returns the largest value, or 0 when all are lower.
	/// </summary>
	public virtual int FindMaxSet(int[,] intArray,int col) {
		int currentLargest = 0;
		for (int filas = 0; filas < intArray.GetUpperBound(1); filas ++) {
			currentLargest = Mathf.Max(currentLargest,intArray[1,filas]);
		}
		return currentLargest;
	}
	
	/// <summary>
	/// Fisher–Yates shuffle in place; the int overload of Random.Range excludes its maximum, so j
	/// covers 0 to i.
	/// </summary>
	public static void RandomizeArray(UnityScript.Lang.Array arr)
	{
		for (int i = arr.length - 1; i > 0; i --) {
			var j = UnityEngine.Random.Range(0,i+1);
			var tmp = arr[i];
			arr[i] = arr[j];
			arr[j] = tmp;
		}
	}
	
	public virtual bool InArray(UnityScript.Lang.Array inArray,int findMe) {
		for (int i = 0; i < inArray.length; i ++) {
			// object.Equals compares the boxed element with the boxed int, so only int elements of
			// equal value match.
			if (object.Equals(inArray[i], findMe)) return true;
		}
		return false;
	}

	/// <summary>
	/// Fills a matrix sized by the input's upper bounds, storing -1 for any cell that does not
	/// parse, so "7" becomes 7 and "abc" becomes -1.
	/// </summary>
	public static int[,] ArrayCastInt(string[,] inArray) {
		int numOut;
		int[,] outArray = new int[inArray.GetUpperBound(0),inArray.GetUpperBound(1)];
		for (int i = 0; i < inArray.GetUpperBound(1); i++) {
			for (int e = 0; e < inArray.GetUpperBound(0); e++) {
				if( !int.TryParse( inArray [e,i] , out numOut)) {
					outArray[e,i] = -1;
				} else {
					outArray[e,i] = int.Parse(inArray[e,i]);
				}
				
			}
		}
		return outArray;
	}
	
	public static void PrintMatrixInt(int[,] inArray) {
		print("PrintMatrixInt "+inArray.GetUpperBound(0)+" "+inArray.GetUpperBound(1));
		string rowString = string.Empty;
		for (int i = 0; i <= inArray.GetUpperBound(1); i++) {
			for (int e = 0; e <= inArray.GetUpperBound(0); e++) {
				rowString = rowString + inArray[e,i]+" | ";
			}
			rowString = rowString + "\n\r";
		}
		print(rowString);
	}

	public static void PrintMatrixFloat(float[,] inArray) {
		string rowString = string.Empty;
		for (int i =0;i<=inArray.GetUpperBound(1);i++) {
			for (int e=0;e<=inArray.GetUpperBound(0);e++) {
				rowString = rowString + inArray[e,i]+" | ";
			}
			rowString = rowString + "\n\r";
		}
		print(rowString);
	}

	/// <summary>
	/// Logs the selectable set ids, then each set's icon ids on its own line.
	/// </summary>
	public virtual void PrintArraySets() {
		string arrayString = "SETS -> ";
		for (int i = 0; i < setsIds.length; i ++) {
			arrayString = arrayString + setsIds[i] +" | ";
		}
		arrayString = arrayString + "\n\r";
		for (int e = 0; e < sets.Length; e ++) {
			arrayString = arrayString +"SET "+e+" -> ";
			for (int l = 0; l < sets[e].length; l ++) {
				arrayString = arrayString + sets[e][l] +" | ";
			}
			arrayString = arrayString + "\n\r";
		}
		print (arrayString);
	}
}
