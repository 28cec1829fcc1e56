/*
 * Shows this button's object only for the Adult profile on iPhone while game services report a
 * login, and hides it otherwise.
 */
using UnityEngine;

[System.Serializable]
public class gcenterButton : MonoBehaviour {

	public virtual void Start () {}
	
	public virtual void CheckConnected() {
		if (GameManager.game_profile == "Adult" && Application.platform == RuntimePlatform.IPhonePlayer && GameServicesBase.isLoggedGames()) {
			transform.gameObject.SetActive(true);
		} else transform.gameObject.SetActive(false);
	}
}
