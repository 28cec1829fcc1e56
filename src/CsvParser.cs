using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Parser that converts a string in csv format to a data structure
/// You can set the parser to ignore the first row
/// </summary>
public class CsvParser  {
	
	/// <summary>
	/// Original csv text data as string
	/// </summary>
	string input;
	
	/// <summary>
	/// True if the first row in the csv file must be ignored
	/// </summary>
	public bool ignoreFirst;
	
	/// <summary>
	/// Total number of cols per row
	/// </summary>
	public int rowCount;
	
	/// <summary>
	/// List of rows, each row contains a list of cols
	/// </summary>
	List<string[]> rows;


	/// <summary>
	/// Constructor from a csv string
	/// </summary>
	/// <param name='data'>
	/// String containing the csv data
	/// </param>
	/// <param name='ignore_first'>
	/// Ignore the first row
	/// </param>
	public CsvParser (string data, bool ignore_first) {
		input = data;
		ignoreFirst = ignore_first;
		rows = new List<string[]> ();
		// Parse errors are only logged, so Rows may be partly filled or empty afterwards; a null
		// data throws at Split and lands here too.
		try{
			ParseInput ();
		}
		catch (System.Exception ex) {
			Debug.Log(ignore_first +": " + data);
			Debug.Log(ex.Message);
			Debug.Log(ex.StackTrace);
		}		
	}
	
	/// <summary>
	/// Returns all rows
	/// </summary>
	public List<string[]> Rows {
		get {
			return rows;
		}
	}
	
	
	/// <summary>
	/// Parses the csv string
	/// </summary>
	public void ParseInput () {			
		rows.Clear ();
		
		// Get rows in an array
		string[] _rows = input.Split(new char[]{'\n'});
			
		// Traverse rows
		foreach (string _row in _rows) {				
			// Get cols of each row and add it to the list
			string[] cols = _row.Split(new char[]{','});
			// Text ending in a newline adds a last row holding one empty string.
			rows.Add(cols);
		}
	
		// Split always returns at least one element, so there is always a row to remove here.
		if (ignoreFirst)
			rows.RemoveAt(0);
	}
	

	/// <summary>
	/// Parses the specified string and converts it to the specified type, if not null
	/// </summary>
	/// <param name='val'>
	/// Value.
	/// </param>
	/// <typeparam name='T'>
	/// The 1st type parameter.
	/// </typeparam>
	public static T parse<T> (string val) {
		object parsedVal = null;
		
		// The literal text "null" gives default(T), for example 0 for int or false for bool.
		if (val == "null")
			return default(T);
		
		if (typeof(T) == typeof(bool)) {
			parsedVal = bool.Parse(val);
		} else if (typeof(T) == typeof(int)) {
			parsedVal = int.Parse(val);
		} else if (typeof(T) == typeof(float)) {
			// The decimal separator follows the current culture.
			parsedVal = float.Parse(val);
		} else if (typeof(T) == typeof(string)) {
			parsedVal = val;
		}
		
		// Any T other than bool, int, float or string reaches this cast with null.
		return (T)parsedVal;
	}
}
