using UnityEngine;

/// <summary>
/// PlayerPrefs with the same calls. The real package encrypts the values; here they are stored
/// unencrypted, under the same key, through PlayerPrefs.
/// </summary>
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
