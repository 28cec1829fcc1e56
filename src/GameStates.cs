/*
 * Loads and stores state objects as JSON text. SaveState writes a class's JSON into
 * PlayerPrefsEncrypted under a key, and LoadState reads it back. LoadStateFromResources reads a
 * Resources text asset, can verify it against a checksum, and deserializes it with
 * Newtonsoft.Json. Empty text from any source yields default of the requested type.
 */
using System;
using UnityEngine;

public class GameStates
{
	
	public GameStates ()
	{			
	}
	
	public static string GetTextFile(string file_path)
	{		
		string result = string.Empty;
		// The "as" cast gives null when the asset is missing or isn't a TextAsset, so callers
		// receive string.Empty and compare against it instead of null.
		TextAsset asset = Resources.Load(file_path) as TextAsset;
		if (asset != null)
		{
			result = asset.text;
		}
		return result;
	}

	public void SaveState(string nomVariable, System.Object classe) {
		string estado = RenmetraUtils.GetJsonFromClass(classe);
		PlayerPrefsEncrypted.SetString(nomVariable, estado);
	}

	/// <summary>
	/// Builds the same JSON SaveState would store but only logs it, writing nothing.
	/// </summary>
	public void DebugState(string nomVariable, System.Object classe) {
		string estado = RenmetraUtils.GetJsonFromClass(classe);
		Debug.Log(estado);
	}

	public Tipus LoadStateFromJson<Tipus>(string json) 
	{
		// Only an exactly empty string short-circuits, returning default(Tipus), e.g. null for a
		// class or 0 for int.
		if (json == string.Empty)
			return default(Tipus);
		
		Newtonsoft.Json.JsonSerializerSettings configuration = new Newtonsoft.Json.JsonSerializerSettings();
		Tipus salida = Newtonsoft.Json.JsonConvert.DeserializeObject<Tipus>(json,configuration);
		return salida;
	}

	public Tipus LoadStateFromResources<Tipus>(string path , string checksum) 
	{		
		string json = GetTextFile(path);		
		if (json == string.Empty)
			return default(Tipus);

		// A null checksum skips verification. Otherwise the first 20 characters of
		// EncDec.Encrypt's result for the text must equal checksum exactly, or the mismatch is
		// logged and default returned.
		if (checksum != null)
		{
			string control = EncDec.Encrypt(json, "CHECKSUM_KEY_PLACEHOLDER").Substring(0,20);
			if (control != checksum)
			{
                Debug.LogError(path + " checksum protection failed: " + checksum + " " + control);
				return default(Tipus);
			}
		}
        
		Newtonsoft.Json.JsonSerializerSettings configuration = new Newtonsoft.Json.JsonSerializerSettings();
		Tipus salida = Newtonsoft.Json.JsonConvert.DeserializeObject<Tipus>(json,configuration);
		return salida;
	}

	public Tipus LoadState<Tipus>(string nomVariable) 
	{
		// A missing key yields the string.Empty default, which maps to default(Tipus).
		string estado = PlayerPrefsEncrypted.GetString(nomVariable, string.Empty);
		if (estado != string.Empty)
		{
			Newtonsoft.Json.JsonSerializerSettings configuration = new Newtonsoft.Json.JsonSerializerSettings();
			Tipus salida = Newtonsoft.Json.JsonConvert.DeserializeObject<Tipus>(estado,configuration);
			return salida;
		}
		return default(Tipus);
	}

		
}
