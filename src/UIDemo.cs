/*
 * Drives a demo screen that exercises ads, in-app purchases and game services. Start fills the
 * status and price labels once and subscribes to the in-app price-update and award events; Update
 * then repeats the status check every two seconds. checkStatus shows ad-video availability and
 * interstitial flood protection, then calls CheckGameServicesState, which enables the login button
 * only while logged out and the other service buttons only while logged in. The public Button
 * methods pass clicks to the ad, game-service and in-app managers, and each awarded product raises
 * an on-screen purchase counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDemo: MonoBehaviour
{
	public Text videoAwardedAvailableText;
	public Text videoInterstitialAvailableText;
	public Text interstitialAvailableText;
	public Text inAppPriceText;
	public Text purchasesNumText;

	public Button loginGameServicesButton;
	public Button getAchievementsButton;
	public Button sendScoreButton;
	public Button seeAchievementsButton;
	public Button seeLeaderboardButton;
	/// <summary>
	/// Seconds since level load at the last status refresh. Starting at zero means Update's first
	/// poll comes once more than two seconds have passed.
	/// </summary>
	float timeCounter = 0.0f;
	bool startedLoginProcess = false;

	/// <summary>
	/// Held only in memory, so the count starts at zero each time this component is created.
	/// </summary>
	int numPurchases = 0;

	static AdVideoManager.OnVideoViewed i;

	void Start()
	{
		checkStatus ();
		RestoreInAppPrices ();
		purchasesNumText.text = string.Empty + numPurchases;
		// After this subscription, every price-update event reruns RestoreInAppPrices so the label
		// follows the store's current price.
		InAppsRenmetra.eventPricesShoulUpdate += RestoreInAppPrices;
		InAppsRenmetra.eventAwardProduct += AwardProduct;
	}

	public void AwardProduct(InAppBase.InAppProduct product)
	{        
		Debug.Log("Renmetra -> AwardProduct: " + product.name_id);
		numPurchases++;
		purchasesNumText.text = string.Empty + numPurchases;  
	}

	private void checkStatus()
	{		
		if (AdVideoManager.isAwardedVideoAvailable("renmetra-test-zone"))
		{
			videoAwardedAvailableText.text = "(Available: true)";
		}
		else
		{
			videoAwardedAvailableText.text = "(Available: false)";
		}
		if (AdVideoManager.isInterstitialVideoAvailable("renmetra-test-zone"))
		{
			videoInterstitialAvailableText.text = "(Available: true)";
		}
		else
		{
			videoInterstitialAvailableText.text = "(Available: false)";
		}

		if (InterstitialManager.isFloodProtected())
		{
			interstitialAvailableText.text = "(Flood protected)";
		}
		else
		{
			interstitialAvailableText.text = "(Available: true)";
		}

		CheckGameServicesState();
	}

	void Update()
	{
		// Example: a refresh at 2.05 s sets timeCounter to 2.05, so the next one waits until the
		// time passes 4.05 s.
		if (timeCounter+2.0f < Time.timeSinceLevelLoad)
		{
			checkStatus();
			timeCounter = Time.timeSinceLevelLoad;
		}
	}

	void CheckGameServicesState()
	{		
		if (GameServicesBase.isLoggedGames())
		{
			loginGameServicesButton.interactable = false;
			getAchievementsButton.interactable = true;
			sendScoreButton.interactable = true;
			seeAchievementsButton.interactable = true;
			seeLeaderboardButton.interactable = true;
		}
		else
		{
			loginGameServicesButton.interactable = true;
			getAchievementsButton.interactable = false;
			sendScoreButton.interactable = false;
			seeAchievementsButton.interactable = false;
			seeLeaderboardButton.interactable = false;
		}
	}

	void RestoreInAppPrices()
	{
		// Product 1 is the same ID that ButtonBuyInApp requests, so the label shows the price of
		// the item being bought.
		InAppBase.InAppProduct product = InAppBase.GetInstance ().getProductByID (1);
		inAppPriceText.text = product.price;
	}

	public void ButtonSeeAwardedVideo()
	{
		if (AdVideoManager.isAwardedVideoAvailable("renmetra-test-zone"))
		{
			Debug.Log("RenmetraTest -> ShowAwardedVideo: Start renmetra-test-zone");
			AdVideoManager.ShowAwardedVideo("renmetra-test-zone", delegate(string videoZone,int num) 
				{
					Debug.Log("RenmetraTest -> ShowAwardedVideo: Ended "+ videoZone + " "+num);
				});
		}
	}

	public void ButtonSeeInterstitialVideo()
	{
		if (AdVideoManager.isInterstitialVideoAvailable("defaultVideo"))
		{
			Debug.Log("RenmetraTest -> ShowInterstitialVideo: Start defaultVideo");
			AdVideoManager.ShowInterstitialVideo("defaultVideo");
		}	
	}

	public void ButtonSeeInterstitial()
	{
		InterstitialManager.showInterstitial (InterstitialManager.KeyPoint.END);
	}

	public void ButtonLoginGameServices()
	{
		// Sign-in is requested only while logged out. The button states change at the next
		// two-second poll.
		if (!GameServicesBase.isLoggedGames())
		{
			GameServicesBase.signInGames();
		}
	}

	public void ButtonGetAchievement()
	{
		GameServicesBase.setAchievement(RenmetraConfiguration.ACHIEVEMENT_1);
	}

	public void ButtonSendScore()
	{
		GameServicesBase.sendScore(10, RenmetraConfiguration.LEADERBOARD_ID);
	}

	public void ButtonSeeAchievements()
	{
		GameServicesBase.showAchievements();
	}

	public void ButtonSeeleaderboard()
	{
		GameServicesBase.showLeaderBoard(RenmetraConfiguration.LEADERBOARD_ID);
	}

	public void ButtonBuyInApp()
	{
		InAppBase.GetInstance ().RequestPurchase (1);
	}
}

/// <summary>
/// Each member has an explicit integer value, so casts to and from int keep their meaning even if
/// members are reordered.
/// </summary>
public enum GradientDir
{
	Vertical = 0,
	Horizontal = 1,
	DiagonalLeftToRight = 2,
	DiagonalRightToLeft = 3
}

public enum GradientMode
{
	Global = 0,
	Local = 1
}
