/*
 * Fades one image in or out, playing a clip only when visibility changes. SetIcon swaps the
 * sprite, falling back to null_icon for null, then fades it in.
 */
using UnityEngine;
using UnityEngine.UI;

using System;





[Serializable]
 
public class Simple_Fadeable_Icon : MonoBehaviour{
	
	public Image icon;
	
	public Animator icon_anim;
	 
	
	
	public bool showing;
	
	 
	public Sprite null_icon;
	 
	public virtual void Start()
	{
		
		
		icon.sprite = null_icon;
				
		showing = false;
		
		
		
	}
	
	
	public virtual void Update()
	{}
	
	
	public virtual void Show( bool show )
	{
		
		
		
		
		if( show == true  && showing == false )
		{

			icon_anim.Play( "Fade In Icon", -1, 0.0f);
			showing = true;
		}
		
		if( show == false  && showing == true )
		{
			
			icon_anim.Play( "Fade Out Icon" , -1,0.0f);	
			showing = false;
		}
		
	}
	
	
	public virtual void SetIcon( Sprite icon )
	{
		
		this.icon.sprite = (icon != null )? icon : null_icon ;
		
		// If the icon is already showing, the new sprite appears at once with no fade.
		Show(true);
	}
	
	
}
