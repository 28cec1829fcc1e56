/*
 * Plays a growing colour sequence that the player must repeat on the buttons. createNewQuestion
 * appends one colour index while capping runs of one colour, or for the final boss builds a fresh
 * sequence of 3 to 6 colours from rondaActual. SHOW_IMAGES blinks each colour's centre image and
 * plays its note in turn, then switches to PLAYING, where CheckIfCorrect compares each press with
 * the next entry through tabla_conversion_botones. ROUND_RESULT extends the sequence after a
 * success or replays it after a miss; indiceColorActual serves both playback and input and is
 * reset between them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

[System.Serializable]
public class MGCP_Simon : MGCP_BASE 
{
    /// <summary>
    /// Last colour added and how many extra times in a row it has been repeated; createNewQuestion
    /// uses both to cap runs.
    /// </summary>
    public int ultimoColor;
    public int repeticionesUltimoColor;
    /// <summary>
    /// Centre image indices, 0 to numButtons-1, in the order the player must repeat them.
    /// </summary>
    public ArrayList secuenciaColores;
    /// <summary>
    /// Position in secuenciaColores, used first for playback and then for checking the player's
    /// presses.
    /// </summary>
    public int indiceColorActual;

    public Sprite[] sprites;
    public Sprite[] spritesBotones;
    public Sprite spriteApagada;

    /// <summary>
    /// Seconds between notes before the length-based reduction; InitMinigame replaces this default
    /// with 0.62.
    /// </summary>
    public float lapseShowColor;
    /// <summary>
    /// A colour may appear at most this many times in a row.
    /// </summary>
    public int maxRepeticionesColor;

    /// <summary>
    /// Time.time at which SHOW_IMAGES plays its next note.
    /// </summary>
    public float nextNotaShowTime;

    public MGCP_Simon()
    {
        lapseShowColor = 0.7f;
        maxRepeticionesColor = 3;
    }

    public override void InitMinigame()
    {        
        boss_playing_initial_state = StateType.SHOW_IMAGES;

        base.InitMinigame();

        minigameNameId = "mg4_name";

        lapseShowColor = 0.62f;
        maxRepeticionesColor = 3;
        sprites = new Sprite[8];
        spritesBotones = new Sprite[8];

        LoadSprites();
        
        ultimoColor = 0;
        repeticionesUltimoColor = 0;
        secuenciaColores = new ArrayList();
        indiceColorActual = 0;
    }     

    public override void InitPartida()
    {
        base.InitPartida();

        ultimoColor = 0;
        repeticionesUltimoColor = 0;
        secuenciaColores = new ArrayList();
        indiceColorActual = 0;
	}	

	public override void Update()
	{
		base.Update();

		switch (state) 
		{
            case StateType.COUNTDOWN :
                if ( !waiting )
                {
                    if (PlayerPrefs.GetInt("Follow_me_tutorial" + "_" + GameManager.game_profile, 0) == 0)
                    {
                        MasterAudio.StopAllOfSound("SFX_ANIM_COUNTDOWN");
                        MasterAudio.StopAllOfSound("SFX_ANIM_TIMEUP");
                    }
                    ls.Show_PopUp("Follow_me_tutorial", true, true, 0.5f);
                    Wait(3, StateType.SHOW_IMAGES);
                    // Adds the first colour so the sequence is not empty when SHOW_IMAGES plays
                    // it.
                    createNewQuestion();
                }
            	break;

        	case StateType.SHOW_IMAGES :
                if ( !(completedStateInit) )
                {                    
                    DisablePause(true);
                    if (!mgc.is_final_boss)
                        plc.FadeToVolume(0, 0);
                    else
                        plc.FadeToVolume(0.2f, 0.2f);
                    pantalla.minigame.text_central.SetText(TextManager.GetText(""));
                    // In final-boss mode createNewQuestion rebuilds the whole sequence, so each
                    // entry into this state starts a new one.
                    if (mgc.is_final_boss) 
                    {
                        createNewQuestion();                      
                    }

                    if (timer.playTimeEnabled)
                    {
                        timer.StopTime();
                        print("STOP");
                    }

                    SetButtonsState ( Minigame_Button.ButtonStates.inactive );
                    ShowApagados();
                    
                    pantalla.minigame.InitIconsPositionSimon(numButtons);

                    // The first note comes one second after the state begins.
                    nextNotaShowTime = Time.time + 1f;
                    indiceColorActual = 0;
                    completedStateInit = true;
                }
                if ( !waiting && nextNotaShowTime < Time.time)
                {
                    if (indiceColorActual < secuenciaColores.Count)
                    {
                        // Playback speeds up with length: 0.006 times the squared length, capped
                        // at 0.22 s. Five colours give 0.15, so notes come every 0.47 s and each
                        // blink and sound lasts half of that; from seven colours on the cap holds
                        // and the gap stays at 0.40 s.
                        float lapseDecrease = 0.006f*secuenciaColores.Count*secuenciaColores.Count;
                        lapseDecrease = Mathf.Min(lapseDecrease, 0.22f);

                        MasterAudio.PlaySound(string.Format("Nota_{0}", (int)secuenciaColores[indiceColorActual]), 1f, null, (lapseShowColor - lapseDecrease)/2);
                        pantalla.minigame.images[(int)secuenciaColores[indiceColorActual]].BlinkIcon1((lapseShowColor - lapseDecrease)/2);

                        indiceColorActual++;
                        nextNotaShowTime = Time.time + lapseShowColor - lapseDecrease;
                        if (indiceColorActual == secuenciaColores.Count)
                        {
                            // After the last note, the player gets control once one more gap has
                            // passed.
                            Wait(lapseShowColor - lapseDecrease, StateType.PLAYING);
                        }
                    }                    
                    
                }                
                break;


            case StateType.PLAYING :
                if ( !completedStateInit ) 
                {                    
                    DisablePause(false);
                    if (!mgc.is_final_boss)
                        plc.FadeToVolume(0, 0);
                    else
                        plc.FadeToVolume(0.2f, 0.2f);

                    SetButtonsIcons ( spritesBotones );

                    completedStateInit = true;
                    // Reset so presses are checked from the first colour.
                    indiceColorActual = 0;
                }                
                break;

            case StateType.ROUND_RESULT:
            	if (!waiting) 
            	{
            		if (isCorrect)
            		{
                        if (GameManager.infinityMode)
                        {
                            if(!mgc.is_final_boss)
                                timer.StopTime();
                        }

                        HideIconosCentro();                        
                        // ShowIconosCentro is called by name after the correct-answer pause and
                        // does nothing if the game has ended by then.
                        Invoke("ShowIconosCentro", lapseResultCorrect);

            			Wait(lapseResultCorrect, StateType.SHOW_IMAGES);
                        // A success appends a colour; after a miss the same sequence is replayed.
                        createNewQuestion();
            		} 
            		else 
            		{
            			Wait(lapseResultError, StateType.SHOW_IMAGES);
            		}
                    indiceColorActual = 0;
            	}            	
            	break;

            case StateType.GAME_RESULT :
                if ( !waiting ) 
                {
                    
                    HideIconosCentro();
                    
        		}            		
            	break;
        }	

	}

    public override void CheckIfCorrect(int id)
    {
        // Button id maps to an image index through tabla_conversion_botones at (8 - numButtons +
        // id) % 8, the same mapping LoadSprites uses to place colour sprites in spritesBotones;
        // with four buttons, button 0 reads table entry 4.
        if(object.Equals(secuenciaColores[indiceColorActual], tabla_conversion_botones[ (8 - numButtons + id) % 8]))
        {
            pantalla.minigame.images[(int)secuenciaColores[indiceColorActual]].FadeOutIcon1();
            MasterAudio.PlaySound(string.Format("Nota_{0}", indicesLectura(id)));
            // Only a right press advances; a wrong press ends the round at once.
            indiceColorActual++;
        }
        else
        {
            buttons[id].SetState (Minigame_Button.ButtonStates.incorrect);
            MasterAudio.PlaySound("SFX_REPLY_WRONG_02");
            SetState(StateType.ROUND_RESULT);
        }

        // Once every colour has been matched, input is disabled and ROUND_RESULT follows after
        // 0.75 s.
        if (indiceColorActual == secuenciaColores.Count || GameManager.modoDios == true)
        {
            isCorrect = true;
            SetButtonsState ( Minigame_Button.ButtonStates.inactive );
            Wait(0.75f, StateType.ROUND_RESULT);
        }
    }

    /// <summary>
    /// Draws a colour different from ultimoColor, or the same one while repeticionesUltimoColor is
    /// below maxRepeticionesColor-1. With the limit at 3, a colour can appear three times in a row;
    /// since ultimoColor starts at 0, colour 0 can open the sequence at most twice in a row.
    /// </summary>
    public virtual void createNewQuestion()
    {
		int newColorIndex = 0;
		bool found = false;
		while (!found)
		{
			newColorIndex = UnityEngine.Random.Range(0, numButtons);

			// Si el numero es distinto al ultimo, dejarlo.
			if (newColorIndex != ultimoColor)
			{
				found = true;
				repeticionesUltimoColor = 0;
			}
			// Si el ultimo color se repitió menos de x veces, no hay problema
			else if (repeticionesUltimoColor < maxRepeticionesColor-1)
			{
				repeticionesUltimoColor++;
				found = true;
			}
		}

		secuenciaColores.Add(newColorIndex);
		ultimoColor = newColorIndex;

        // For the final boss the appended colour is dropped and a new sequence is built whose
        // length grows with rondaActual: 3 up to round 5, 4 up to 10, 5 up to 16, then 6; round 8
        // gives four colours.
        if(mgc.is_final_boss)
        {
            secuenciaColores.Clear();
            int maxCount = 3;
            if (rondaActual > 16)
                maxCount = 6;
            else if (rondaActual > 10)
                maxCount = 5;
            else if (rondaActual > 5)
                maxCount = 4;
            
            for (int i = 0; i < maxCount; i++)
            {
                found = false;
                newColorIndex = 0;
                while (!found)
                {
                    newColorIndex = UnityEngine.Random.Range(0, numButtons);

                    // Si el numero es distinto al ultimo, dejarlo.
                    if (newColorIndex != ultimoColor)
                    {
                        found = true;
                        repeticionesUltimoColor = 0;
                    }
                    // Si el ultimo color se repitió menos de x veces, no hay problema
                    else if (repeticionesUltimoColor < maxRepeticionesColor-1)
                    {
                        repeticionesUltimoColor++;
                        found = true;
                    }
                }

                secuenciaColores.Add(newColorIndex);
                ultimoColor = newColorIndex;
            }
        }
        // rondaReglas tracks sequence length minus one, capped at 17: four colours give 3.
        rondaReglas = Mathf.Min(secuenciaColores.Count - 1, 17);
    }

    /// <summary>
    /// Image i gets the off sprite and colour i, and the same colour goes to spritesBotones at the
    /// converted slot, matching the mapping CheckIfCorrect uses.
    /// </summary>
    public virtual void LoadSprites()
    {
        spriteApagada = (Sprite)Resources.Load("Color Icons/Apagada", typeof(Sprite));

        for (int i = 0; i < numButtons; i++)
        {
            pantalla.minigame.images[i].LoadSprites(spriteApagada, (Sprite)Resources.Load("Color Icons/Color" + i, typeof(Sprite)));

            spritesBotones[tabla_conversion_botones[ (8 - numButtons + i) % 8 ]] = (Sprite)Resources.Load("Color Icons/Color" + i, typeof(Sprite));
        }
    }

    /// <summary>
    /// Shows each image's off layer and makes its colour layer fully transparent while keeping its
    /// RGB, ready for the blinks.
    /// </summary>
    public virtual void ShowApagados()
    {
        for (int i = 0; i < numButtons; i++)
        {
            pantalla.minigame.images[i].FadeInIcon0();
            pantalla.minigame.images[i].icon_1.color = new Color(pantalla.minigame.images[i].icon_1.color.r, pantalla.minigame.images[i].icon_1.color.g, pantalla.minigame.images[i].icon_1.color.b, 0f);
        }
    }

    /// <summary>
    /// Fades both layers out and disables the colour layer, re-enabling it through Invoke after 0.5
    /// s.
    /// </summary>
    public virtual void HideIconosCentro()
	{
        for (int i = 0; i < numButtons; i++)
		{
            pantalla.minigame.images[i].FadeOutIcon0();
            pantalla.minigame.images[i].DisableIcon1();
            pantalla.minigame.images[i].FadeOutIcon1();
            pantalla.minigame.images[i].Invoke("EnableIcon1", 0.5f);
		}
	}
    public virtual void ShowIconosCentro()
    {
        if ( state != StateType.GAME_RESULT )
        {
            for (int i = 0; i < numButtons; i++)
            {
                pantalla.minigame.images[i].FadeInIcon0();             
            }
        }        
    }

    /// <summary>
    /// Blinks the button given by indicesLectura for the colour the player was expected to press
    /// next.
    /// </summary>
    public override void ShowSolution(bool show)
    {
        if (show == true)
            buttons[indicesLectura((int)secuenciaColores[indiceColorActual])].SetState (Minigame_Button.ButtonStates.incorrect_blink);

        SetButtonsStateIf(Minigame_Button.ButtonStates.active, Minigame_Button.ButtonStates.inactive);
    }

    public override void TimeOut()
    {
        base.TimeOut();
        HideIconosCentro();
    }

    public override void PauseClicked()
    {
        base.PauseClicked();
        if ( !pause_disabled)
        {
            // While the pause timescale of 1e-07 is active the centre icons are hidden in these
            // states, and shown again once it is lifted.
            if (pauseState == StateType.SHOW_IMAGES || pauseState == StateType.PLAYING || pauseState == StateType.ROUND_RESULT)
            {
                // Ocultar los iconos
                if (Time.timeScale == 1e-07f)
                    HideIconosCentro();
                // mostrar los iconos 
                else
                    ShowIconosCentro();
            }
        }
        // Music volume is set back whenever the game is not at the pause timescale.
        if(Time.timeScale != 1e-07f)
        {
            if (!mgc.is_final_boss)
                plc.FadeToVolume(0, 0);
            else
                plc.FadeToVolume(0.2f, 0.2f);
        }
    }

    /// <summary>
    /// The same conversion gives the note played for a button and the button blinked in
    /// ShowSolution.
    /// </summary>
    public virtual int indicesLectura(int indice) 
    {
        return tabla_conversion_botones[(8 - numButtons + indice) % 8];
    }
}
