/*
 * Shows this object only when game_profile is "Adult".
 */
using System;

[Serializable]
public class fbButton : UnityEngine.MonoBehaviour {
	
	public virtual void Start() {
		this.transform.gameObject.SetActive(GameManager.game_profile == "Adult");
	}
}
