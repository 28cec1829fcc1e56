/*
 * Holds top, bottom and velocity values; Start and Update do nothing.
 */
using UnityEngine;
public class CieloSinus : MonoBehaviour {
	public float top = 13.7f;
	public float bottom = 5.92f;
	public float velocity = 0.02f;
	public void Start() {
	}
	public void Update() {
	}
}
