/*
 * Makes two characters' eyes blink independently. Update schedules each blink with Invoke after a
 * random delay: 3–6 s for nina and 2–6 s for nino. Each blink enables the eye sprite's renderer
 * for 0.2 s. NaveAlien calls NoParpadear and PermitirParpadeo to turn blinking off during the beam
 * and back on afterwards.
 */
using System;
using UnityEngine;

[Serializable]
public class ninos : MonoBehaviour
{
public SpriteRenderer ojos_nino;

public SpriteRenderer ojos_nina;

public float proximo_parpadeo_nina;

public float proximo_parpadeo_nino;

public bool permitir_parpadeo;

public void  Start (  )
{
}

public void  Update (  )
{
// A zero field means no blink is pending; the blink methods reset it to zero so the next delay
// gets drawn.
if ( proximo_parpadeo_nina == 0f  )
{
proximo_parpadeo_nina = UnityEngine.Random.Range( 3.0f, 6.0f );
Invoke( "ParpadearNina", proximo_parpadeo_nina );
}

if ( proximo_parpadeo_nino == 0f  )
{
proximo_parpadeo_nino = UnityEngine.Random.Range( 2.0f, 6.0f );
Invoke( "ParpadearNino", proximo_parpadeo_nino );
}
}

public void  NoParpadear (  )
{
permitir_parpadeo = false;
}

public void  PermitirParpadeo (  )
{
permitir_parpadeo = true;
}

public void  ParpadearNino (  )
{
// While blinking is suppressed the blink is skipped, but the counter is still reset so Update
// schedules the next one.
if ( permitir_parpadeo )
{
ojos_nino.transform.GetComponent<Renderer>().enabled = true;
Invoke( "OcultarParpadeoNino", 0.2f );
}
proximo_parpadeo_nino = 0f;
}

public void  OcultarParpadeoNino (  )
{
ojos_nino.transform.GetComponent<Renderer>().enabled = false;
}

public void  ParpadearNina (  )
{
if ( permitir_parpadeo )
{
ojos_nina.transform.GetComponent<Renderer>().enabled = true;
Invoke( "OcultarParpadeoNina", 0.2f );
}
proximo_parpadeo_nina = 0f;
}

public void  OcultarParpadeoNina (  )
{
ojos_nina.transform.GetComponent<Renderer>().enabled = false;
}

public ninos (  )
{
// Blinking is allowed until NoParpadear is called.
permitir_parpadeo = true;
}
}
