/*
 * Hides this object when payed_version is 2 or more, and shows it otherwise.
 */
using System;

[Serializable]
public class fullVersionButton : UnityEngine.MonoBehaviour {
	
	public virtual void Start() {
		this.transform.gameObject.SetActive(((SaveGame_Manager.sg.payed_version >= 2)) ? false : true);
	}
}
