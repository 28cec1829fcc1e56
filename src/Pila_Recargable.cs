/*
 * Shows a carga fill whose value is capped just below full, and fades an outline and the fill
 * together through two Simple_Fadeable_Icon components that Start initialises directly.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Pila_Recargable : MonoBehaviour 
{
	public Simple_Fadeable_Icon contorno_pila;
	public Image carga_pila;
	public Simple_Fadeable_Icon carga_pila_fade;

	public void Start ()
	{
		contorno_pila.Start ();
		carga_pila_fade.Start ();
		carga_pila.fillAmount = 0.0f;
	}

	public void Update () 
	{
	}

	public virtual void Show(bool show) 
	{
		contorno_pila.Show (show);
		carga_pila_fade.Show (show);

	}

	public virtual void SetCargaPila(float carga)
	{
		// Any value of 0.99 or more displays as 0.99, so a carga of 1.0 never draws a completely
		// full bar.
		carga_pila.fillAmount = (carga < 0.99f) ? carga : 0.99f;
	}
}
