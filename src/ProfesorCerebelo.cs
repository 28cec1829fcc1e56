/*
 * Runs idle animations for a character: a blink every 2–5 s, and a cannon-stroking animation every
 * 8–15 s, with the cannon glowing 2 s after each stroke. Each timer field is zero while nothing is
 * pending. Update then draws a delay and schedules the action with Invoke, and the action resets
 * the field to zero.
 */
using System;
using UnityEngine;

[Serializable]
public class ProfesorCerebelo : MonoBehaviour
{
public Animator ani_profesor;

public Animator ani_canon;

public float proxima_caricia;

public float proximo_parpadeo;

public void  Start (  )
{
}

public void  Update (  )
{
if ( proximo_parpadeo == 0f  )
{
proximo_parpadeo = UnityEngine.Random.Range( 2f, 5f );
Invoke( "Parpadear", proximo_parpadeo );
}

if ( proxima_caricia == 0f  )
{
proxima_caricia = UnityEngine.Random.Range( 8f, 15f );
Invoke( "Acariciar", proxima_caricia );
}
}

public void  MirarCamara (  )
{
ani_profesor.SetBool( "mirar a camara", true );
Invoke( "PararProfesor", 0.5f );
}

public void  Parpadear (  )
{
ani_profesor.SetBool( "parpadeo", true );
Invoke( "PararProfesor", 0.1f );
proximo_parpadeo = 0f;
}

public void  Acariciar (  )
{
ani_profesor.SetBool( "acariciar canon", true );
Invoke( "BrilloCanon", 2f );
Invoke( "PararProfesor", 0.5f );
proxima_caricia = 0f;
}

/// <summary>
/// Clears every bool parameter this class sets, so any scheduled call ends whichever profesor
/// animation is running.
/// </summary>
public void  PararProfesor (  )
{
ani_profesor.SetBool( "mirar a camara", false );
ani_profesor.SetBool( "acariciar canon", false );
ani_profesor.SetBool( "acariciar canon", false );
ani_profesor.SetBool( "parpadeo", false );
}

public void  BrilloCanon (  )
{
ani_canon.SetBool( "brillar", true );
// The glow lasts 0.5 s before PararCanon clears it.
Invoke( "PararCanon", 0.5f );
}

public void  PararCanon (  )
{
ani_canon.SetBool( "brillar", false );
}

public void  Main (  )
{
}

public ProfesorCerebelo (  )
{
}
}
