// The library's demo screen, "UIDemo".
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void UIDemoScene()
	{
		// Persistent comes first, so the demo finds the shared managers in place.
		Persistent();
		UIDemo demo = Add<UIDemo>("UIDemo");
		// Every text and button is a child of the demo object with its own name, which is what a
		// typed send or show command finds it by.
		demo.videoAwardedAvailableText = Add<Text>("Video Awarded Available Text", demo.transform);
		demo.videoInterstitialAvailableText = Add<Text>("Video Interstitial Available Text", demo.transform);
		demo.interstitialAvailableText = Add<Text>("Interstitial Available Text", demo.transform);
		demo.inAppPriceText = Add<Text>("InApp Price Text", demo.transform);
		demo.purchasesNumText = Add<Text>("Purchases Num Text", demo.transform);
		demo.loginGameServicesButton = Add<Button>("Login Game Services Button", demo.transform);
		demo.getAchievementsButton = Add<Button>("Get Achievements Button", demo.transform);
		demo.sendScoreButton = Add<Button>("Send Score Button", demo.transform);
		demo.seeAchievementsButton = Add<Button>("See Achievements Button", demo.transform);
		demo.seeLeaderboardButton = Add<Button>("See Leaderboard Button", demo.transform);
	}
}
