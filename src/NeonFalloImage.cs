/*
 * Uses the same glitch timing as NeonFallo, but flickers by setting the image alpha to 0 or 1, so
 * the Image component stays enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class NeonFalloImage : MonoBehaviour
{
public float siguiente_fallo_min;

public float siguiente_fallo_max;

private float siguiente_fallo;

public float lapso_fallo_min;

public float lapso_fallo_max;

private float lapso_fallo;

public Image img;

public void  Start (  )
{
}

public void  Update (  )
{
Color color;
// Past the window the image is made opaque and a new window is drawn. With the default ranges it
// starts 5–10 s from now and lasts 1–2 s. On the first frame both fields are zero, so this runs
// immediately.
if ( ! ( ( UnityEngine.Time.time <= ( siguiente_fallo + lapso_fallo ) ) ) )
{
color = img.color;
color.a = 1.0f;
img.color = color;
siguiente_fallo = UnityEngine.Time.time + siguiente_fallo_min + UnityEngine.Random.Range( 0f, ( siguiente_fallo_max - siguiente_fallo_min ) );
lapso_fallo = UnityEngine.Random.Range( lapso_fallo_min, lapso_fallo_max );
}
if ( ! ( ( UnityEngine.Time.time <= siguiente_fallo ) ) )
if ( ! ( ( UnityEngine.Random.Range( 0f, 1.0f ) >= 0.8f ) ) )
{
color = img.color;
color.a = 1.0f;
img.color = color;
}
else
{
color = img.color;
color.a = 0f;
img.color = color;
}
}

public void  Main (  )
{
}

public NeonFalloImage (  )
{
siguiente_fallo_min = 5f;
siguiente_fallo_max = 10f;
lapso_fallo_min = 1f;
lapso_fallo_max = 2f;
}
}
