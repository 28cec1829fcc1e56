/*
 * Animates a ship's charge-and-fire beam. ButtonDown starts charging and grows rayo_carga each
 * frame. ButtonUp calls Disparar, which turns the charge time into a shot length and shrinks the
 * charge sprite during the shot; when the shot ends, Flotar resets the animators and hides both
 * beam renderers. Separately, Update schedules DisparoTemporizado 5–15 s ahead, and it fires
 * unless a charge is in progress. Only one shot runs at a time, because ButtonDown and ButtonUp do
 * nothing while disparando is set.
 */
using System;
using UnityEngine;

[Serializable]
public class NaveAlien : MonoBehaviour
{
public Animator nave_anim;

public SpriteRenderer rayo;

public SpriteRenderer rayo_carga;

public Animator nenes;

public Animator cerebelo;

public ninos nenes_script;

public float iniCarga;

public bool cargando;

public float tiempoCarga;

public float maxTiempoDisparo;

public float iniDisparo;

public bool disparando;

public float tiempoDisparo;

public float proximoDisparo;

public AudioSource sonido_electro;

public float maxCargaSize;

public Sprite[] carga_sprites;

public void  Start (  )
{
}

public void  Update (  )
{
// Zero means no timed shot is pending; DisparoTemporizado sets it back to zero, so the next frame
// schedules another.
if ( proximoDisparo == 0f  )
{
proximoDisparo = UnityEngine.Random.Range( 5.0f,15.0f );
Invoke( "DisparoTemporizado", proximoDisparo );
}

if ( cargando  )
{
float size;
Vector3 scale;
// The charge grows by 0.5 per second from 0.3 and is clamped to maxCargaSize. With the default 2,
// it reaches the cap after 3.4 s.
size = 0.3f + ( (UnityEngine.Time.time - iniCarga ) / 2.0f );
scale = rayo_carga.transform.localScale;
scale.x = size;
rayo_carga.transform.localScale = scale;
size = 0.3f + ( (UnityEngine.Time.time - iniCarga ) / 2.0f );
scale = rayo_carga.transform.localScale;
scale.y = size;
rayo_carga.transform.localScale = scale;
size = UnityEngine.Mathf.Min( maxCargaSize, rayo_carga.transform.localScale.x );
scale = rayo_carga.transform.localScale;
scale.x = size;
rayo_carga.transform.localScale = scale;
size = UnityEngine.Mathf.Min( maxCargaSize, rayo_carga.transform.localScale.y );
scale = rayo_carga.transform.localScale;
scale.y = size;
rayo_carga.transform.localScale = scale;
// Time.time * 10 % 2 lies in [0, 2), so the sprite swaps between the first two carga_sprites every
// 0.1 s.
rayo_carga.sprite = carga_sprites[(int)( UnityEngine.Time.time * 10 % 2 )];
}

if ( disparando )
{
if ( ! ( ( tiempoDisparo <= ( UnityEngine.Time.time - iniDisparo ) ) ) )
{
float size;
Vector3 scale;
// During the shot the charge sprite shrinks linearly to zero at the end of tiempoDisparo. A 2 s
// charge gives a 2.43 s shot that starts at scale 1.28.
size = ( ( tiempoDisparo + iniDisparo ) - UnityEngine.Time.time ) / 1.9f;
scale = rayo_carga.transform.localScale;
scale.x = size;
rayo_carga.transform.localScale = scale;
size = ( ( tiempoDisparo + iniDisparo ) - UnityEngine.Time.time ) / 1.9f;
scale = rayo_carga.transform.localScale;
scale.y = size;
rayo_carga.transform.localScale = scale;
size = UnityEngine.Mathf.Min( maxCargaSize, rayo_carga.transform.localScale.x );
scale = rayo_carga.transform.localScale;
scale.x = size;
rayo_carga.transform.localScale = scale;
size = UnityEngine.Mathf.Min( maxCargaSize, rayo_carga.transform.localScale.y );
scale = rayo_carga.transform.localScale;
scale.y = size;
rayo_carga.transform.localScale = scale;
rayo_carga.sprite = carga_sprites[(int)( UnityEngine.Time.time * 10 % 2 )];
}
else
{
// Stops the charge sound started in ButtonDown before resetting.
MasterAudio.StopSoundGroupOfTransform( transform, "electrocutation" );
Flotar (  );
}
}
}

public void  ButtonDown (  )
{
if ( ! disparando )
{
Vector3 scale;
scale = rayo_carga.transform.localScale;
scale.x = 0;
rayo_carga.transform.localScale = scale;
scale = rayo_carga.transform.localScale;
scale.y = 0;
rayo_carga.transform.localScale = scale;
rayo_carga.transform.GetComponent<Renderer>().enabled = true;
MasterAudio.PlaySound3DAtTransform( "electrocutation", transform, 1.0f );
// The charge start time feeds both the growth in Update and the shot length in Disparar.
iniCarga = UnityEngine.Time.time;
cargando = true;
}
}

public void  ButtonUp (  )
{
if ( ! disparando )
{
nave_anim.SetBool( "disparando", true );
Disparar (  );
}
}

public void  DisparoTemporizado (  )
{
proximoDisparo = 0f;
// A timed shot is skipped while the player holds a charge. It goes through ButtonUp, so it is also
// skipped during a shot.
if ( ! cargando ) ButtonUp (  );
}

public void  Disparar (  )
{
rayo_carga.transform.GetComponent<Renderer>().enabled = true;
iniDisparo = UnityEngine.Time.time;
// The visible beam and the characters' reactions start 0.5 s after firing, in EncenderRayo.
Invoke( "EncenderRayo", 0.5f );
// Charge time is capped at 5 s, and a shot without charging counts as 2 s. Shot length is 1 +
// charge / 1.4, so a 5 s charge gives about 4.57 s.
if ( cargando ) tiempoCarga = UnityEngine.Mathf.Min( 5f, ( UnityEngine.Time.time - iniCarga ) );
else  tiempoCarga = 2f;
tiempoDisparo = 1f + ( tiempoCarga / 1.4f );
cargando = false;
disparando = true;
tiempoCarga = 0f;
MasterAudio.PlaySound( "SFX_ANIM_ELECTRO", 1.0f, null, 0.5f );
}

public void  EncenderRayo (  )
{
rayo.transform.GetComponent<Renderer>().enabled = true;
nenes.SetBool( "Electrocutar", true );
nenes_script.NoParpadear (  );
cerebelo.SetBool( "mirar arriba", true );
}

public void  Flotar (  )
{
nave_anim.SetBool( "disparando", false );
nenes.SetBool( "Electrocutar", false );
nenes_script.PermitirParpadeo (  );
cerebelo.SetBool( "mirar arriba", false );
cerebelo.SetBool( "mirar a camara", true );
Invoke( "PararDoctor", 0.5f );
rayo.transform.GetComponent<Renderer>().enabled = false;
rayo_carga.transform.GetComponent<Renderer>().enabled = false;
disparando = false;
}

public void  PararDoctor (  )
{
cerebelo.SetBool( "mirar a camara", false );
}

public NaveAlien (  )
{
maxCargaSize = 2;
}
}
