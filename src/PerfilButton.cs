using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PerfilButton : MonoBehaviour {

	public Image img;

	public virtual void Start () {
		this.SetPerfil(GameManager.game_profile);
	}
	
	/// <summary>
	/// Shows the icon of the chosen profile, "Adult" or "Kid", from Resources/Perfil/&lt;profile&gt;.
	/// </summary>
	public virtual void SetPerfil (string profile) {
		this.img.sprite = Resources.Load("Perfil/" + profile, typeof(Sprite)) as Sprite;
	}
}
