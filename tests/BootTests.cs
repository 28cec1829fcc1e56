/*
 * Starts the game through the Play harness and checks the boot path. It covers the first start's
 * default prefs and checksummed save, a second start that reads the save back, and the rejection
 * and reset of an altered save. It also checks the language taken from the system, the CSV rules
 * grid, and a store and retrieve of every save field under two cultures.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
	/// <summary>
	/// A save is a checksum, a '$', then the data. It is valid when the MD5 of the data plus the
	/// salt string equals the checksum.
	/// </summary>
	static bool ValidSave(string save)
	{
		string[] parts = save.Split('$', 2);
		return Md5.Md5Sum(parts[1] + "SAVEGAME_SALT_PLACEHOLDER") == parts[0];
	}

	[Fact]
	public void FirstStartStoresAValidSaveThatASecondStartReadsBackUnchanged()
	{
		using (Play play = new Play().Start())
		{
			Assert.Equal("Kid", PlayerPrefs.GetString("GameProfile"));
			Assert.Equal("EN", PlayerPrefs.GetString("Language"));
			Assert.Equal(1, PlayerPrefs.GetInt("Sound_ON", 0));
			string save = PlayerPrefs.GetString("GameStateKid");
			Assert.True(ValidSave(save));
			Assert.NotNull(GameManager.tiemposMJ);
			Assert.Equal(3, GameManager.bonusMJ.Count);
			// This starts again on the same prefs, and the log keeps both starts. The next test
			// expects a second "SAVE MAL" after an altered save, so a single one here means the
			// second start accepted the stored save.
			play.Start();
			Assert.True(ValidSave(PlayerPrefs.GetString("GameStateKid")));
			Assert.Equal("1", save.Split('$')[5]);
			// The count covers both starts.
			Assert.Equal(2, SaveGame_Manager.sg.num_logins);
			Assert.Equal(1, play.Log.Split("SAVE MAL").Length - 1);
			play.Do("show GameManager");
			Assert.Contains("  GameManager", play.Log);
			Assert.Contains("game_profile = \"Kid\"", play.Log);
		}
	}

	[Fact]
	public void AnAlteredSaveFailsItsChecksumAndIsReset()
	{
		using (Play play = new Play().Start())
		{
			SaveGame_Manager.sg.num_logins = 7;
			GameManager.sgm.Store();
			string save = PlayerPrefs.GetString("GameStateKid");
			string text = File.ReadAllText(play.PrefsFile);
			// Turning the stored 7 into 9 leaves the checksum as it was, so the next start must
			// find it wrong.
			File.WriteAllText(play.PrefsFile, text.Replace(save, save.Replace("$7$", "$9$")));
			play.Start();
			Assert.Equal(2, play.Log.Split("SAVE MAL").Length - 1);
			// The reset save counts only the start that made it.
			Assert.Equal(1, SaveGame_Manager.sg.num_logins);
			Assert.True(ValidSave(PlayerPrefs.GetString("GameStateKid")));
		}
	}

	[Theory]
	[InlineData("Spanish", "ES")]
	[InlineData("German", "DE")]
	public void TheLanguageComesFromTheSystemLanguage(string system, string code)
	{
		using (Play play = new Play(system).Start())
		{
			Assert.Equal(code, PlayerPrefs.GetString("Language"));
		}
	}

	[Fact]
	public void TheRulesGridDropsTheLastRowAndColumnAndMarksTextCellsMinusOne()
	{
		// The grid is indexed column first, so grid[1,0] is the second value of row 0. In the
		// floats, "x" at column 2 of row 0 becomes -1, and the size is the data's 3 columns by 2
		// rows.
		string[,] grid = CSVReaderJS.SplitCsvGrid("1,2,x\n4,5.5,6\n");
		float[,] rules = GameManager.ArrayCastFloat(grid);
		Assert.Equal("2", grid[1, 0]);
		Assert.Equal(-1f, rules[2, 0]);
		Assert.Equal(5.5f, rules[1, 1]);
		Assert.Equal(3, rules.GetLength(0));
		Assert.Equal(2, rules.GetLength(1));
	}

	// A phone whose decimal separator is a comma keeps its fractional energy too.
	[Theory]
	[InlineData("en-US")]
	[InlineData("es-ES")]
	public void StoreAndRetrieveKeepEveryField(string culture)
	{
		using (Play play = new Play().Start())
		{
			// Under es-ES the decimal separator is a comma, so values such as 2.5f and 0.75f check
			// that storing and reading agree on one format.
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo(culture);
			SaveGame sg = SaveGame_Manager.sg;
			sg.user_id = 41; sg.payed_version = 2; sg.extra_time = 2.5f; sg.num_logins = 3; sg.game_profile = 1;
			sg.ultimo_minijuego = 4; sg.ultimo_dificultad = 2; sg.ultimo_energia = 0.75f;
			sg.minigame_energia[11, 2] = 0.125f; sg.minigame_aciertos[3, 1] = 12; sg.minigame_fallos[5, 0] = 2;
			sg.minigame_max_combo[7, 2] = 6; sg.minigame_infinite_record[2, 2] = 30; sg.minigame_played_times[0, 0] = 9;
			sg.minigame_ayudas[1, 1] = 1; sg.stats[4, 1] = 0.5f;
			GameManager.sgm.Store();
			// A blank SaveGame before Retrieve makes every value asserted below come from storage.
			SaveGame_Manager.sg = new SaveGame();
			GameManager.sgm.Retrieve();
			sg = SaveGame_Manager.sg;
			Assert.Equal(new object[] { 41, 2, 2.5f, 3, 1, 4, 2, 0.75f }, new object[] { sg.user_id, sg.payed_version, sg.extra_time, sg.num_logins, sg.game_profile, sg.ultimo_minijuego, sg.ultimo_dificultad, sg.ultimo_energia });
			Assert.Equal(new object[] { 0.125f, 12, 2, 6, 30, 9, 1, 0.5f }, new object[] { sg.minigame_energia[11, 2], sg.minigame_aciertos[3, 1], sg.minigame_fallos[5, 0], sg.minigame_max_combo[7, 2], sg.minigame_infinite_record[2, 2], sg.minigame_played_times[0, 0], sg.minigame_ayudas[1, 1], sg.stats[4, 1] });
			// This puts the culture back so the comma separator does not carry on to code run
			// after this test.
			System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		}
	}
}
