/*
 * Exposes top and bottom positions as Inspector values; its Start and Update do nothing.
 */
using UnityEngine;

[System.Serializable]
public class MovingCamera : MonoBehaviour
{

    public float TopPosition = 6;
    public float BottomPosition = 2;

	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	
	}
}
