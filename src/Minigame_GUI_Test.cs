/*
 * A MonoBehaviour whose Start and Update callbacks do nothing.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class Minigame_GUI_Test : MonoBehaviour
{
	public void Start ()
	{
        
    }

	public void Update ()
	{
	}
}
