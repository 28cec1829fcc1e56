// The start: a console program doing Unity's part. It reads the settings, starts the engine
// stand-in on a scene, then runs the player's typed commands, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length == 2 && args[0] == "--server")
		{
			// The game's server stand-in alone, so that what it keeps outlives the game's restarts
			// (GAME_SERVER points the game at it); Ctrl-C stops it.
			Console.WriteLine("Game server stand-in on " + GameServer.Shared(int.Parse(args[1])).Url);
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}
		Start(args.Length > 0 ? args[0] : "Main Menu");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Execute(line))
			{
				break;
			}
		}
		return 0;
	}

	// Settings come from the environment: GAME_PLAYERPREFS (the PlayerPrefs file), GAME_LANGUAGE
	// (the system language, a UnityEngine.SystemLanguage name), GAME_SEED (UnityEngine.Random), GAME_SERVER
	// (the game server's address; unset: the stand-in server, started in process on a free loopback port),
	// GAME_ADS_READY (set: the ad stand-ins have a video ready in every zone).
	public static void Start(string scene)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		Engine.PlayerPrefsFile = Setting("GAME_PLAYERPREFS", "playerprefs.json");
		Application.systemLanguage = Enum.Parse<SystemLanguage>(Setting("GAME_LANGUAGE", "English"));
		UnityEngine.Random.InitState(int.Parse(Setting("GAME_SEED", "0")));
		RenmetraConfiguration.GAME_SERVER = Setting("GAME_SERVER", null) ?? GameServer.Shared().Url;
		AdColony.AllZonesReady = UnityEngine.Advertisements.Advertisement.AllZonesReady = Setting("GAME_ADS_READY", null) != null;
		Scenes.Register();
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	static string Setting(string name, string fallback)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? fallback : value;
	}

	// Runs one typed command; false ends the program.
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		string rest = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
		case "wait":
			Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
			break;
		case "send":
			Send(rest);
			break;
		case "key":
			Engine.PressKey(Enum.Parse<KeyCode>(rest));
			Engine.Frame();
			break;
		case "drag":
			float[] p = rest.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
			Engine.Drag(new Vector3(p[0], p[1], 0f), new Vector3(p[2], p[3], 0f));
			break;
		case "show":
			Show(rest);
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("Unknown command: " + words[0] + " (wait S, send OBJECT METHOD [ARG], key Escape, drag X1 Y1 X2 Y2, show OBJECT, quit)");
			break;
		}
		return !Engine.QuitRequested;
	}

	// The methods that grant a purchase: only the billing reaches them, never a typed command.
	static readonly string[] Purchases = { "PurchaseMinigames", "PurchaseNoAds", "Call_Minigames", "Call_Remove_Ads", "purchaseCompleteCallback", "purchaseRestoreCallback" };

	// What a tap on a UI button does: SendMessage on the object of that name. Object names may
	// hold spaces, so the longest name that exists wins.
	static void Send(string rest)
	{
		string[] words = rest.Split(' ');
		if (words.Intersect(Purchases).Any())
		{
			Console.WriteLine("Refused: a purchase goes through the billing");
			return;
		}
		for (int n = words.Length - 1; n > 0; n--)
		{
			GameObject target = Engine.FindAny(string.Join(" ", words.Take(n)));
			if (target != null)
			{
				string method = words[n];
				string arg = string.Join(" ", words.Skip(n + 1));
				if (arg == string.Empty)
				{
					target.SendMessage(method);
				}
				else
				{
					target.SendMessage(method, Argument(arg));
				}
				return;
			}
		}
		Console.WriteLine("No object: " + rest);
	}

	static object Argument(string arg)
	{
		int i;
		float f;
		if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
		{
			return i;
		}
		if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
		{
			return f;
		}
		return arg;
	}

	// The object's components with their public fields (the game's) or properties (the
	// engine's, inherited ones too), as the screen would show them.
	public static void Show(string name)
	{
		GameObject go = Engine.FindAny(name);
		if (go == null)
		{
			Console.WriteLine("No object: " + name);
			return;
		}
		Console.WriteLine(go.name + (go.activeSelf ? string.Empty : " (inactive)"));
		ShowComponents(go, "  ", true);
	}

	// A field that holds a blank placeholder (a scene object that GameObject.Find does not find)
	// shows the placeholder's components beneath it, one level deep, but for its transform.
	static void ShowComponents(GameObject go, string indent, bool expand)
	{
		foreach (Component c in go.GetComponents<Component>().Where(c => expand || !(c is Transform)))
		{
			Console.WriteLine(indent + c.GetType().Name);
			for (Type b = c.GetType(); b != typeof(Component); b = b.BaseType)
			{
				MemberInfo[] members = b.Assembly == typeof(GameObject).Assembly
					? b.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && !typeof(Component).IsAssignableFrom(p.PropertyType)).ToArray()
					: b.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
				foreach (MemberInfo m in members)
				{
					object value = m is PropertyInfo p ? p.GetValue(c) : ((FieldInfo)m).GetValue(c);
					GameObject blank = value is Component v && v != null ? v.gameObject : value as GameObject;
					blank = blank != null && !Engine.Objects.Contains(blank) ? blank : null;
					Console.WriteLine(indent + "  " + m.Name + " = " + Format(value) + (blank != null && !blank.activeSelf ? " (inactive)" : string.Empty));
					if (expand && blank != null)
					{
						ShowComponents(blank, indent + "    ", false);
					}
				}
			}
		}
	}

	static string Format(object value)
	{
		if (value is UnityEngine.Object o)
		{
			return o == null ? "null" : o.name;
		}
		if (value is string || value == null)
		{
			return value == null ? "null" : "\"" + value + "\"";
		}
		if (value is System.Array a && a.Rank == 2)
		{
			return "[" + string.Join(", ", Enumerable.Range(0, a.GetLength(0)).Select(i => "[" + string.Join(", ", Enumerable.Range(0, a.GetLength(1)).Select(j => Format(a.GetValue(i, j)))) + "]")) + "]";
		}
		if (value is IEnumerable e)
		{
			return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
		}
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
