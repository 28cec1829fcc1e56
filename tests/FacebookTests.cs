using System;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class FacebookTests : IDisposable
{
	// Each test starts with the Facebook session ended and two friends on Facebook.
	public FacebookTests()
	{
		FB.Reset();
		GameServicesBase.Reset();
		Environment.SetEnvironmentVariable("GAME_FB_FRIENDS", "20001,20002");
	}

	public void Dispose()
	{
		FB.Reset();
		Environment.SetEnvironmentVariable("GAME_FB_FRIENDS", null);
		Environment.SetEnvironmentVariable("GAME_FB_USER", null);
	}

	// A first start switched to the Adult profile, the one with Facebook.
	static Play Adult()
	{
		Play play = new Play().Start();
		play.Do("send Main Menu Manager ShowProfileSelection", "send Modal Button 1 Clicked", "wait 1");
		return play;
	}

	// The Facebook button of the menu: logged out it logs in, logged in it opens the options.
	static void Login(Play play)
	{
		play.Do("send Camera Loading y PopUps ShowFacebookOptions");
	}

	static string Salted(string text)
	{
		return Md5.Md5Sum(text + "LOCAL_HASH_SALT_PLACEHOLDER");
	}

	static string Action(int button)
	{
		return Engine.FindAny("Modal Dialog").GetComponent<ModalDialog>().buttons[button].action;
	}

	static int Tracked(string call)
	{
		return AndroidJavaObject.Calls.Count(c => c.EndsWith(call));
	}

	[Fact]
	public void TheSocialSelectorLogsInAndStoresTheUserAndFriendsMarkedForTheServer()
	{
		using (Play play = Adult())
		{
			play.Do("send Main Menu Manager LoadScene Main Menu", "wait 2", "send Main Menu Manager LoadScene Main Menu", "wait 2");
			Assert.Equal("FacebookLogin", Action(0));
			play.Do("send Modal Button 0 Clicked");
			Assert.True(FB.IsLoggedIn);
			Assert.False(Engine.FindAny("Modal Dialog").activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("Social_Login", 0));
			Assert.Equal("10001", PlayerPrefs.GetString("Fb_Id"));
			Assert.Equal(Salted("10001"), PlayerPrefs.GetString("new_fb_id"));
			Assert.Equal("20001$20002", PlayerPrefs.GetString("Friends_Ids"));
			Assert.Equal(Salted("20001$20002"), PlayerPrefs.GetString("new_friends"));
			Assert.Equal(1, Tracked("trackEvent(Facebook, Evento, Connect)"));
		}
	}

	// The menu's server work takes the marks; a new session of the same user marks nothing again.
	[Theory]
	[InlineData("10001", "", 0)]
	[InlineData("10002", "10002", 1)]
	public void ALaterLoginMarksTheIdOnlyForAnotherUser(string user, string marked, int connects)
	{
		using (Play play = Adult())
		{
			Login(play);
			play.Do("send Main Menu Manager LoadScene Main Menu", "wait 2");
			Assert.Equal(string.Empty, PlayerPrefs.GetString("new_fb_id"));
			// The session ends without a logout: its token expired.
			FB.Reset();
			PlayerPrefs.DeleteKey("FB.StandIn.Login");
			Environment.SetEnvironmentVariable("GAME_FB_USER", user);
			play.Start();
			Login(play);
			Assert.Equal(user, PlayerPrefs.GetString("Fb_Id"));
			Assert.Equal(marked == string.Empty ? marked : Salted(marked), PlayerPrefs.GetString("new_fb_id"));
			Assert.Equal(connects, Tracked("trackEvent(Facebook, Evento, Connect)"));
		}
	}

	// The SDK keeps its session: a new start finds the player logged in and refreshes the friends.
	[Fact]
	public void ARestartKeepsTheSessionUntilTheLogout()
	{
		using (Play play = Adult())
		{
			Login(play);
			FB.Reset();
			play.Start();
			Assert.True(FB.IsLoggedIn);
			Assert.Equal(new[] { "Init", "ActivateApp", "API GET /me?fields=id,first_name,friends.limit(20).fields(id)" }, FB.Calls.Take(3));
			Login(play);
			play.Do("send Modal Button 0 Clicked");
			FB.Reset();
			play.Start();
			Assert.False(FB.IsLoggedIn);
		}
	}

	[Fact]
	public void LogoutFromTheOptionsClearsTheStoredIds()
	{
		using (Play play = Adult())
		{
			Login(play);
			Login(play);
			Assert.Equal("FacebookLogout", Action(0));
			play.Do("send Modal Button 0 Clicked");
			Assert.False(FB.IsLoggedIn);
			Assert.Equal(0, PlayerPrefs.GetInt("Social_Login", 1));
			Assert.Equal("none", PlayerPrefs.GetString("Fb_Id", "none"));
			Assert.Equal("none", PlayerPrefs.GetString("Friends_Ids", "none"));
			Assert.False(Engine.FindAny("Modal Dialog").activeSelf);
		}
	}

	[Theory]
	[InlineData("20001,20002", "AppRequest 1 to 20001,20002", "Request sent")]
	[InlineData("", "AppRequest cancelled: no recipients", "Request cancelled")]
	public void InviteAsksTheFriendsAndLikeOpensThePage(string friends, string request, string answer)
	{
		Environment.SetEnvironmentVariable("GAME_FB_FRIENDS", friends);
		using (Play play = Adult())
		{
			Login(play);
			Login(play);
			Assert.Equal("FacebookLike", Action(1));
			play.Do("send Modal Button 1 Clicked");
			Assert.EndsWith("OpenURL: https://www.facebook.com/pages/Example-Studio/100000000000000" + Environment.NewLine, play.Log);
			Assert.False(Engine.FindAny("Modal Dialog").activeSelf);
			Login(play);
			Assert.Equal("FacebookInvite", Action(2));
			play.Do("send Modal Button 2 Clicked");
			Assert.Equal(request, FB.Calls.Last());
			Assert.Contains(answer, play.Log);
			Assert.Equal(1, Tracked("trackEvent(Facebook, Button, Invite)"));
			Assert.False(Engine.FindAny("Modal Dialog").activeSelf);
		}
	}

	// The level selector asks the server for the friends' scores, then counts them on the next visit.
	[Theory]
	[InlineData(0, new[] { 1 })]
	[InlineData(1, new[] { 1, 32 })]
	[InlineData(5, new[] { 1, 32, 33 })]
	[InlineData(10, new[] { 1, 32, 33, 34 })]
	public void TheFacebookAchievementsCountTheLoginAndTheFriendsWithScores(int scored, int[] earned)
	{
		Friends(Enumerable.Repeat(5, scored).ToArray());
		using (Play play = Adult())
		{
			Login(play);
			Launch(play, "LoadScene Level Selector");
			bool[] logros = GameManager.gestor_eventos.logros_conseguidos;
			Assert.Equal(earned, Enumerable.Range(0, logros.Length).Where(n => logros[n]));
		}
	}

	// The friends with a Facebook id on the server, each with the same score in every column.
	static void Friends(params int[] scores)
	{
		GameServer server = GameServer.Shared();
		server.Clear();
		string[] ids = Enumerable.Range(20001, scores.Length).Select(i => i.ToString()).ToArray();
		Environment.SetEnvironmentVariable("GAME_FB_FRIENDS", string.Join(",", ids));
		for (int i = 0; i < scores.Length; i++)
		{
			server.Users.Add(new GameServer.User { Id = 100 + i, FacebookId = ids[i], Score = string.Concat(Enumerable.Repeat(scores[i] + "," + scores[i] + "," + scores[i] + "," + scores[i] + ",|", 12)) });
		}
	}

	// To the level selector (past the first time's intro), which fetches the friends' scores, then
	// on: by default into a game of Memorize, Easy.
	static void Launch(Play play, string then = "LaunchMinigame 1-0")
	{
		play.Do("send Main Menu Manager LoadScene Level Selector", "wait 2");
		play.Start();
		play.Do("send Main Menu Manager LoadScene Level Selector", "wait 2", "send LevelSelectorController " + then, "wait 1.5");
	}

	static MGCP_BASE Mg
	{
		get { return GameObject.Find("Minigame Controller Plugin").GetComponent<MGCP_BASE>(); }
	}

	// The game timed out, then the results shown.
	static void Results(Play play)
	{
		play.Do("send Camera Loading y PopUps Boton_Clicked", "wait 0.6", "send Camera Loading y PopUps Boton_Clicked", "wait 1", "send Minigame Controller TimeOut");
		for (int i = 0; i < 100 && Mg.state != StateType.GAME_RESULT; i++)
		{
			play.Do("wait 0.1");
		}
		play.Do("wait 6");
	}

	static void Tap(Play play, int button)
	{
		play.Do("send Contenedor_Boton_" + button + " ButtonPressed", "send Contenedor_Boton_" + button + " ButtonReleased", "wait 0.05");
	}

	// The bar's three players: points shown, left to right.
	static string[] Bar(FbBar bar)
	{
		return bar.players.Select(p => p.puntos.text.text).ToArray();
	}

	[Fact]
	public void TheResultsFacebookButtonLogsInThenPostsTheResult()
	{
		using (Play play = Adult())
		{
			Launch(play);
			Results(play);
			Tap(play, 2);
			Assert.True(FB.IsLoggedIn);
			Assert.Equal(TextManager.GetText("Post_text2") + " Memorize " + TextManager.GetText("Difficulty_0") + " 0 " + TextManager.GetText("Correct_answers"), PlayerPrefs.GetString("text"));
			Assert.Matches(@"^http://studio\.example/images/\w+/11_\w+_Achievement_Icon\.png$", PlayerPrefs.GetString("pic_link"));
			Tap(play, 2);
			Assert.Equal("Fb_Post_Results", Action(0));
			play.Do("send Modal Button 0 Clicked");
			Assert.Equal("FeedShare 10001_1", FB.Calls.Last());
			Assert.Equal(1, Tracked("trackEvent(Facebook, Button, Fb_Post_Yes, 0)"));
		}
	}

	[Fact]
	public void TheCountdownAndResultsShowTheFriendsScoresAroundThePlayers()
	{
		Friends(3, 0, 1);
		using (Play play = Adult())
		{
			Login(play);
			Launch(play);
			Control_Pantalla pantalla = GameObject.Find("Contenedor Pantalla Central").GetComponent<Control_Pantalla>();
			Assert.Equal(new[] { "--", "--", "1" }, Bar(pantalla.countdown.fb_bar));
			Results(play);
			Assert.Equal(new[] { "--", "--", "1" }, Bar(pantalla.results.fb_bar));
		}
	}

	// Left: the best friend below the player; right: the lowest at or above, under 100; no zeros.
	[Theory]
	[InlineData(5, new[] { 3, 4, 7, 6, 150 }, "4", "6")]
	[InlineData(5, new[] { 5, 120, 0 }, "--", "5")]
	[InlineData(5, new[] { 2 }, "2", "--")]
	public void TheBarShowsTheNearestFriendOnEachSide(int own, int[] scores, string left, string right)
	{
		Friends(scores);
		using (Play play = Adult())
		{
			Login(play);
			GameManager.sgm.Retrieve();
			SaveGame_Manager.sg.minigame_aciertos[1, 0] = own;
			GameManager.sgm.Store();
			Launch(play);
			FbBar bar = GameObject.Find("Contenedor Pantalla Central").GetComponent<Control_Pantalla>().countdown.fb_bar;
			Assert.Equal(new[] { left, own.ToString(), right }, Bar(bar));
		}
	}
}
