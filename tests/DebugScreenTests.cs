using System.Linq;
using UnityEngine;
using Xunit;

public class DebugScreenTests
{
	static T Find<T>(string name) where T : Component
	{
		return Engine.FindAny(name).GetComponent<T>();
	}

	// The Kid rules table, one icon a line: the screens print it back.
	static string[][] Rules()
	{
		return System.IO.File.ReadAllLines(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources/Csv/Kid/minigames_rules.csv")).Select(l => l.Split(',')).ToArray();
	}

	static int Count(string log, string text)
	{
		return log.Split(text).Length - 1;
	}

	[Fact]
	public void TestCSVPrintsTheRulesAndAQuestionForEachOf101RoundsAtEachDifficulty()
	{
		using (Play play = new Play().Start("testCSV"))
		{
			for (int dif = 0; dif <= 2; dif++)
			{
				Assert.Contains("Dificultad " + dif, play.Log);
			}
			Assert.Equal(4, Count(play.Log, "PrintMatrixInt"));
			string[][] rules = Rules();
			Assert.Contains(string.Join(" | ", rules[rules.Length - 2]) + " | ", play.Log);
			Assert.Equal(303, Count(play.Log, "-- Ronda actual"));
			testCSV test = Find<testCSV>("testCSV");
			Assert.Equal(rules.Take(rules.Length - 1).Max(r => int.Parse(r[1])), test.maxSetId);
			// The last round at the hardest difficulty: 4 icons in the centre, all of them on the 8 buttons.
			Assert.Equal(4, test.spritesCentroIds.length);
			Assert.Equal(8, test.spritesIds.length);
			Assert.All(test.spritesCentroIds.Cast<object>(), id => Assert.Contains(id, test.spritesIds.Cast<object>()));
			Assert.Contains(string.Join(",", test.spritesIds.Cast<object>()), play.Log);
			// A set that notIn leaves short of the request gives no icons, rather than drawing forever.
			UnityScript.Lang.Array one = new UnityScript.Lang.Array();
			one.Add(test.sets[0][0]);
			UnityScript.Lang.Array got = null;
			System.Threading.Thread draw = new System.Threading.Thread(() => got = test.GetImagesSet(0, test.sets[0].length, one)) { IsBackground = true };
			draw.Start();
			Assert.True(draw.Join(5000));
			Assert.Equal(0, got.length);
		}
	}

	[Fact]
	public void RoundsPastTheTableRepeatTheLastRound()
	{
		using (Play play = new Play().Start("testCSV"))
		{
			// Four rounds a table: rounds 3 to 100 all read the last one, at each difficulty.
			Assert.Equal(3 * 98, Count(play.Log, "-- Ronda actual 3\n"));
			Assert.Equal(3, Count(play.Log, "-- Ronda actual 0\n"));
		}
	}

	[Fact]
	public void TestMinigamesButtonsLaysOutLabelledButtonsWithIconsAndPrintsTheGrid()
	{
		using (Play play = new Play().Start("Test_Minigames_Buttons"))
		{
			Minigame_Button[] buttons = Find<Test_Minigames_Buttons>("Test_Minigames_Buttons").buttons;
			Assert.Equal(8, buttons.Length);
			Minigame_Button third = Find<Minigame_Button>("Contenedor_Boton_3");
			Assert.Same(GameObject.Find("Canvas").transform, third.transform.parent);
			Assert.Equal("150", third.b_text.actual_text);
			Assert.Equal("Icono 3", third.b_icon.actual_icon.name);
			Assert.Equal(Minigame_Button.ButtonContent.icon, third.content_type);
			// Right column, second row of four.
			RectTransform rect = third.GetComponent<RectTransform>();
			Assert.Equal(new Vector2(0.78f, 0.25f), rect.anchorMin);
			Assert.Contains(string.Join("|", Rules()[0]) + "||\n" + string.Join("|", Rules()[1]) + "||\n", play.Log);
			Assert.Contains("\n" + Rules()[30][1] + "\n", play.Log);
		}
	}

	// The screen started with its eight buttons, or with four as its inspector may set.
	[Theory]
	[InlineData(8)]
	[InlineData(4)]
	public void TestMinigamesButtonsControlsActOnEveryButtonAndTheBackKeyGoesToTheMainMenu(int start)
	{
		using (Play play = new Play().Start("Test_Minigames_Buttons"))
		{
			System.Action build = Engine.SceneBuilders["Test_Minigames_Buttons"];
			Engine.SceneBuilders["Test_Minigames_Buttons"] = () => { build(); Find<Test_Minigames_Buttons>("Test_Minigames_Buttons").num_botones = start; };
			Engine.LoadScene("Test_Minigames_Buttons");
			play.Do("wait 1", "send Test_Minigames_Buttons SetNumBotones 6", "send Test_Minigames_Buttons SetGlowColor 2",
				"send Toggle Encendido Press", "send Toggle Blink Press");
			// The controls act on the six buttons now in play, and on no other.
			Minigame_Button[] buttons = Find<Test_Minigames_Buttons>("Test_Minigames_Buttons").buttons;
			foreach (Minigame_Button button in buttons.Take(6))
			{
				Assert.Equal("Glow 2", button.b_glow.sprite.name);
				Assert.True(button.glow_anim.bools["Encendido"]);
				Assert.True(button.glow_anim.bools["Blink"]);
			}
			Assert.False(buttons[7].glow_anim.bools["Blink"]);
			play.Do("send Toggle Blink Press");
			Assert.False(buttons[0].glow_anim.bools["Blink"]);
			// Six buttons: rows a third high.
			Assert.Equal(2f / 3, Find<Minigame_Button>("Contenedor_Boton_3").GetComponent<RectTransform>().anchorMax.y, 4);
			play.Do("key Escape", "wait 1");
			Assert.Equal("Main Menu", Application.loadedLevelName);
			Assert.NotNull(GameObject.Find("GameManager"));
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheGlowFollowsTheToggleNotTheArgument(bool on)
	{
		using (Play play = new Play().Start("Test_Minigames_Buttons"))
		{
			play.Do("send Toggle Encendido set_isOn " + (on ? 1 : 0), "send Test_Minigames_Buttons ShowEncendido " + (on ? 0 : 1));
			Assert.Equal(on, Find<Minigame_Button>("Contenedor_Boton_0").glow_anim.bools["Encendido"]);
		}
	}

	// The button belongs to minigame 9 at difficulty 2; a press on another minigame changes nothing.
	[Theory]
	[InlineData(9, 2)]
	[InlineData(4, 0)]
	public void APressOnTheSelectedMinigameSetsGameManagersDifficultyAndMinigame(int selected, int difficulty)
	{
		using (Play play = new Play().Start("ButtonMenuController"))
		{
			play.Do("send GameManager SetDifficulty 0", "send GameManager SetMiniGame " + selected, "send ButtonMenuController Press");
			Assert.Equal(difficulty, GameManager.difficulty);
			Assert.Equal(selected, GameManager.selectedMiniGameId);
			Assert.DoesNotContain("has no receiver", play.Log);
		}
	}
}
