/*
 * Runs the main menu scene and checks its flows: login counting, music, reminder notifications,
 * profile choice, game-services sign-in, the intro, the back key, the social selector, the paid
 * state, rating, pop-ups and the professor's animations. Calling play.Start() again inside a test
 * restarts the scene on the same saved data, which is how tests count logins or check that a
 * choice persisted. Modal renders the open dialog as "question: action param, ..." so expected
 * values are built from TextManager texts plus action names.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so game-services and audio records are cleared
	/// before every one.
	/// </summary>
	public MainMenuTests()
	{
		GameServicesBase.Reset();
		MasterAudio.SoundsPlayed.Clear();
		MasterAudio.Playing.Clear();
	}

	static Loading_Screen Ls
	{
		// Looked up on each access so it finds the current scene's object after a restart.
		get { return GameObject.Find("Camera Loading y PopUps").GetComponent<Loading_Screen>(); }
	}

	// The modal's question and its shown buttons' actions, as the screen shows them.
	static string Modal()
	{
		ModalDialog modal = Ls.modal_dialog;
		if (!modal.gameObject.activeSelf)
		{
			return "hidden";
		}
		// Only active buttons are listed; an empty param leaves a trailing space, which is why
		// expected strings read "Hide , Exit ".
		return modal.question.text + ": " + string.Join(", ", modal.buttons.Where(b => b.gameObject.activeSelf).Select(b => b.action + " " + b.param));
	}

	static string Text(string key)
	{
		// Expected texts come from TextManager, so the assertions hold whatever language is
		// loaded.
		return TextManager.GetText(key);
	}

	[Fact]
	public void OpeningTheMenuCountsTheLoginStartsTheMusicSchedulesRemindersAndAsksForTheInterstitial()
	{
		using (Play play = new Play().Start())
		{
			Assert.Equal(1, SaveGame_Manager.sg.num_logins);
			Assert.Contains(MasterAudio.Playing, v => v.Group == "MUSIC_TITOL" && v.Bus == "BSO");
			foreach (string days in new[] { "259200, ", "604800, ", "1296000, ", "2592000, " })
			{
				// For "259200, " the trim gives 259200, and 259200 / 86400 = 3, so a
				// createNotification call must contain that value and end with
				// ".notification.comeback_3d)".
				Assert.Contains(AndroidJavaObject.Calls, c => c.Contains("createNotification(") && c.Contains(days) && c.EndsWith(".notification.comeback_" + int.Parse(days.TrimEnd(',', ' ')) / 86400 + "d)"));
			}
			Assert.Equal("hidden", Modal());
			// Reloading the menu counts a second login and asks once for the main-menu
			// interstitial.
			play.Do("wait 1", "send Main Menu Manager LoadScene Main Menu", "wait 1.5");
			Assert.Equal(2, SaveGame_Manager.sg.num_logins);
			Assert.Single(AndroidJavaObject.Calls, c => c.EndsWith("showInterstitial(interstitial-mainmenu)"));
			play.Start();
			Assert.Equal(3, SaveGame_Manager.sg.num_logins);
		}
	}

	[Fact]
	public void ChoosingAProfileAppliesItAndASecondStartKeepsIt()
	{
		using (Play play = new Play().Start())
		{
			play.Do("send Main Menu Manager ShowProfileSelection");
			// Button 0 sets Kid and button 1 sets Adult; time stays stopped while the dialog is
			// open.
			Assert.Equal(Text("Profile_Change_Question") + ": SetProfile Kid, SetProfile Adult", Modal());
			Assert.Equal(0f, Time.timeScale);
			play.Do("send Modal Button 1 Clicked");
			Assert.Equal("hidden", Modal());
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal("Adult", GameManager.game_profile);
			// Adult is stored as 1, its state is saved under "GameStateAdult", and the social
			// buttons appear while the Game Center one does not.
			Assert.Equal(1, SaveGame_Manager.sg.game_profile);
			Assert.NotEqual(string.Empty, PlayerPrefs.GetString("GameStateAdult", string.Empty));
			Assert.Equal("Perfil/Adult", GameObject.Find("Perfil Button").GetComponent<PerfilButton>().img.sprite.name);
			Assert.NotNull(GameObject.Find("Facebook Button"));
			Assert.NotNull(GameObject.Find("GPlay Button"));
			Assert.Null(GameObject.Find("GCenter Button"));
			play.Start();
			Assert.Equal("Adult", GameManager.game_profile);
			Assert.Equal("Perfil/Adult", GameObject.Find("Perfil Button").GetComponent<PerfilButton>().img.sprite.name);
			play.Do("send Main Menu Manager ShowProfileSelection", "send Modal Button 0 Clicked");
			Assert.Equal("Kid", GameManager.game_profile);
			Assert.Null(GameObject.Find("Facebook Button"));
			Assert.Null(GameObject.Find("GPlay Button"));
		}
	}

	[Fact]
	public void TheGameServicesSignInComesOnlyWithAnAdultsFirstLogin()
	{
		using (Play play = new Play().Start())
		{
			// Choosing Adult does not sign in by itself; only after a restart and choosing Adult
			// again is the player found signed in.
			play.Do("send Main Menu Manager ShowProfileSelection", "send Modal Button 1 Clicked");
			Assert.False(GameServicesBase.isLoggedGames());
			play.Start();
			play.Do("send Main Menu Manager ShowProfileSelection", "send Modal Button 1 Clicked");
			Assert.True(GameServicesBase.isLoggedGames());
		}
	}

	[Fact]
	public void PlayingGoesThroughTheIntroOnceForEachProfile()
	{
		using (Play play = new Play().Start())
		{
			play.Do("send Main Menu Manager LoadScene Level Selector");
			// The loading canvas and its ship show during the 1.5-second load; the first load
			// leads to Intro, the next goes straight to the selector, and switching to Adult leads
			// to Intro again.
			Assert.True(Ls.canvas.enabled);
			Assert.True(Ls.nave_alien.enabled);
			play.Do("wait 1.5");
			Assert.Equal("Intro", Application.loadedLevelName);
			play.Start();
			play.Do("send Main Menu Manager LoadScene Level Selector", "wait 1.5");
			Assert.Equal("Level Selector", Application.loadedLevelName);
			play.Start();
			play.Do("send Main Menu Manager ShowProfileSelection", "send Modal Button 1 Clicked", "send Main Menu Manager LoadScene Level Selector", "wait 1.5");
			Assert.Equal("Intro", Application.loadedLevelName);
		}
	}

	[Fact]
	public void TheBackKeyAsksToCloseAndYesEndsTheProgram()
	{
		using (Play play = new Play().Start())
		{
			play.Do("key Escape");
			Assert.Equal(Text("Exit_confirmation") + ": Hide , Exit ", Modal());
			// The test expects Execute to return true for the wait and false for the click that
			// quits.
			Assert.True(Program.Execute("wait 1"));
			Assert.False(Program.Execute("send Modal Button 1 Clicked"));
			Assert.Contains("Application.Quit", play.Log);
		}
	}

	[Fact]
	public void TheBackKeyHidesAnOpenOverlayBeforeAskingToClose()
	{
		using (Play play = new Play().Start())
		{
			Ls.Show_PopUp("Tutorial2", false);
			// The first Escape only hides the open pop-up; the second asks to close; the third
			// dismisses the question without quitting.
			play.Do("key Escape");
			Assert.False(Ls.canvas.enabled);
			Assert.Equal("hidden", Modal());
			play.Do("key Escape");
			Assert.Equal(Text("Exit_confirmation") + ": Hide , Exit ", Modal());
			play.Do("key Escape");
			Assert.Equal("hidden", Modal());
			Assert.False(Ls.canvas.enabled);
			Assert.False(Engine.QuitRequested);
		}
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(2, true)]
	[InlineData(3, false)]
	[InlineData(5, true)]
	[InlineData(6, false)]
	public void AnAdultWithoutSocialLoginSeesTheSocialSelectorOnLoginsTwoAndFive(int login, bool shown)
	{
		using (Play play = new Play().Start())
		{
			play.Do("send Main Menu Manager ShowProfileSelection", "send Modal Button 1 Clicked");
			// num_logins ends equal to the number of restarts, so the count read is Adult's own,
			// and the selector shows on its second and fifth logins.
			for (int i = 0; i < login; i++)
			{
				play.Start();
			}
			Assert.Equal(login, SaveGame_Manager.sg.num_logins);
			Assert.Equal(shown ? Text("Network_connection") + ": FacebookLogin , Hide " : "hidden", Modal());
		}
	}

	[Fact]
	public void AKidOrASocialLoginNeverSeesTheSocialSelector()
	{
		using (Play play = new Play().Start())
		{
			play.Start();
			Assert.Equal(2, SaveGame_Manager.sg.num_logins);
			Assert.Equal("hidden", Modal());
			play.Do("send Main Menu Manager ShowProfileSelection", "send Modal Button 1 Clicked");
			// With Social_Login set, Adult's second login shows no selector.
			PlayerPrefs.SetInt("Social_Login", 1);
			play.Start();
			play.Start();
			Assert.Equal(2, SaveGame_Manager.sg.num_logins);
			Assert.Equal("hidden", Modal());
		}
	}

	[Fact]
	public void APaidGameAsksForNoInterstitial()
	{
		using (Play play = new Play().Start())
		{
			// After PurchaseNoAds and a restart, payed_version is 1 and no interstitial call is
			// made.
			GameObject.Find("GameManager").SendMessage("PurchaseNoAds");
			play.Start();
			play.Do("wait 1", "send Main Menu Manager LoadScene Main Menu", "wait 1.5");
			Assert.Equal(1, SaveGame_Manager.sg.payed_version);
			Assert.DoesNotContain(AndroidJavaObject.Calls, c => c.Contains("showInterstitial"));
		}
	}

	[Fact]
	public void RatingOpensTheStoreAndIsRemembered()
	{
		using (Play play = new Play().Start())
		{
			play.Do("send Camera Loading y PopUps ShowRate");
			Assert.Equal(Text("Rate") + ": RateUs , Hide ", Modal());
			// Button 0 opens the store page and hides the dialog; Rated_Us is still 1 after a
			// restart.
			play.Do("send Modal Button 0 Clicked");
			Assert.Contains("OpenURL: market://search?q=pname:com.examplestudio.games.", play.Log);
			Assert.Equal("hidden", Modal());
			play.Start();
			Assert.Equal(1, PlayerPrefs.GetInt("Rated_Us", 0));
		}
	}

	[Fact]
	public void TheGameServicesButtonSignsInThenOpensScoreboardAndAchievements()
	{
		using (Play play = new Play().Start())
		{
			// The first press only signs in; later presses offer scoreboard (button 0) and
			// achievements (button 1), recorded in that order.
			play.Do("send Camera Loading y PopUps ShowGPlayOptions");
			Assert.True(GameServicesBase.isLoggedGames());
			Assert.Equal("hidden", Modal());
			play.Do("send Camera Loading y PopUps ShowGPlayOptions");
			Assert.Equal(Text("Gplay_options") + ": GPlay_Scoreboard , GPlay_Achievements ", Modal());
			play.Do("send Modal Button 0 Clicked", "send Camera Loading y PopUps ShowGPlayOptions", "send Modal Button 1 Clicked");
			Assert.Equal(new[] { "leaderboard YOUR_GOOGLE_PLAY_LEADERBOARD_ID", "achievements" }, GameServicesBase.Shown);
			Assert.Equal("hidden", Modal());
		}
	}

	[Fact]
	public void ATutorialPopUpShowsItsTextPausesAfterAFrameAndItsButtonClosesIt()
	{
		using (Play play = new Play().Start())
		{
			Ls.Show_PopUp("Tutorial2", true);
			Assert.True(Ls.popup.enabled);
			Assert.Equal(Text("Tutorial2"), Ls.popup_text.text);
			// The pausing pop-up leaves time running until a frame has passed, then stops it; its
			// button restores 1.
			Assert.Equal(1f, Time.timeScale);
			play.Do("wait 0.1");
			Assert.True(Time.timeScale < 0.001f);
			play.Do("send Camera Loading y PopUps Boton_Clicked");
			Assert.False(Ls.popup.enabled);
			Assert.Equal(1f, Time.timeScale);
			// A pop-up that does not pause, over a modal that stopped time, still lets its button restart time.
			play.Do("send Camera Loading y PopUps ShowRate");
			Ls.Show_PopUp("Tutorial3", false);
			play.Do("send Camera Loading y PopUps Boton_Clicked");
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void AOneTimePopUpShowsOncePerProfileAndADelayedOneWaits()
	{
		using (Play play = new Play().Start())
		{
			// The one-time flag with a 0.5-second delay keeps the pop-up hidden at 0.4 seconds and
			// shows it by 0.6, recording it under "Tutorial3_Kid".
			Ls.Show_PopUp("Tutorial3", false, true, 0.5f);
			play.Do("wait 0.4");
			Assert.False(Ls.popup.enabled);
			play.Do("wait 0.2");
			Assert.Equal(Text("Tutorial3"), Ls.popup_text.text);
			Assert.Equal(1, PlayerPrefs.GetInt("Tutorial3_Kid", 0));
			play.Do("send Camera Loading y PopUps Hide_PopUp");
			play.Start();
			Ls.Show_OneTime_PopUp("Tutorial3", false);
			Assert.False(Ls.popup.enabled);
			play.Do("send Main Menu Manager ShowProfileSelection", "send Modal Button 1 Clicked");
			// The flag is kept per profile, so after switching to Adult the same pop-up shows
			// again.
			Ls.Show_OneTime_PopUp("Tutorial3", false);
			Assert.True(Ls.popup.enabled);
		}
	}

	[Fact]
	public void TheProfessorBlinksAndStrokesHisCannonAndThePointerTapsWhereItIsPut()
	{
		using (Play play = new Play().Start())
		{
			ProfesorCerebelo profesor = GameObject.Find("Profesor Cerebelo").GetComponent<ProfesorCerebelo>();
			float blink = profesor.proximo_parpadeo;
			// The next blink is drawn between 2 and 5 seconds; just past it the blink flag is set,
			// and 0.1 seconds later it is cleared.
			Assert.InRange(blink, 2f, 5f);
			play.Do("wait " + (blink + 0.05f));
			Assert.True(profesor.ani_profesor.bools["parpadeo"]);
			play.Do("wait 0.1");
			Assert.False(profesor.ani_profesor.bools["parpadeo"]);
			play.Do("wait 15");
			Assert.True(profesor.ani_profesor.bools.ContainsKey("acariciar canon"));
			Assert.True(profesor.ani_canon.bools.ContainsKey("brillar"));
			Ls.Show_Puntero(true, -381f, -2f);
			Puntero_Mano mano = Ls.puntero_mano;
			Assert.True(mano.img.enabled);
			Assert.True(mano.ani_mano.bools["pulsar"]);
			Assert.Equal(-381f, mano.GetComponent<RectTransform>().anchoredPosition.x);
			mano.Scroll(0f, 100f);
			play.Do("wait 0.5");
			// Half a second after Scroll(0, 100) the pointer's y lies between 40 and 60.
			Assert.InRange(mano.GetComponent<RectTransform>().anchoredPosition.y, 40f, 60f);
		}
	}
}
