using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static MinigameScreen;

public class MinigameSet2Tests
{
	static void WaitFor(Play play, StateType state)
	{
		for (int i = 0; i < 900 && Mg.state != state && Mg.state != StateType.GAME_RESULT; i++)
		{
			play.Do("wait 0.1");
		}
		Assert.Contains(Mg.state, new[] { state, StateType.GAME_RESULT });
	}

	static IEnumerable<int> Active
	{
		get { return Enumerable.Range(0, Mg.numButtons).Where(i => Button(i).is_active); }
	}

	static string Icon(Fadeable_Icon f)
	{
		return f.actual_icon.name.Substring("Icons/".Length);
	}

	static string Text(int i)
	{
		return Button(i).b_text.actual_text;
	}

	// The centre icons on screen.
	static string[] Shown()
	{
		Minigame_Pantalla_Central c = Centre;
		int n = Mg is MGCP_Siluetas ? ((MGCP_Siluetas)Mg).numImages : 1;
		return new[] { c.image1, c.image2, c.image3, c.image4 }.Take(n).Select(Icon).ToArray();
	}

	// A row of the group table: its icons, without the question's id and the trailing 0.
	static string[] Row(int q)
	{
		return ((TextAsset)Resources.Load("Csv/Kid/group_rules")).text.Split('\n')[q].Split(',').Skip(1).Where(c => c != "0").ToArray();
	}

	// Agrupa's question, found by its text, and its icons in that row of the group table.
	static string[] Group()
	{
		return Row(Enumerable.Range(0, 63).First(n => TextManager.GetText("qg_" + n) == Centre.text_central.actual_text));
	}

	// Whether the button is the next right answer, read from the screen.
	static bool IsRight(int i)
	{
		if (Mg is MGCP_Deletrea)
		{
			string word = TextManager.GetText("i_" + Icon(Centre.image1));
			return Text(i) == word[Spelled()].ToString();
		}
		if (Mg is MGCP_Ordena)
		{
			IEnumerable<int> left = Active.Select(b => int.Parse(Text(b)));
			return int.Parse(Text(i)) == (Centre.text_central.actual_text == TextManager.GetText("Low_to_High") ? left.Min() : left.Max());
		}
		string icon = Icon(Button(i).b_icon);
		return Mg is MGCP_Agrupa ? Group().Contains(icon) : Shown().Contains(icon);
	}

	// Letters of the word already tapped: the buttons lit as correct.
	static int Spelled()
	{
		return Enumerable.Range(0, Mg.numButtons).Count(b => Button(b).state == Minigame_Button.ButtonStates.correct);
	}

	static void Right(Play play, float think)
	{
		WaitFor(play, StateType.PLAYING);
		play.Do("wait " + think);
		if (Mg is MGCP_Connect && Mg.state == StateType.PLAYING)
		{
			int[] pair = Active.Where(IsRight).ToArray();
			Assert.Equal(2, pair.Length);
			play.Do("send Contenedor_Boton_" + pair[0] + " ButtonPressed", "send Contenedor_Boton_" + pair[1] + " ButtonPressed",
				"send Contenedor_Boton_" + pair[0] + " ButtonReleased", "send Contenedor_Boton_" + pair[1] + " ButtonReleased");
		}
		while (Mg.state == StateType.PLAYING)
		{
			Tap(play, Active.First(IsRight));
		}
		play.Do("wait 0.1");
	}

	static void Tap(Play play, int i)
	{
		play.Do("send Contenedor_Boton_" + i + " ButtonPressed", "send Contenedor_Boton_" + i + " ButtonReleased");
	}

	// One game of each minigame, the difficulties spread among them (their infinite mode is MGCP_BASE's
	// alone, played in MinigameTests).
	[Theory]
	[InlineData("2-2")] [InlineData("3-0")] [InlineData("4-1")] [InlineData("5-0")] [InlineData("6-2")]
	public void AGameIsPlayedToItsResultsAndSaved(string info)
	{
		using (Play play = Launch(info))
		{
			int id = info[0] - '0', diff = info[2] - '0';
			for (int n = 0; n < 3; n++)
			{
				Right(play, 0.2f);
				Assert.Equal(n + 1, Mg.hits);
			}
			WaitFor(play, StateType.PLAYING);
			Assert.Equal(new[] { 4, 6, 8 }[diff], Mg.numButtons);
			Tap(play, Active.First(i => !IsRight(i)));
			Assert.Equal(StateType.ROUND_RESULT, Mg.state);
			play.Do("wait 0.1");
			Assert.Equal(1, Mg.misses);
			while (Mg.state != StateType.GAME_RESULT && Mg.state != StateType.END)
			{
				Right(play, 9f);
			}
			WaitFor(play, StateType.GAME_RESULT);
			play.Do("wait 6");
			Assert.Equal(Mg.hits, SaveGame_Manager.sg.minigame_aciertos[id, diff]);
			Assert.Equal(1, SaveGame_Manager.sg.minigame_played_times[id, diff]);
		}
	}

