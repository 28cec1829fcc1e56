/*
 * Crossfades between two stacked images so that a new sprite can fade in while the old one fades
 * out. The visible_icon flag picks the front image: false means icon_0 and true means icon_1.
 * ShowIcon always loads the back image, fades it in, fades the front one out if it is showing,
 * then flips the flag. Show fades only the front image in or out, and Update removes the material
 * from any image that is nearly transparent.
 */
using UnityEngine;
using UnityEngine.UI;

using System;





[Serializable]
 
 public class Fadeable_Icon : MonoBehaviour{
	
	public Image icon_0;
	public Image icon_1;
	
	public Animator icon_0_anim;
	public Animator icon_1_anim; 
	
	public bool visible_icon;
	public bool showing;
	
	public Sprite actual_icon;
	public Material actual_mat;
	
	public Sprite null_icon;
	 
	 public virtual void Start()
	{
		visible_icon = false;
		showing = false;
		
		icon_0.sprite = null_icon;
		icon_1.sprite = null_icon;
		
		// Normalized time 1.0 jumps to the end of the fade-out clip, so both images start hidden
		// without visibly animating.
		icon_0_anim.Play("Fade Out Icon", -1, 1.0f );
		icon_1_anim.Play("Fade Out Icon", -1, 1.0f );
		
		actual_icon = null_icon;
		
		
		
	}
	
	
	public virtual void Update()
	{
		
		if( actual_mat != null )
		{
		
			// At alpha 0.1 or less the image gets no material; above that it uses actual_mat.
			icon_0.material =  ( icon_0.color.a <= 0.1f )? null : actual_mat;
		
			icon_1.material =  ( icon_1.color.a <= 0.1f )? null : actual_mat;
		
		}
	
	}
	
	public virtual void Show( bool show )
	{
		
		
		
		if( show == false )
		{
		
			if( visible_icon == false && showing == true )
				icon_0_anim.Play( "Fade Out Icon", -1,0.0f);
		
			if( visible_icon == true && showing == true )
				icon_1_anim.Play( "Fade Out Icon" , -1,0.0f);	
		
		}
		
		if( show == true )
		{
		
			if( visible_icon == true && showing == false )
				icon_1_anim.Play( "Fade In Icon" , -1, 0.0f);
		
			if( visible_icon == false && showing == false )
				icon_0_anim.Play( "Fade In Icon", -1,0.0f);
		
		}
		
		showing = show;
		
	}
	
	
	public virtual void ShowIcon( Sprite icon )
	{
		
		
		
		
		if( visible_icon == false )
		{
			
			// A null sprite is displayed as null_icon, while actual_icon below keeps the null.
			icon_1.sprite = (icon != null )? icon : null_icon ;
		
			icon_1_anim.Play( "Fade In Icon", -1, 0.0f);
			
			if( showing == true )
				icon_0_anim.Play( "Fade Out Icon", -1, 0.0f);
			
		}
		else
		{
			icon_0.sprite = (icon != null )? icon : null_icon ;
		
			icon_0_anim.Play( "Fade In Icon" , -1, 0.0f);
		
			if( showing == true )
				icon_1_anim.Play( "Fade Out Icon", -1, 0.0f);
		
		}
		
		
		actual_icon = icon;
		
		// Example: after Start the flag is false, so the first call fills icon_1 and sets the flag
		// true, and the next call fills icon_0.
		visible_icon = !visible_icon;
		showing = true;
		
	}
	
	
	public virtual void LoadSprites( Sprite icon0, Sprite icon1 )
	{
		
		icon_0.sprite = icon0;
		icon_1.sprite = icon1;
		
	}
	
	public virtual void EnableIcon0()
	{
		icon_0.enabled = true;
	}
	
	public virtual void EnableIcon1()
	{
		icon_1.enabled = true;
	}
	
	public virtual void DisableIcon0()
	{
		icon_0.enabled = false;
	}
	
	public virtual void DisableIcon1()
	{
		icon_1.enabled = false;
	}
	
	public virtual void FadeInIcon0()
	{
		icon_0_anim.Play("Fade In Icon",-1,0.0f);
	}
	public virtual void FadeInIcon1()
	{
		icon_1_anim.Play("Fade In Icon",-1,0.0f);
	}
	public virtual void FadeOutIcon0()
	{
		icon_0_anim.Play("Fade Out Icon",-1,0.0f);
	}
	public virtual void FadeOutIcon1()
	{
		icon_1_anim.Play("Fade Out Icon",-1,0.0f);
	}
	
	public virtual void BlinkIcon0(float delay)
	{
		FadeInIcon0();
		// Invoke finds the method by its name string, so renaming FadeOutIcon0 breaks the blink
		// without a compile error.
		Invoke("FadeOutIcon0",delay);
		
		
		
	}
	
	public virtual void BlinkIcon1(float delay)
	{
		FadeInIcon1();
		Invoke("FadeOutIcon1",delay);
		
		
		
	}
	
	
	public virtual void Flip( bool flip )
	{
		
		int angle = ( flip == false )? 0 : -180;
		
		var quaternion = GetComponentInParent(typeof(RectTransform)).GetComponent<RectTransform>().localRotation;
		
		quaternion.y = angle;
		
		GetComponentInParent(typeof(RectTransform)).GetComponent<RectTransform>().localRotation = quaternion;
		
		
	}
	
	public virtual void SetMaterial( Material mat )
	{
		
		actual_mat = mat;
		icon_0.material =mat;
		icon_1.material =mat;
		
	}
	
	
}
