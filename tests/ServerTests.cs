/*
 * Runs the game's server communication against GameServer.Shared(), whose Users and Requests the
 * tests set and read. The game is driven as its screens drive it: work names go into
 * server_com.cola, Next_Communication starts them, and Queue waits 1 s for the replies. Adult and
 * FacebookPhone prepare a logged-in profile, Sent keeps the requests to the "/users" paths, and Me
 * finds the server's record for the saved user id. Tests that change GAME_SERVER rely on Dispose
 * to put it back.
 */
using System;
using System.Linq;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class ServerTests : IDisposable
{
	// A test may point the game at another server: each puts back the one it found.
	readonly string server = RenmetraConfiguration.GAME_SERVER;

	public void Dispose()
	{
		// xUnit calls Dispose after each test on its own instance, so each restores the server it
		// found.
		RenmetraConfiguration.GAME_SERVER = server;
	}

	static GameServer Server
	{
		get { return GameServer.Shared(); }
	}

	// A first start on the stand-in server as an Adult, logged in as the main menu does (Main_Menu_Manager.ServerCom).
	static Play Adult()
	{
		// Clearing users and requests makes the first login get a fresh id.
		Server.Clear();
		Play play = new Play().Start();
		GameManager.SetProfile("Adult");
		Queue(play, "Login", "SendFb");
		return play;
	}

	// What the level selector and the minigames do: queue the work, then start it.
	static void Queue(Play play, params string[] work)
	{
		// Appended after any work already waiting.
		GameManager.server_com.cola.AddRange(work);
		GameManager.server_com.Next_Communication();
		play.Do("wait 1");
	}

	// What the game sent to Server_Communication's paths (the interstitials file is the library's).
	static string[] Sent
	{
		// Requests are recorded as a method followed by a path, so " /users" matches the game's
		// own paths.
		get { return Server.Requests.Where(r => r.Contains(" /users")).ToArray(); }
	}

	static GameServer.User Me
	{
		// Single throws unless exactly one user has the saved id.
		get { return Server.Users.Single(u => u.Id == SaveGame_Manager.sg.user_id); }
	}

	static void Other(int id, string fb, float memory, string score)
	{
		// Five stats, the first set by the caller; a null score means no scores stored.
		Server.Users.Add(new GameServer.User { Id = id, FacebookId = fb, Stats = new[] { memory, 0.2f, 0.3f, 0.4f, 0.5f }, Score = score });
	}

	[Fact]
	public void AnAdultGetsAnIdFromTheServerKeptInTheSaveAndAKidSendsNothing()
	{
		Server.Clear();
		using (Play play = new Play().Start())
		{
			// The default Kid profile sends nothing; once Adult, the login is a POST with the
			// phone id.
			Queue(play, "Login", "SendFb");
			Assert.Empty(Sent);
			GameManager.SetProfile("Adult");
			Queue(play, "Login", "SendFb");
			Assert.StartsWith("POST /users/login {\"phone_id\":", Sent.Single());
			Assert.Contains("User_id saved", play.Log);
			// After a restart the saved id equals the server's, and no second user was made.
			play.Start();
			Assert.Equal(Server.Users.Single().Id, SaveGame_Manager.sg.user_id);
			Assert.Single(Server.Users);
		}
	}

	[Fact]
	public void AfterAGameTheStatsScoresAndBothSavesReachTheServer()
	{
		using (Play play = Adult())
		{
			SaveGame_Manager.sg.minigame_energia[1, 0] = 0.6f;
			SaveGame_Manager.sg.minigame_aciertos[1, 0] = 7;
			GameManager.sgm.Store();
			// Both flags must be set for the sends to happen, and they go back to 0 afterwards.
			PlayerPrefs.SetInt("Send_Stats", 1);
			PlayerPrefs.SetInt("Send_Savegame", 1);
			Queue(play, "SendStats", "SendSaveGame");
			Assert.Equal(new[] { 0.3f, 0f, 0f, 0f, 0.075f }, Me.Stats);
			Assert.Equal(GameManager.sgm.GetScoresString(), Me.Score);
			// The score string's part after the first "|" starts with minigame 1's entry, whose
			// hits are 7.
			Assert.StartsWith("7,0,0,0,|", Me.Score.Split('|', 2)[1]);
			Assert.Equal(PlayerPrefs.GetString("GameStateAdult"), Me.Adult);
			Assert.Equal(PlayerPrefs.GetString("GameStateKid"), Me.Kid);
			Assert.Equal(0, PlayerPrefs.GetInt("Send_Stats", 1));
			Assert.Equal(0, PlayerPrefs.GetInt("Send_Savegame", 1));
		}
	}

	[Fact]
	public void StatsFriendsScoresAndTheSocialSaveComeBackFromTheServer()
	{
		using (Play play = Adult())
		{
			Me.FacebookId = "10001";
			Me.Friends.AddRange(new[] { "20002", "30003", "40004" });
			// Only 20002 is both a friend and has scores; 51 has none and 52 has no Facebook id.
			Other(50, "20002", 0.8f, string.Concat(Enumerable.Repeat("1,2,3,4,|", 12)));
			Other(51, "30003", 0.4f, null);
			Other(52, null, 0.3f, null);
			SaveGame_Manager.sg.minigame_energia[2, 1] = -10;
			SaveGame_Manager.sg.minigame_aciertos[0, 0] = 3;
			GameManager.sgm.Store();
			// The server keeps the stronger save, then the local one is weakened; after
			// GetSaveGame the stronger values are back.
			Me.Adult = PlayerPrefs.GetString("GameStateAdult");
			SaveGame_Manager.sg.minigame_energia[2, 1] = -1;
			SaveGame_Manager.sg.minigame_aciertos[0, 0] = 1;
			GameManager.sgm.Store();
			PlayerPrefs.SetString("Friends_Ids", "20002$30003$40004");
			PlayerPrefs.SetInt("Social_Login", 1);
			Queue(play, "GetStats", "GetFriendsScores", "GetSaveGame");
			GameManager.sgm.Retrieve();
			Assert.Equal(0.5f, SaveGame_Manager.sg.stats[0, 0]);
			Assert.Equal(0.6f, SaveGame_Manager.sg.stats[0, 1]);
			Assert.Equal(0.5f, SaveGame_Manager.sg.stats[4, 1]);
			// Just one friend entry results, and its 0,3 entry is the 4 in "1,2,3,4,".
			FriendInfo friend = SaveGame_Manager.friends_info_list.Single();
			Assert.Equal(("20002", 4), (friend.id_friend, friend.minigame_puntos[0, 3]));
			Assert.Contains("20002$1,2,3,4,", PlayerPrefs.GetString("FriendsInfo"));
			Assert.Equal(-10f, SaveGame_Manager.sg.minigame_energia[2, 1]);
			Assert.Equal(3, SaveGame_Manager.sg.minigame_aciertos[0, 0]);
		}
	}

	// A server save that fails its checksum leaves every difficulty as it was.
	[Fact]
	public void AServerSaveThatFailsItsChecksumUnlocksNothing()
	{
		using (Play play = Adult())
		{
			// A save that fails its checksum is reported and leaves minigame 2's difficulty 1
			// locked at -1.
			Me.Adult = "bad";
			PlayerPrefs.SetInt("Social_Login", 1);
			Queue(play, "GetSaveGame");
			Assert.Contains("SAVE AUX MAL", play.Log);
			Assert.Equal(-1f, SaveGame_Manager.sg.minigame_energia[2, 1]);
		}
	}

	/// <summary>
	/// Cases: a reply whose token does not match, and no listener at all.
	/// </summary>
	[Theory]
	[InlineData("{\"response\":{\"id\":\"99\"},\"token\":\"0123456789abcdef0123456789abcdef\"}", "Malformed Response")]
	[InlineData(null, "Login Error: ")]
	public void ABadOrMissingAnswerChangesNothingAndTheGameGoesOn(string answer, string printed)
	{
		using (Play play = new Play().Start())
		{
			System.Net.HttpListener fake = new System.Net.HttpListener();
			string url = "http://127.0.0.1:" + FreePort() + "/";
			fake.Prefixes.Add(url);
			if (answer != null)
			{
				fake.Start();
				// Answers one request with the given body and closes the response.
				fake.BeginGetContext(r => { var c = fake.EndGetContext(r); byte[] b = System.Text.Encoding.UTF8.GetBytes(answer); c.Response.OutputStream.Write(b, 0, b.Length); c.Response.Close(); }, null);
			}
			RenmetraConfiguration.GAME_SERVER = url.TrimEnd('/');
			GameManager.SetProfile("Adult");
			Queue(play, "Login", "SendFb");
			Assert.Contains(printed, play.Log);
			Assert.Equal(0, SaveGame_Manager.sg.user_id);
			// The game still runs: "show GameManager" prints its fields, the profile among them.
			play.Do("wait 1", "show GameManager");
			Assert.Contains("game_profile = \"Adult\"", play.Log);
			if (answer != null) fake.Close();
		}
	}

	static int FreePort()
	{
		// Port 0 lets the system pick a free port, which is read and then released for the fake
		// listener.
		System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		l.Start();
		int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	[Fact]
	public void TheFacebookIdAndFriendsAreSentWhenFacebookMarksThem()
	{
		// Friend ids the Facebook login reports.
		Environment.SetEnvironmentVariable("GAME_FB_FRIENDS", "20002,30003");
		using (Play play = Adult())
		{
			// Before the Facebook login neither send goes out, so only Adult's login is recorded;
			// after it the id and friends reach the server and the pending prefs are emptied.
			Queue(play, "SendFb", "SendFriends");
			Assert.Single(Sent);
			play.Do("send Social Media Controller Login");
			Queue(play, "SendFb", "SendFriends");
			Assert.Equal("10001", Me.FacebookId);
			Assert.Equal(new[] { "20002", "30003" }, Me.Friends);
			Assert.Equal(string.Empty, PlayerPrefs.GetString("new_fb_id"));
			Assert.Equal(string.Empty, PlayerPrefs.GetString("new_friends"));
		}
		Environment.SetEnvironmentVariable("GAME_FB_FRIENDS", null);
	}

	[Fact]
	public void WithNoIdOnlyTheLoginGoesAndTheRestOfTheQueueIsDropped()
	{
		using (Play play = Adult())
		{
			Server.Clear();
			// Id 0 means not logged in: only the login goes and the rest of the queue is dropped.
			SaveGame_Manager.sg.user_id = 0;
			GameManager.sgm.Store();
			PlayerPrefs.SetInt("Send_Stats", 1);
			Queue(play, "SendStats", "GetStats");
			Assert.StartsWith("POST /users/login", Sent.Single());
			Server.Requests.Clear();
			// With the id now 1, both requests go in queue order and the queue ends empty and
			// idle.
			Queue(play, "GetStats", "SendStats");
			Assert.Equal(new[] { "GET /users/1/computed_stats", "POST /users/1" }, Sent.Select(r => r.Split(" {")[0]));
			Assert.Empty(GameManager.server_com.cola);
			Assert.False(GameManager.server_com.working);
		}
	}

	// A phone of an Adult who logs in with Facebook from the main menu, then comes back to it twice
	// (Main_Menu_Manager.ServerCom: Login, SendFb, GetSaveGame).
	static Play FacebookPhone()
	{
		// The Adult profile is set and restarted, Facebook options are shown, and the main menu is
		// reloaded twice so its server work runs again.
		Play play = new Play().Start();
		GameManager.SetProfile("Adult");
		play.Start();
		play.Do("wait 1", "send Camera Loading y PopUps ShowFacebookOptions");
		play.Do("send Main Menu Manager LoadScene Main Menu", "wait 2", "send Main Menu Manager LoadScene Main Menu", "wait 2");
		return play;
	}

	[Fact]
	public void ASecondPhoneOfTheSameFacebookUserGetsTheFirstOnesProgress()
	{
		Server.Clear();
		// Reset before each phone so the second starts without the first's Facebook state.
		FB.Reset();
		using (Play play = FacebookPhone())
		{
			// The end of a won game: hits, the next difficulty unlocked and the energy still to fire.
			SaveGame_Manager.sg.minigame_aciertos[0, 0] = 7;
			SaveGame_Manager.sg.minigame_energia[0, 1] = -10;
			SaveGame_Manager.sg.ultimo_energia = 0.6f;
			GameManager.sgm.Store();
			PlayerPrefs.SetInt("Send_Savegame", 1);
			Queue(play, "SendSaveGame");
		}
		FB.Reset();
		using (Play play = FacebookPhone())
		{
			// The second phone made its own user at login but takes the first phone's id and save.
			Assert.Equal(2, Server.Users.Count);
			Assert.Equal(Server.Users[0].Id, SaveGame_Manager.sg.user_id);
			Assert.Equal((7, -10f, 0.6f), (SaveGame_Manager.sg.minigame_aciertos[0, 0], SaveGame_Manager.sg.minigame_energia[0, 1], SaveGame_Manager.sg.ultimo_energia));
			// A difficulty neither phone unlocked stays at -1.
			Assert.Equal(-1f, SaveGame_Manager.sg.minigame_energia[1, 1]);
		}
	}

	/// <summary>
	/// Cases: a quoted "true" hashes as the bare word true and passes; a changed value fails.
	/// </summary>
	[Theory]
	[InlineData("{\"a\":\"true\",\"b\":null}", "{\"a\":true,\"b\":null}", true)]
	[InlineData("{\"a\":\"1\"}", "{\"a\":\"2\"}", false)]
	public void CheckResponseHashesTheResponseWithBareWords(string response, string hashed, bool good)
	{
		// The token is the MD5 of a fixed prefix followed by the expected hashed text.
		string json = "{\"response\":" + response + ",\"token\":\"" + Md5.Md5Sum("SERVER_TOKEN_SALT_PLACEHOLDER" + hashed) + "\"}";
		using (Play play = new Play().Start())
		{
			Assert.Equal(good, GameManager.server_com.CheckResponse((JSONClass)JSON.Parse(json)));
		}
	}
}
