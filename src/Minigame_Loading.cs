/*
 * Groups the minigame loading screen: an info label, a countdown label and a bar, shown and hidden
 * together. Start resets each child by calling its Start. The SetGameInfo methods build a two-line
 * label that includes strings fetched by key from TextManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


[Serializable]
 
public class  Minigame_Loading : MonoBehaviour{
	
	public Simple_Fadeable_Text info_text;
	public Simple_Fadeable_Text countdown;
	
	public FbBar fb_bar;
	
	
	public virtual void Start()
	{	
		
		info_text.Start();
		countdown.Start();
		fb_bar.Start();
	
	}
	
	
	public virtual void Update()
	{}
	
	
	public virtual void Show( bool show )
	{
		
		info_text.Show( show );
		countdown.Show( show );
		fb_bar.Show( show );
	}
	
	public virtual void SetText( string text)
	{
		info_text.SetText( text );
		
	}
	
	
	public virtual void SetGameInfo( string game_name, string dificulty, string record )
	{
		
		info_text.SetText( game_name + ": " + dificulty + "\n\r" + TextManager.GetText("Energy") + ": " + record + "%" );
		
	}
	
	public virtual void SetGameInfoInfinityMode( string game_name, string dificulty, string record )
	{
		
		info_text.SetText( game_name + ": " + dificulty + "\n\r" + TextManager.GetText("RECORD") + ": " + record + "");
		
	}
	
	public virtual void SetCountdown( int number )
	{
		// Concatenating with "" converts the int to its string.
		countdown.SetText("" + number );
		
	}
	
}
