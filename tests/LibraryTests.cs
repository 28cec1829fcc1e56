/*
 * Drives the library's ads, interstitial conditions, rewarded videos, in-app purchases, mobile
 * integration, save states, text replacement, CSV parsing and cloud-conflict resolution, mostly
 * through a running scene started by Start. Scene steps are script strings that Play.Do runs in
 * order, such as "wait 1" or "send Object Method args". Results are read back from the recorded
 * Android calls through Count, from play.Log, from the save game and from on-screen texts. Buy and
 * Payed wrap the two multi-step sequences the purchase tests share.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static InterstitialManager;

public class LibraryTests
{
	// The ad and game-service stand-ins keep their state between starts: each test begins with none.
	static Play Start(string scene = "Main Menu")
	{
		Advertisement.Reset();
		AdColony.Reset();
		GameServicesBase.Reset();
		return new Play().Start(scene);
	}

	static int Count(string call)
	{
		// Matches by substring, so "showInterstitial(" counts every interstitial shown while
		// "showInterstitial(interstitial-demo)" counts only that placement.
		return AndroidJavaObject.Calls.Count(c => c.Contains(call));
	}

	static string Text(string name)
	{
		// Reads the named object's Text component; a missing object makes GameObject.Find return
		// null and the test fails with a null reference.
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	// A buy popup of the menus and its "buy now" button, then the store's answer.
	static void Buy(Play play, string popup)
	{
		// The one-second wait lets the popup open before its modal button is clicked, and the
		// two-second wait lets the store's answer be applied before the caller asserts.
		play.Do("send Camera Loading y PopUps " + popup, "wait 1", "send Modal Button 1 Clicked", "wait 2");
	}

	static int Payed(string profile)
	{
		// Switches profile and retrieves its save only to read payed_version as stored, then
		// switches back and retrieves again, so the live save game is the one the test was using.
		string old = GameManager.game_profile;
		GameManager.game_profile = profile;
		GameManager.sgm.Retrieve();
		int payed = SaveGame_Manager.sg.payed_version;
		GameManager.game_profile = old;
		GameManager.sgm.Retrieve();
		return payed;
	}

	[Fact]
	public void AnInterstitialShowsAtItsKeyPointThenNoneWithinThirtySeconds()
	{
		using (Play play = Start("UIDemo"))
		{
			// The second press comes well inside thirty seconds, so only one interstitial call is
			// expected and the log records flood protection.
			play.Do("wait 1", "send UIDemo ButtonSeeInterstitial", "send UIDemo ButtonSeeInterstitial");
			Assert.Equal(1, Count("showInterstitial(interstitial-demo)"));
			Assert.Contains("Interstitial FloodProtect", play.Log);
		}
	}

	[Theory]
	[InlineData("1,Any,END,,,,,,,Y,admob", "missing fields")]
	[InlineData("x,Any,END,,,,,,,Y,admob,interstitial-x,N", "unreadable line")]
	[InlineData("1,Any,NoSuchPoint,,,,,,,Y,admob,interstitial-x,N", "unreadable line")]
	public void InterstitialLinesWithMissingOrUnreadableFieldsAreSkipped(string line, string why)
	{
		using (Play play = Start("UIDemo"))
		{
			// The bad line is loaded as the condition list, so the button press that follows finds
			// no usable condition.
			play.Do("wait 1", "send RenmetraConfiguration LoadConditionList " + line, "send UIDemo ButtonSeeInterstitial");
			// Builds "Interstitials: skipping line with missing fields" for the short line, and
			// "Interstitials: skipping unreadable line" for a non-numeric first field or an
			// unknown key point.
			Assert.Contains("Interstitials: skipping " + (why == "missing fields" ? "line with " : "") + why, play.Log);
			Assert.Equal(0, Count("showInterstitial("));
		}
	}

	[Fact]
	public void ConditionsMatchPlatformKeyPointTimesAndFrequency()
	{
		// Fields by position: the fourth (10) rejects a third argument of 9 and accepts 20, the
		// seventh (60) rejects a fourth argument of 61, the eighth (5) rejects a fifth argument of
		// 4, "|" splits the networks and the final "Y" makes it blocking.
		InterstitialCondition c = InterstitialCondition.Parse("3,GooglePlay,EnterPoint6,10,,,60,5,,NY,admob|videoad,z1|z2,Y");
		Assert.True(c.blocking);
		Assert.Equal(new[] { "admob", "videoad" }, c.networks);
		Assert.Equal(ConditionResult.False, c.checkCondition(Platform.iOS, KeyPoint.EnterPoint6, 20, 0, 5));
		Assert.Equal(ConditionResult.False, c.checkCondition(Platform.GooglePlay, KeyPoint.MainMenu, 20, 0, 5));
		Assert.Equal(ConditionResult.False, c.checkCondition(Platform.GooglePlay, KeyPoint.EnterPoint6, 9, 0, 5));
		Assert.Equal(ConditionResult.False, c.checkCondition(Platform.GooglePlay, KeyPoint.EnterPoint6, 20, 61, 5));
		Assert.Equal(ConditionResult.False, c.checkCondition(Platform.GooglePlay, KeyPoint.EnterPoint6, 20, 0, 4));
		// With every check passing, the "NY" field drives successive matches: NoShow, then Show,
		// then NoShow again as the pattern restarts.
		Assert.Equal(ConditionResult.TrueAndNoShow, c.checkCondition(Platform.GooglePlay, KeyPoint.EnterPoint6, 20, 0, 5));
		Assert.Equal(ConditionResult.TrueAndShow, c.checkCondition(Platform.GooglePlay, KeyPoint.EnterPoint6, 20, 0, 5));
		Assert.Equal(ConditionResult.TrueAndNoShow, c.checkCondition(Platform.GooglePlay, KeyPoint.EnterPoint6, 20, 0, 5));
		// Empty check fields and "Any" platform and key point match all-zero arguments; an empty
		// pattern gives TrueAndNoShow.
		InterstitialCondition any = InterstitialCondition.Parse("4,Any,Any,,,,,,,,admob,z,N");
		Assert.Equal(ConditionResult.TrueAndNoShow, any.checkCondition(Platform.Amazon, KeyPoint.Lose, 0, 0, 0));
	}

	[Fact]
	public void ABlockingConditionThatMatchesWithoutShowingStopsTheSearch()
	{
		using (Play play = Start("UIDemo"))
		{
			play.Do("wait 1");
			// The first call matches a blocking condition that does not show, so nothing is shown;
			// the second call reaches its show turn and shows interstitial-levels.
			InterstitialManager.showInterstitial(KeyPoint.EnterPoint6);
			Assert.Equal(0, Count("showInterstitial("));
			InterstitialManager.showInterstitial(KeyPoint.EnterPoint6);
			Assert.Equal(1, Count("showInterstitial(interstitial-levels)"));
		}
	}

	// Where the game offers it: at the end of a minigame failed too often.
	[Fact]
	public void AWatchedRewardedVideoGrantsExtraTime()
	{
		using (Play play = Start())
		{
			// Six recorded failures for minigame 0, difficulty 0, stored before launch, so the
			// minigame's end offers the video.
			SaveGame_Manager.sg.minigame_fallos[0, 0] = 6;
			GameManager.sgm.Store();
			AdColony.AvailableZones.Add(RenmetraConfiguration.ADCOLONY_V4VC_ZONE_ID);
			GameManager.gameManager.StartCoroutine(GameManager.LaunchMinigame("0-0"));
			// Closes the tutorial, forces a time-out, then waits for the result screen and its
			// video offer.
			play.Do("wait 1.5", "send Camera Loading y PopUps Boton_Clicked", "send Minigame Controller TimeOut", "wait 7");
			play.Do("send Modal Button 0 Clicked", "wait 1", "send Camera Loading y PopUps Boton_Clicked", "wait 4");
			Assert.Contains("AdColony: ShowV4VC", play.Log);
			Assert.Equal(1, SaveGame_Manager.sg.minigame_ayudas[0, 0]);
			// Watching the video raises the HUD's max_time from 75 by 4, adds one help to
			// minigame_ayudas and registers one video for the default zone.
			Assert.Equal(75f + 4f, GameObject.Find("Contenedor HUD").GetComponent<Minigame_HUD>().max_time);
			Assert.Equal(1, PlayerPrefs.GetInt("Num-userCanSeeVideo-" + AdVideoManager.DEFAULT_VIDEO_ZONE, 0));
		}
	}

	[Fact]
	public void NoVideoIsOfferedWhileNoneIsReady()
	{
		using (Play play = Start())
		{
			// With no ready zones, both availability callbacks answer False and no extra time is
			// granted.
			play.Do("wait 1", "send JSVideos SeeVideo", "send JSVideos SeeInterstitialVideo");
			Assert.Contains("callbackAwardedVideoAvailable callback: False", play.Log);
			Assert.Contains("callbackVideoAvailable callback: False", play.Log);
			Assert.Equal(0f, SaveGame_Manager.sg.extra_time);
		}
	}

	[Fact]
	public void AtMostFourVideosAZoneAnHour()
	{
		using (Play play = Start())
		{
			for (int i = 0; i < 4; i++)
			{
				Assert.True(AdVideoManager.userCanSeeVideo("z"));
				AdVideoManager.registerVideoShown("z");
			}
			Assert.False(AdVideoManager.userCanSeeVideo("z"));
			// A start time 61 minutes back ends the hour window, so a fifth video is allowed and
			// registering it restarts the count at 1.
			PlayerPrefs.SetString("Start-userCanSeeVideo-z", DateTime.Now.AddMinutes(-61).ToString());
			Assert.True(AdVideoManager.userCanSeeVideo("z"));
			AdVideoManager.registerVideoShown("z");
			Assert.Equal(1, PlayerPrefs.GetInt("Num-userCanSeeVideo-z", 0));
		}
	}

	[Theory]
	[InlineData("ShowBuyMinigamesInApp", false, 0)]
	[InlineData("ShowBuyMinigamesInApp", true, 2)]
	[InlineData("ShowBuyInApp", false, 0)]
	[InlineData("ShowBuyInApp", true, 1)]
	public void ABuyPopupGrantsOnlyACompletedPurchase(string popup, bool paid, int payed)
	{
		using (Play play = Start())
		{
			play.Do("wait 1");
			// PurchasesPaid picks whether the store answers with a completed purchase or a cancel;
			// a cancel logs once and leaves payed_version at 0.
			AndroidJavaObject.PurchasesPaid = paid;
			Buy(play, popup);
			Assert.Equal(payed, SaveGame_Manager.sg.payed_version);
			// Confirms the granted value was stored in the "Adult" save, not only held in memory.
			Assert.Equal(payed, Payed("Adult"));
			Assert.Equal(paid ? 0 : 1, Count("purchase cancel"));
		}
	}

	[Fact]
	public void AFailedPurchaseAwardsNothingAndARestoreAwardsWhatWasBoughtAgain()
	{
		using (Play play = Start())
		{
			int awarded = 0;
			Action<InAppBase.InAppProduct> count = p => awarded++;
			// eventAwardProduct is static, so the finally block removes the handler to keep it
			// from counting awards in later tests.
			InAppsRenmetra.eventAwardProduct += count;
			try
			{
				// The first purchase fails: one error is logged and nothing is awarded; the two
				// paid purchases after it award 2, and the restore awards both products again, for
				// 4.
				AndroidJavaObject.PurchasesFail = true;
				play.Do("wait 1");
				Buy(play, "ShowBuyMinigamesInApp");
				Assert.Equal(1, Count("purchase error, compra_drarerex"));
				AndroidJavaObject.PurchasesPaid = true;
				Buy(play, "ShowBuyMinigamesInApp");
				Buy(play, "ShowBuyInApp");
				Assert.Equal(2, awarded);
				InAppBase.GetInstance().RequestRestore();
				play.Do("wait 2");
				Assert.Equal(4, awarded);
				Assert.Equal(1, Count("restore complete, compra_noads"));
				Assert.Equal(1, Count("restore complete, compra_drarerex"));
			}
			finally
			{
				InAppsRenmetra.eventAwardProduct -= count;
			}
		}
	}

	[Fact]
	public void MobileIntegrationHandsTheActivityToSharingAndReadsTheScreen()
	{
		using (Play play = Start())
		{
			Assert.True(mobileIntegration.initialized);
			mobileIntegration.shareIntent("Title", "Body", "Share");
			mobileIntegration.shareImageIntent("Title", "Body", "/tmp/shot.png", "Share");
			mobileIntegration.DisplayMetricsAndroid();
			Assert.Equal(1, Count("UnityPlayerActivity.shareIntent(Title, Body, Share)"));
			Assert.Equal(1, Count("UnityPlayerActivity.shareImageIntent(Title, Body, /tmp/shot.png, Share)"));
			Assert.Equal(1080, mobileIntegration.WidthPixels);
			Assert.Equal(2f, mobileIntegration.Density);
			Assert.True(mobileIntegration.hasInternet());
			// hasInternet is true for carrier data and LAN, false only for NotReachable; the last
			// assignment puts back LAN for later tests.
			Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			Assert.True(mobileIntegration.hasInternet());
			Application.internetReachability = NetworkReachability.NotReachable;
			Assert.False(mobileIntegration.hasInternet());
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	[Fact]
	public void TheDemoScreenShowsTheLibraryStateAndItsButtonsAct()
	{
		using (Play play = Start("UIDemo"))
		{
			play.Do("wait 1");
			Assert.Equal("0.99 €", Text("InApp Price Text"));
			Assert.Equal("(Available: false)", Text("Video Awarded Available Text"));
			Assert.Equal("(Available: true)", Text("Interstitial Available Text"));
			Assert.False(GameObject.Find("Send Score Button").GetComponent<Button>().interactable);
			AdColony.AvailableZones.Add(RenmetraConfiguration.ADCOLONY_V4VC_ZONE_ID);
			Advertisement.ReadyZones.Add("rewardedVideoZone");
			// After sign-in the score button turns interactive and one score is recorded; the
			// interstitial just shown makes its label read flood protected.
			play.Do("send UIDemo ButtonLoginGameServices", "send UIDemo ButtonSendScore", "send UIDemo ButtonSeeInterstitial", "wait 2.1");
			Assert.True(GameObject.Find("Send Score Button").GetComponent<Button>().interactable);
			Assert.Single(GameServicesBase.Scores);
			Assert.Equal("(Available: true)", Text("Video Awarded Available Text"));
			Assert.Equal("(Available: true)", Text("Video Interstitial Available Text"));
			Assert.Equal("(Flood protected)", Text("Interstitial Available Text"));
			play.Do("send UIDemo ButtonSeeAwardedVideo", "send UIDemo ButtonSeeInterstitialVideo", "send UIDemo ButtonBuyInApp", "wait 2");
			Assert.Contains("RenmetraTest -> ShowAwardedVideo: Ended", play.Log);
			Assert.Contains("AdColony: ShowVideoAd", play.Log);
			Assert.Equal(1, Count("purchase cancel, compra_noads"));
			Assert.Equal("0", Text("Purchases Num Text"));
		}
	}

	class State
	{
		public int level;
		public string name;
	}

	[Fact]
	public void AStateIsSavedAndLoadedBackAndAResourceStateMustMatchItsChecksum()
	{
		using (Play play = Start())
		{
			GameStates states = new GameStates();
			// Round-trips a plain object by key; an unknown key loads as null.
			states.SaveState("estado", new State { level = 3, name = "Ana" });
			State back = states.LoadState<State>("estado");
			Assert.Equal(3, back.level);
			Assert.Equal("Ana", back.name);
			Assert.Null(states.LoadState<State>("ninguno"));
			// A checksum that the resource does not match makes the load return null and log the
			// failure.
			Assert.Null(states.LoadStateFromResources<State>("interstitials", "00000000000000000000"));
			Assert.Contains("interstitials checksum protection failed", play.Log);
		}
	}

	[Theory]
	[InlineData(LocaleTextReplacer.TextFormat.Normal, "<hola ANA lópez>")]
	[InlineData(LocaleTextReplacer.TextFormat.UpperCase, "<HOLA ANA LÓPEZ>")]
	[InlineData(LocaleTextReplacer.TextFormat.LowerCase, "<hola ana lópez>")]
	[InlineData(LocaleTextReplacer.TextFormat.Capitalize, "<Hola Ana López>")]
	[InlineData(LocaleTextReplacer.TextFormat.UpperCaseFirst, "<hola ana lópez>")]
	public void ALiteralIsReplacedAndFormatted(LocaleTextReplacer.TextFormat format, string shown)
	{
		using (Play play = Start())
		{
			Text text = Scenes.Add<Text>("Saludo");
			text.text = "hola {name}";
			LocaleTextReplacer replacer = text.gameObject.AddComponent<LocaleTextReplacer>();
			replacer.key = "{name}";
			replacer.value = "ANA lópez";
			replacer.prefix = "<";
			replacer.sufix = ">";
			replacer.format = format;
			// The short wait lets the replacer run on the text before it is read.
			play.Do("wait 0.1");
			Assert.Equal(shown, text.text);
		}
	}

	[Theory]
	[InlineData(false, 3, "id")]
	[InlineData(true, 2, "1")]
	public void ACsvTextIsParsedWithOrWithoutItsFirstRow(bool ignoreFirst, int rows, string first)
	{
		// Three lines give three rows with the header kept, or two rows when the first is ignored;
		// the last row's second cell is "Luis" either way.
		CsvParser csv = new CsvParser("id,name\n1,Ana\n2,Luis", ignoreFirst);
		Assert.Equal(rows, csv.Rows.Count);
		Assert.Equal(first, csv.Rows[0][0]);
		Assert.Equal("Luis", csv.Rows[rows - 1][1]);
		Assert.Equal(7, CsvParser.parse<int>("7"));
	}

	[Theory]
	[InlineData(null, "player", "player")]
	[InlineData("server", "", "server")]
	[InlineData("server", "player", "player")]
	public void TheCloudConflictKeepsTheOnlyValidSaveElseThePlayers(string data1, string data2, string kept)
	{
		using (Play play = Start())
		{
			RenmetraCloudSave cloud = Scenes.Add<RenmetraCloudSave>("Cloud");
			// Keeps data2 unless it is empty; a null data1 still gives data2, and an empty data2
			// gives data1.
			Assert.Equal(kept, cloud.CloudResolveConflict(new RenmetraSaveResponse { data1 = data1, data2 = data2 }));
		}
	}
}
