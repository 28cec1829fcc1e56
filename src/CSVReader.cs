using System;
using UnityEngine;

[Serializable]
public class CSVReader {
	
	/// <summary>
	/// Same grid as CSVReaderJS: grid[column, row].
	/// </summary>
	public static string[,] SplitCsvGrid(string csvText) {
		return CSVReaderJS.SplitCsvGrid(csvText);
	}
	
	/// <summary>
	/// Logs the whole grid at once, one line a row, cells separated by "|".
	/// </summary>
	public static void DebugOutputGrid(string[,] grid) {
		string textOutput = string.Empty;
		for (int y = 0; y < grid.GetLength(1); y++) {
			for (int x = 0; x < grid.GetLength(0); x++) {
				textOutput += grid[x, y];
				textOutput += "|";
			}
			textOutput += "\n";
		}
		Debug.Log(textOutput);
	}
}
