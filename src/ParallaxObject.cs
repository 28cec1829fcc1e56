/*
 * Moves a UI element vertically in step with the "Cielo" sky panel, scaled by its distance. Start
 * computes the parallax factor and finds the sky once, and Update then sets the element's anchored
 * y each frame.
 */
using UnityEngine;

[System.Serializable]
public class ParallaxObject : MonoBehaviour
{
    public float distance;
    public float y0;

    private float MAX_DIST = 1000f;

    private float parallaxFactor;

    private RectTransform cielo;
    private float cieloRefPosition = 2130f;

    private float cieloPosition;
    private float objectCorrectPos;
    private float objectDisplacement;
    private float cameraPosition = 360f;

	
	public virtual void Start()
	{

        MAX_DIST = 1000f;        
        cieloRefPosition = 2130;        
        cameraPosition = 360f;

        // A nearer object gets a larger factor: distance 500 gives 2, and distance 0 makes it
        // infinite.
        parallaxFactor = MAX_DIST / distance;

        cielo = (RectTransform)GameObject.Find("Cielo").GetComponent(typeof(RectTransform));
        

	}
	
	public virtual void Update()
	{
        cieloPosition = cielo.anchoredPosition.y;

        objectCorrectPos = y0;

        // For example, with factor 2 and the sky at 1930, the displacement is 2 × (2130 − 1930) /
        // 2 = 200, so y = y0 − 200. At the reference height 2130, the object sits at y0.
        objectDisplacement = parallaxFactor * (cieloRefPosition - cieloPosition) / 2;

        float y = objectCorrectPos - objectDisplacement;

        Vector2 v = ((RectTransform)GetComponent(typeof(RectTransform))).anchoredPosition;
        v.y = y;
        ((RectTransform)GetComponent(typeof(RectTransform))).anchoredPosition = v;
	}
}
