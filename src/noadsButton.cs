/*
 * Button component whose Start is empty, so it adds no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class noadsButton : MonoBehaviour {

	public virtual void Start () {}
}
