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
			FB.Reset();
			Environment.SetEnvironmentVariable("GAME_FB_USER", user);
			play.Start();
			Login(play);
			Assert.Equal(user, PlayerPrefs.GetString("Fb_Id"));
			Assert.Equal(marked == string.Empty ? marked : Salted(marked), PlayerPrefs.GetString("new_fb_id"));
			Assert.Equal(connects, Tracked("trackEvent(Facebook, Evento, Connect)"));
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
		GameServer server = GameServer.Shared();
		server.Clear();
		string[] ids = Enumerable.Range(20001, 10).Select(i => i.ToString()).ToArray();
		Environment.SetEnvironmentVariable("GAME_FB_FRIENDS", string.Join(",", ids));
		for (int i = 0; i < scored; i++)
		{
			server.Users.Add(new GameServer.User { Id = 100 + i, FacebookId = ids[i], Score = string.Concat(Enumerable.Repeat("5,5,5,5,|", 12)) });
		}
		using (Play play = Adult())
		{
			Login(play);
			play.Do("send Main Menu Manager LoadScene Level Selector", "wait 2");
			play.Start();
			play.Do("send Main Menu Manager LoadScene Level Selector", "wait 2", "send LevelSelectorController LoadScene Level Selector", "wait 2");
			bool[] logros = GameManager.gestor_eventos.logros_conseguidos;
			Assert.Equal(earned, Enumerable.Range(0, logros.Length).Where(n => logros[n]));
		}
	}
}
