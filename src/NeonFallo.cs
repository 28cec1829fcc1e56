/*
 * Makes a UI image flicker like a failing neon sign. When a glitch window ends, the image is
 * turned back on and the next window is drawn: by default it starts 5–10 s ahead and lasts 1–2 s.
 * Inside a window, each frame hides the image with a 20% chance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class NeonFallo : MonoBehaviour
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
// On the first frame both fields are zero, so a window is scheduled at once.
if ( ! ( ( UnityEngine.Time.time <= ( siguiente_fallo + lapso_fallo ) ) ) )
{
img.enabled = true;
siguiente_fallo = UnityEngine.Time.time + siguiente_fallo_min + UnityEngine.Random.Range( 0f, ( siguiente_fallo_max - siguiente_fallo_min ) );
lapso_fallo = UnityEngine.Random.Range( lapso_fallo_min, lapso_fallo_max );
}
if ( ! ( ( UnityEngine.Time.time <= siguiente_fallo ) ) )
if ( ! ( ( UnityEngine.Random.Range( 0f, 1.0f ) >= 0.8f ) ) ) img.enabled = true;
else  img.enabled = false;
}

public void  Main (  )
{
}

public NeonFallo (  )
{
siguiente_fallo_min = 5f;
siguiente_fallo_max = 10f;
lapso_fallo_min = 1f;
lapso_fallo_max = 2f;
}
}
