/*
 * Drives a minigame HUD made of a chronometer with a radial glow, a score label and an energy fill
 * bar. InitUI sets the totals that scale the glow and the bar. SetScore updates the label and the
 * bar together, and SetScoreOnly updates the label alone. EmptyEnergy and EmptyAnswers start
 * delayed drains that Update animates to zero using Time.time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class Minigame_HUD : MonoBehaviour{
	
	public float screen_width;
	public float screen_height;
	
	public float height;
	public float width;
	
	public float camera_aspect;
	
	public float hud_width;
	public float hud_position_x;
	
	
	public int score;
	public int seconds;
	public int fraction;
	public float max_time;
	public int max_score;
	
	public float lerping_speed;
	public bool emptying_energy;
	public float ini_energy;
	
	public bool emptying_answers;
	public float ini_answers;
	
	public float time_init_leping;
	public float time_init_answers;
	
	
	public Image pause_on;
	
	public Image glow_crono;
	public Sprite glow_crono_red;
	public Sprite glow_crono_green;
	public float red_chrono_time;
	
	public Image barra_energia;
	

	public tk2dTextMesh crono_text_secs;
	public tk2dTextMesh crono_text_frac;
	public tk2dTextMesh score_text;
	
	public GameObject barra_energia_fondo;
	public GameObject barra_energia_image;
	public GameObject barra_energia_marco;

	
	public Minigame_HUD()
	{
		lerping_speed = 1.2f;
	}
	
	public virtual void Awake() {
		
		max_time = 1;
		max_score = 0;
		
		
		red_chrono_time = 5;
			
		SetCrono(0);
		SetEnergia(0);
		// With max_score still 0, this computes 0f/0, a NaN that SetEnergia turns into an empty
		// bar.
		SetScore(0);
	}
	
	public virtual void Start() {
		
		SetCrono(0);
		SetEnergia(0);
		SetScore(0);
	}
	
	
	public virtual void Update() {
		
		if(emptying_energy == true )
		{
			
			// Both drains share lerping_speed, so at 1.2 a full drain takes about 0.83 seconds; each
			// keeps its own start time.
			float t = lerping_speed * ( Time.time - time_init_leping );

			// Lerp clamps t, so the last frame with t over 1 still writes 0 before the flag
			// clears. Example with a start of 0.8: 0.5 s in, t is 0.6 and the bar shows 0.32.
			SetEnergia( Mathf.Lerp( ini_energy,0,t) );
		
			if( t > 1)
				emptying_energy = false;
		
		}
		
		if(emptying_answers == true )
		{
		
			float t = lerping_speed * ( Time.time - time_init_answers );
		
			SetScoreOnly( Mathf.Lerp( ini_answers,0,t) );
			
			if( t > 1)
				emptying_answers = false;
		
		}

	}
	
	public virtual void InitUI( float maxTime, int maxScore )
	{
		
		max_time = maxTime;
		max_score = maxScore;
		
	}
	
	public virtual void SetCrono(float time)
	{
		
		
		// Seconds wrap at 100 and tenths are truncated: time 7.35 gives seconds 7, shown as "07",
		// and fraction 3.
		seconds = (int) ( time % 100);
		fraction = (int) ( (time % 1) * 10);
		
		crono_text_frac.text = fraction.ToString();
		crono_text_frac.Commit();
		
		
		crono_text_secs.text = seconds.ToString();
		
		if( seconds < 10 )
			crono_text_secs.text = "0" + crono_text_secs.text;
		
		crono_text_secs.Commit();
		
		// The glow fills by time over max_time and switches to the red sprite at red_chrono_time
		// or below.
		glow_crono.fillAmount = time / max_time;
		
		if(time > red_chrono_time )
			glow_crono.sprite = glow_crono_green;
		else
			glow_crono.sprite = glow_crono_red;
		
	}
	
	//Ambos scores
	public virtual void SetScore(float score)
	{
		
		score_text.text = score.ToString();	
		
		if( score < 10 )
			score_text.text = "0" + score_text.text;
		
		score_text.Commit();

		// This is float division, so a score of 3 with max_score 4 fills 0.75.
		SetEnergia( score / max_score );
		
		this.score = (int) score;
		
	}
	
	//Solo el score de las respuestas
	public virtual void SetScoreOnly(float score)
	{
		
		score_text.text = score.ToString();	
		
		if( score < 10 )
			score_text.text = "0" + score_text.text;
		
		
		score_text.Commit();

		this.score = (int) score;
		
	}
	
	public virtual void SetEnergia(float energia)
	{
		
		if( float.IsNaN(energia) )
			barra_energia.fillAmount = 0;
		else
			barra_energia.fillAmount = energia;
		
	}
	
	public virtual void EmptyEnergy(float delay)
	{
		// Invoke looks the method up by its name string, so renaming StartEnergyLerping breaks the
		// drain silently.
		Invoke( "StartEnergyLerping", delay );
	}
	
	public virtual void StartEnergyLerping()
	{
		
		// The start value is read when the delayed call fires, not when EmptyEnergy is called.
		ini_energy = barra_energia.fillAmount;
		emptying_energy = true;
		time_init_leping = Time.time;
	}
	
	public virtual void EmptyAnswers(float delay)
	{	
		// Unlike the energy drain, the answers start value is the score at call time, before the
		// delay.
		ini_answers = score;
		Invoke( "StartEmptyingAnswers", delay );
		
	}
	
	public virtual void StartEmptyingAnswers()
	{
		
		emptying_answers = true;
		time_init_answers = Time.time;
	}
	
	public virtual float GetMaxTime()
	{
		return max_time;
	}
	
	public virtual void Pause( bool show )
	{
		pause_on.enabled = show;
	}
	
	public virtual void ShowBarraEnergia( bool show )
	{
		barra_energia_fondo.SetActive( show );
		barra_energia_image.SetActive( show );
		barra_energia_marco.SetActive( show );
	}
	
	
}
