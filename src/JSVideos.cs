/*
 * Asks the scene object named AdVideoManager, found in Start, whether rewarded or interstitial
 * videos are available. It passes by SendMessage the name of the method here that receives the
 * answer. A true rewarded answer starts the loading screen's timed video, and a true interstitial
 * answer asks the manager to show one.
 */
using UnityEngine;

[System.Serializable]
public class JSVideos : MonoBehaviour {

	public GameObject videoObject;

	public virtual void Start () {
		videoObject = GameObject.Find("AdVideoManager");
	}

	public virtual void SeeVideo() {
		videoObject.SendMessage("isAwardedVideoAvailableJS","callbackAwardedVideoAvailable");
	}
	
	public virtual void callbackAwardedVideoAvailable(bool isOk) {
		Debug.Log("callbackAwardedVideoAvailable callback: "+isOk);
		if (isOk == true) {
			((Loading_Screen)GameObject.Find("Camera Loading y PopUps").GetComponent(typeof(Loading_Screen))).ShowVideoForTime();
		}
	}

	public virtual void SeeInterstitialVideo() {
		videoObject.SendMessage("isInterstitialVideoAvailableJS","callbackInterstitialVideoAvailable");
	}
	
	public virtual void callbackInterstitialVideoAvailable(bool isOk) {
		Debug.Log("callbackVideoAvailable callback: "+isOk);
		if (isOk == true) {
			videoObject.SendMessage("ShowInterstitialVideoJS");
		}
	}

	/// <summary>
	/// Uses the zone string only for logging and grants time through the modal dialog.
	/// </summary>
	public virtual void callbackSeeVideo(string videozone) {
		Debug.Log("isAwardedVideoAvailableJS callback: "+videozone);
		((ModalDialog)GameObject.Find("Modal Dialog").GetComponent(typeof(ModalDialog))).WinTime();
	}
}
