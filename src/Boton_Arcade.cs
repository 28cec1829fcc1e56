/*
 * A press-and-release button that charges a cannon on Click and fires it on Release, playing
 * particle effects and calling back into the level selector. Release acts only after a Click, and
 * activo blocks charging and firing for 1.5 seconds after each shot until Invoke calls Activar.
 */
using UnityEngine;
using UnityEngine.UI;
public class Boton_Arcade : MonoBehaviour {
	public bool activo;
	public bool clicked;
	public LevelSelectorController ls;
	public Image up;
	public Image down;
	public Image exclamacion;
	public bool show_exc;
	public ParticleSystem CannonCharge;
	public ParticleSystem ExplosionA;
	public ParticleSystem ExplosionB;
	public ParticleSystem EnergyRay;
	public ParticleSystem CannonImpact;
	public virtual void Start() {
		activo = true;
		clicked = false;
	}
	public virtual void Update() {
		// The exclamation mark blinks on a 0.6 second cycle: Time.time * 10 mod 6 is above 3 for
		// 0.3 seconds of each cycle, for example visible at 0.35 seconds but not at 0.25.
		if (show_exc) { exclamacion.enabled = (((Time.time * 10) % 6) > 3); }
	}
	public virtual void Show() {
		show_exc = true;
		this.gameObject.SetActive(true);
	}
	public virtual void Hide() { this.gameObject.SetActive(false); }
	public virtual void Click() {
		MasterAudio.PlaySound("SFX_BUTTON_POPUP", 1.0F, null, 0, null, false, false);
		clicked = true;
		show_exc = false;
		exclamacion.enabled = false;
		up.enabled = false;
		down.enabled = true;
		if (activo) {
			CannonCharge.Play();
			ls.CargarCannon();
		}
	}
	public virtual void Release() {
		if (clicked) {
			clicked = false;
			up.enabled = true;
			down.enabled = false;
			if (activo) {
				CannonCharge.Stop();
				ExplosionA.Clear();
				ExplosionB.Clear();
				ExplosionA.Play();
				ExplosionB.Play();
				EnergyRay.Play();
				CannonImpact.Play();
				ls.PrepararImpacto();
				activo = false;
				Invoke("Activar", 1.5F);
			}
		}
	}
	public virtual void Activar() { activo = true; }
}
