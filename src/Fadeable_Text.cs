/*
 * Crossfades two stacked Text labels: visible_text false means text_0 is in front. SetText writes
 * the back label, fades it in, fades the front one out if it is showing, then flips the flag. Show
 * plays a clip only when visibility changes. EstrecharVertical resizes the component's
 * RectTransform by button count.
 */
using UnityEngine;
using UnityEngine.UI;

using System;





[Serializable]
 
 public class Fadeable_Text : MonoBehaviour{
	
	public Text text_0;
	public Text text_1;
	
	public Animator text_0_anim;
	public Animator text_1_anim; 
	
	public RectTransform text_0_rect;
	
	public bool visible_text;
	
	public bool showing;
	
	public string actual_text;
	 
	 public virtual void Start()
	{
		visible_text = false;
		showing = false;
		
		text_0.text = string.Empty;
		text_1.text = string.Empty;
		
		actual_text = string.Empty;
		
		// This is the object's own RectTransform, so EstrecharVertical stretches the whole
		// component, not text_0 alone.
		text_0_rect = (RectTransform) gameObject.GetComponent(typeof(RectTransform));
		
		
	}
	
	
	public virtual void Update()
	{}
	
	
	public virtual void Show( bool show )
	{
		
		
		
		
		
		if( show == false  && showing == true )
		{
		
			if( visible_text == false )
				text_0_anim.Play( "Fade Out Text", -1 , 0.0f );
		
			if( visible_text == true )
				text_1_anim.Play( "Fade Out Text" , -1, 0.0f );	
		
		}
		
		if( show == true  && showing == false )
		{
		
			if( visible_text == true )
				text_1_anim.Play( "Fade In Text" , -1 , 0.0f );
		
			if( visible_text == false )
				text_0_anim.Play( "Fade In Text" , -1 , 0.0f );
		
		}
		
		showing = show;
		
	}
	
	
	
	
	public virtual void SetText( string text )
	{
		
		
		
		if( visible_text == false )
		{
			
			text_1.text = text;
		
			text_1_anim.Play( "Fade In Text" , -1 , 0.0f );
			
			if( showing == true )
				text_0_anim.Play( "Fade Out Text" , -1, 0.0f);
			
			
			
		}
		else
		{
			
			text_0.text = text;
		
			text_0_anim.Play("Fade In Text" , -1 , 0.0f );
		
			if( showing == true )
				text_1_anim.Play( "Fade Out Text" , -1, 0.0f);
		
		}
		
		
		actual_text = text;
		
		visible_text = !visible_text;
		showing = true;
		
	}
	
	
	public virtual void EstrecharVertical(int numBotones)
	{
		
		// Anchors are fractions of the parent's height, so 4 buttons give 0.2 to 0.8, a 60% band.
		// Counts other than 4, 6 or 8 leave the anchors unchanged.
		if( numBotones == 4)
		{
			text_0_rect.anchorMin = new Vector2(0,0.2f);
			text_0_rect.anchorMax = new Vector2(1,0.8f);
			return;	
		}
		
		if( numBotones == 6)
		{		
			text_0_rect.anchorMin = new Vector2(0,0.1f);
			text_0_rect.anchorMax = new Vector2(1,0.9f);
			return;	
		}
		
		if( numBotones == 8)
		{		
			text_0_rect.anchorMin = new Vector2(0,0.0f);
			text_0_rect.anchorMax = new Vector2(1,1.0f);
			return;	
		}
		
		
		
	}
	
}
