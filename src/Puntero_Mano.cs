using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's pointing hand. Hiding only switches its image off, so GameObject.Find still finds
/// "Puntero Mano" afterwards; its position is set by Loading_Screen.Show_Puntero.
/// </summary>
[Serializable]
public class Puntero_Mano : MonoBehaviour
{
	public Image img ;
	public Animator ani_mano ;
	
	public bool scroll = false ;
	public float scroll_desde = 0 ;
	public float scroll_hasta = 0 ;
	// Fraction of the current swipe already done, 0 to 1.
	public float scroll_progreso = 0 ;
	public float duracion_scroll = 1f ;
	
	public virtual void Show (bool show) {
		this.img.enabled = show;
		// A hidden hand stops its swipe.
		if (!show)
			this.scroll = false;
	}
	
	/// <summary>
	/// Tap animation. Pulsar and Apuntar end any swipe, so a new Show_Puntero keeps its position.
	/// </summary>
	public virtual void Pulsar () {
		this.scroll = false;
		this.ani_mano.SetBool("pulsar", true);
	}
	
	public virtual void Apuntar () {
		this.scroll = false;
		this.ani_mano.SetBool("pulsar", false);
	}
	
	/// <summary>
	/// Shows a swipe over the level selector's menu, which scrolls up and down: the hand glides
	/// from y = desde to y = hasta (anchored position, x unchanged) and starts again, until it is
	/// hidden or given another gesture.
	/// </summary>
	public virtual void Scroll (float desde, float hasta) {
		this.scroll_desde    = desde;
		this.scroll_hasta    = hasta;
		this.scroll_progreso = 0;
		this.scroll          = true;
	}
	
	public virtual void Update () {
		if (this.scroll) {
			this.scroll_progreso += Time.deltaTime / this.duracion_scroll;
			if (this.scroll_progreso > 1)
				this.scroll_progreso = 0;
			
			RectTransform rect = this.GetComponent(typeof(RectTransform)) as RectTransform;
			Vector2 pos = rect.anchoredPosition;
			pos.y = Mathf.Lerp(this.scroll_desde, this.scroll_hasta, this.scroll_progreso);
			rect.anchoredPosition = pos;
		}
	}
}
