// The library example: a calling game's part for the calls of the maker's library that the
// game itself never makes. It starts the engine stand-in as the host does (on its own PlayerPrefs file,
// the server setting left to the host: the stand-in server on 127.0.0.1), calls each on data of its own
// and prints what each gives. Run it with `dotnet run --project example`.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class LibraryExample
{
	// The game's own state, as GameStates keeps it.
	public class Estado
	{
		public int level;
		public string name;

		public override string ToString()
		{
			return "level " + level + ", name " + name;
		}
	}

	static void Show(string call, object result)
	{
		// The null check comes before the concatenation, so a null result prints as "> call =
		// null"; any other result prints through its ToString, e.g. an Estado as "level 3, name
		// Ana".
		Console.WriteLine("> " + call + " = " + (result ?? "null"));
	}

	public static int Main()
	{
		// A fresh file name per run, made unique by a GUID, so runs never share saved preferences;
		// it is put in the environment before Program.Start, which reads GAME_PLAYERPREFS, and
		// deleted at the end of Main.
		string prefs = Path.Combine(Path.GetTempPath(), "example-playerprefs-" + Guid.NewGuid().ToString("N") + ".json");
		Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", prefs);
		Program.Start("Main Menu");

		Console.WriteLine("== GameStates");
		GameStates states = new GameStates();
		states.SaveState("estado", new Estado { level = 3, name = "Ana" });
		Show("LoadState(\"estado\")", states.LoadState<Estado>("estado"));
		// "ninguno" was never saved, so this shows what LoadState gives for a missing key.
		Show("LoadState(\"ninguno\")", states.LoadState<Estado>("ninguno"));
		states.DebugState("estado", new Estado { level = 4, name = "Luis" });
		Show("LoadStateFromJson", states.LoadStateFromJson<Estado>("{\"level\":5,\"name\":\"Eva\"}"));
		string json = "{\"level\":7,\"name\":\"Teo\"}";
		// The state is written as a file named example_state.json in a Resources folder beside the
		// running program, used by the two loads below, then deleted again.
		string resource = Path.Combine(AppContext.BaseDirectory, "Resources", "example_state.json");
		File.WriteAllText(resource, json);
		// The checksum is the first 20 characters of EncDec.Encrypt over exactly this JSON text;
		// the next call passes twenty zeros, which is meant not to match.
		string checksum = EncDec.Encrypt(json, "CHECKSUM_KEY_PLACEHOLDER").Substring(0, 20);
		Show("LoadStateFromResources(matching checksum)", states.LoadStateFromResources<Estado>("example_state", checksum));
		Show("LoadStateFromResources(wrong checksum)", states.LoadStateFromResources<Estado>("example_state", "00000000000000000000"));
		File.Delete(resource);

		Console.WriteLine("== CsvParser");
		string csv = "id,name,score\n1,Ana,2.5\n2,Luis,4";
		// The same text is parsed twice; the flag decides whether the header line "id,name,score"
		// is kept as a row, so all has one row more than data.
		CsvParser all = new CsvParser(csv, false);
		CsvParser data = new CsvParser(csv, true);
		Show("with its first row: rows", all.Rows.Count + ", first " + string.Join("|", all.Rows[0]));
		Show("without its first row: rows", data.Rows.Count + ", first " + string.Join("|", data.Rows[0]));
		// With the header dropped, data.Rows[0] is the cells of "1,Ana,2.5": cell 0 is "1" and
		// cell 2 is "2.5".
		Show("parse<int>(id), parse<float>(score) of Ana", CsvParser.parse<int>(data.Rows[0][0]) + ", " + CsvParser.parse<float>(data.Rows[0][2]));
		Show("parse<bool>(\"true\")", CsvParser.parse<bool>("true"));
		Show("parse<string>(\"null\")", CsvParser.parse<string>("null"));

		Console.WriteLine("== LocaleTextReplacer");
		LocaleTextReplacer.TextFormat[] formats = (LocaleTextReplacer.TextFormat[])Enum.GetValues(typeof(LocaleTextReplacer.TextFormat));
		Text[] texts = new Text[formats.Length];
		for (int i = 0; i < formats.Length; i++)
		{
			// Each Text's object name carries its format, so that every object has its own name.
			texts[i] = Scenes.Add<Text>("Saludo " + formats[i]);
			texts[i].text = "hola {name}";
			LocaleTextReplacer replacer = texts[i].gameObject.AddComponent<LocaleTextReplacer>();
			replacer.key = "{name}";
			replacer.value = "ANA lópez";
			replacer.prefix = "<";
			replacer.sufix = ">";
			replacer.format = formats[i];
		}
		// All replacers are set up first, and one frame runs before any text is read.
		Engine.Frame();
		for (int i = 0; i < formats.Length; i++)
		{
			Show("\"hola {name}\", {name} = \"ANA lópez\", " + formats[i], texts[i].text);
		}

		Console.WriteLine("== RenmetraCloudSave");
		RenmetraCloudSave cloud = Scenes.Add<RenmetraCloudSave>("Cloud");
		cloud.OnSaveEvent("level=3", true);
		cloud.OnLoadEvent("level=3", false);
		// The three calls cover a missing server copy (null), an empty player copy ("") and both
		// copies present.
		Show("CloudResolveConflict(server none, player)", cloud.CloudResolveConflict(new RenmetraSaveResponse { data1 = null, data2 = "player" }));
		Show("CloudResolveConflict(server, player none)", cloud.CloudResolveConflict(new RenmetraSaveResponse { data1 = "server", data2 = "" }));
		Show("CloudResolveConflict(server, player)", cloud.CloudResolveConflict(new RenmetraSaveResponse { data1 = "server", data2 = "player" }));

		Console.WriteLine("== mobileIntegration");
		mobileIntegration.shareIntent("My score", "I scored 120", "Share");
		mobileIntegration.shareImageIntent("My score", "I scored 120", Path.Combine(Path.GetTempPath(), "score.png"), "Share");
		Show("hasInternet()", mobileIntegration.hasInternet());
		mobileIntegration.DisplayMetricsAndroid();
		Show("Density, WidthPixels, HeightPixels", mobileIntegration.Density + ", " + mobileIntegration.WidthPixels + ", " + mobileIntegration.HeightPixels);

		// Removes the preferences file chosen at the start; the example always returns 0.
		File.Delete(prefs);
		return 0;
	}
}
