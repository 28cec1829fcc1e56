using UnityEngine;

/// <summary>
/// A list of sprites filled in the Inspector.
/// </summary>
[System.Serializable]
public class Sprite_Array : MonoBehaviour {
	
	public Sprite[] SpritesArray;
}
