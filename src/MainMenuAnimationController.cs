/*
 * Starts the two nave_negra animators on "volar" at 20% and 40% of the clip so they move out of
 * step, and picks a counter from 2 to 4, since the integer Random.Range excludes 3; Update does
 * nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class MainMenuAnimationController : MonoBehaviour
{
	public Animator nenes ;
	public Animator doctor ;
	public Animator naveDisparo ;
	public Animation nave_anim ;
	public NaveAlien nave ;
	
	public Animator nave_negra_1 ;
	public Animator nave_negra_2 ;
	public Animator nave_negra_3 ;
	
	public int counter ;
	public double stopTime ;
	public bool animOn ;
	public bool naveCargando ;
	
	public void Start () {
		this.nave_negra_1.Play("volar", 0, 0.2f);
		this.nave_negra_2.Play("volar", 0, 0.4f);
		this.counter=2+UnityEngine.Random.Range(0,3);
	}
	
	public void Update () {
	}
}
