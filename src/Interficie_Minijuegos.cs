/*
 * Start and Update on this component do nothing.
 */
using UnityEngine;
public class Interficie_Minijuegos : MonoBehaviour {
	public void Start() {
	}
	public void Update() {
	}
}