	// Every icon of a group's row is one of its right answers, the last of the widest row too (each
	// row ends in a 0, as the game's loop stops one cell short of the widest).
	[Fact]
	public void EveryIconOfAGroupsRowIsARightAnswer()
	{
		using (Play play = Launch("6-2"))
		{
			MGCP_Agrupa agrupa = (MGCP_Agrupa)Mg;
			Assert.Equal(63, agrupa.sets_agrupa.Count);
			Assert.All(agrupa.sets_agrupa, g => Assert.Equal(Row(g.Key).Select(int.Parse), g.Value));
		}
	}

	// Cell [column, row] of a data file, as the game's CSV grid indexes it.
	static int Cell(string file, int column, int row)
	{
		return int.Parse(((TextAsset)Resources.Load("Csv/Kid/" + file)).text.Split('\n')[row].Split(',')[column]);
	}

	static int Rows(string file)
	{
		return ((TextAsset)Resources.Load("Csv/Kid/" + file)).text.TrimEnd('\n').Split('\n').Length;
	}

	// Each round's buttons as its generator's rules ask, over several rounds answered right.
	[Theory]
	[InlineData("2-0")] [InlineData("2-1")] [InlineData("2-2")]
	[InlineData("3-0")] [InlineData("3-1")] [InlineData("3-2")]
	[InlineData("4-0")] [InlineData("4-1")] [InlineData("4-2")]
	[InlineData("5-0")] [InlineData("5-1")] [InlineData("5-2")]
	[InlineData("6-0")] [InlineData("6-1")] [InlineData("6-2")]
	public void EachRoundFollowsItsGeneratorsRules(string info)
	{
		using (Play play = Launch(info))
		{
			int diff = info[2] - '0';
			for (int round = 0; round < 5; round++)
			{
				WaitFor(play, StateType.PLAYING);
				int[] all = Enumerable.Range(0, Mg.numButtons).ToArray();
				string[] icons = all.Select(i => Button(i).content_type == Minigame_Button.ButtonContent.icon ? Icon(Button(i).b_icon) : Text(i)).ToArray();
				if (Mg is MGCP_Deletrea)
				{
					string word = TextManager.GetText("i_" + Icon(Centre.image1));
					int length = Cell("rondasDeletrea", diff + 1, System.Math.Min(round, Rows("rondasDeletrea") - 2));
					Assert.True(word.Length == length || (length == 4 && word.Length == 3));
					string[] fillers = word.Aggregate(icons.ToList(), (left, c) => { left.Remove(c.ToString()); return left; }).ToArray();
					Assert.Equal(Mg.numButtons - word.Length, fillers.Length);
					Assert.Equal(fillers.Length, fillers.Distinct().Count());
					Assert.DoesNotContain(fillers, f => word.Contains(f));
				}
				else if (Mg is MGCP_Connect)
				{
					Assert.All(icons, n => Assert.Equal(2, icons.Count(m => m == n)));
					Assert.Contains(Shown()[0], icons);
				}
				else if (Mg is MGCP_Agrupa)
				{
					string[] group = Group();
					int answers = icons.Count(group.Contains);
					Assert.InRange(answers, 1, group.Length < 3 ? 1 : 2);
					Assert.Equal(icons.Length, icons.Distinct().Count());
				}
				else
				{
					Assert.Equal(icons.Length, icons.Distinct().Count());
					if (Mg is MGCP_Siluetas)
					{
						Assert.Equal(Cell("rondasSiluetas_" + diff, 1, System.Math.Min(round, Rows("rondasSiluetas_" + diff) - 2)), Shown().Length);
						Assert.All(Shown(), n => Assert.Contains(n, icons));
					}
					else if (round < 2)
					{
						Assert.Equal(icons.Length, icons.Select(n => n[0]).Distinct().Count());
					}
				}
				Right(play, 0.2f);
			}
		}
	}
}
