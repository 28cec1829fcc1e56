/*
 * Turns objects into JSON text and back with Newtonsoft.Json's JsonConvert, using its default
 * settings.
 */
using Newtonsoft.Json;

public class RenmetraUtils {

	public static string GetJsonFromClass(object classe){
		return JsonConvert.SerializeObject (classe);
	}

	public static T GetFromJson<T>(string json){
		return JsonConvert.DeserializeObject<T> (json);
	}
}
