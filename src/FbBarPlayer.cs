/*
 * One slot of the score bar: SetValues swaps its photo sprite and score text, and Show shows or
 * hides the frame, photo and score together.
 */
using System;
using UnityEngine;

[Serializable]
public class FbBarPlayer : MonoBehaviour
{
public Simple_Fadeable_Icon marco;

public Simple_Fadeable_Icon foto;

public Simple_Fadeable_Text puntos;

public void  SetValues ( Sprite new_sprite, string new_text )
{
foto.SetIcon( new_sprite );
puntos.SetText( new_text );
}

public void  Show ( bool show )
{
marco.Show( show );
foto.Show( show );
puntos.Show( show );
}

public void  Start (  )
{
}

public void  Update (  )
{
}

public void  Main (  )
{
}

public FbBarPlayer (  )
{
}
}
