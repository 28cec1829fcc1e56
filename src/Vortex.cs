using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Vortex : MonoBehaviour 
{
	public Image vortex_1;
	public Image vortex_2;
	public float init;
	
	public Text text;

	// Use this for initialization
	public void Start () 
	{
		// A random start angle keeps the spirals from looking the same every time the scene loads.
		init = UnityEngine.Random.Range(0f, 360f);
	}
	
	// Update is called once per frame
	public void Update () 
	{
		// The spirals spin at 20 and 35 degrees per second, so they drift against each other.
		vortex_1.transform.rotation = Quaternion.Euler(0,0,Time.time*20+init);
		
		vortex_2.transform.rotation = Quaternion.Euler(0,0,Time.time*35+init);
	}
	
	
}
