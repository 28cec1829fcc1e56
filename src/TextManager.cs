using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TextManager
{
	private static TextManager instance;
	private static Dictionary<string, string> textos = new Dictionary<string, string>();

	public static TextManager GetInstance()
	{
		if (instance == null)
		{
			instance = new TextManager();
		}
		return instance;
	}

	// Reads Resources/Languages/<lang>.txt: one "key=text" a line, "\n" in a text is a line break.
	public static void LoadLanguage(string lang)
	{
		TextAsset asset = Resources.Load("Languages/" + lang, typeof(TextAsset)) as TextAsset;
		textos.Clear();
		foreach (string linea in asset.text.Split('\n'))
		{
			string texto = linea.TrimEnd('\r');
			int igual = texto.IndexOf('=');
			if (igual <= 0)
			{
				continue;
			}
			textos[texto.Substring(0, igual)] = texto.Substring(igual + 1).Replace("\\n", "\n");
		}
	}

	// An empty key gives an empty text; a key with no text gives the key itself.
	public static string GetText(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return string.Empty;
		}
		string texto;
		if (textos.TryGetValue(key, out texto))
		{
			return texto;
		}
		return key;
	}
}
