/*
 * Fades one Text label in or out, playing a clip only when visibility actually changes.
 */
using UnityEngine;
using UnityEngine.UI;

using System;





[Serializable]
 
public class Simple_Fadeable_Text : MonoBehaviour{
	
	public Text text;
	
	public Animator text_anim;
	 
	public bool showing;
	
	public virtual void Start()
	{
		
		text.text = string.Empty;

		showing = false;
		
	}
	
	
	public virtual void Show( bool show )
	{
		
		
		
		
		
		if( show == true  && showing == false )
			text_anim.Play( "Fade In Text" , -1 , 0.0f );
		
		
		if( show == false  && showing == true )
			text_anim.Play( "Fade Out Text" , -1 , 0.0f );
		
	
		
		showing = show;
		
	}
	
	
	
	
	public virtual void SetText( string text )
	{
		
		// Setting text while the label is already showing replaces it immediately without a fade,
		// since Show(true) then plays nothing.
		this.text.text = text;

		Show(true);
		
		showing=true;
		
		
	}
	
	
}
