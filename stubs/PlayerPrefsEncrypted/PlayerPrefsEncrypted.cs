// Stands in for the encrypted PlayerPrefs package that the maker's library calls (AdVideoManager, GameStates):
// the same calls, the values stored unencrypted, under the same key, through PlayerPrefs.
using UnityEngine;

public static class PlayerPrefsEncrypted
{
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
}
