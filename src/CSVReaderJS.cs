using System;
using System.Collections.Generic;

public class CSVReaderJS
{
	// Splits a CSV text into a grid indexed [column, row]: grid[x, y] is cell x of line y.
	// The grid is one larger than the data in each dimension, so its last column and last row
	// are empty (null); the ArrayCast* helpers of the callers drop them through GetUpperBound.
	// Lines split on '\n' ('\r' trimmed), cells on ','; empty lines at the end are ignored.
	public static string[,] SplitCsvGrid(string csvText)
	{
		string[] lines = csvText.Split('\n');
		int numLines = lines.Length;
		while (numLines > 0 && lines[numLines - 1].TrimEnd('\r') == string.Empty)
		{
			numLines--;
		}
		List<string[]> rows = new List<string[]>();
		int width = 0;
		for (int y = 0; y < numLines; y++)
		{
			string[] row = lines[y].TrimEnd('\r').Split(',');
			rows.Add(row);
			width = Math.Max(width, row.Length);
		}
		string[,] grid = new string[width + 1, rows.Count + 1];
		for (int y = 0; y < rows.Count; y++)
		{
			for (int x = 0; x < rows[y].Length; x++)
			{
				grid[x, y] = rows[y][x];
			}
		}
		return grid;
	}
}
