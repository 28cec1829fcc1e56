/*
 * Runs a round-based picking game: one to three words are shown and the player must press every
 * button whose icon matches them. CrearSets builds the pool of icon ids once, and each round
 * createNewQuestion draws target ids with GetIds, fills the other buttons with non-target ids,
 * shuffles them and loads their sprites. CheckIfCorrect removes each found target from
 * id_palabras_actuales and ends the round on a wrong press or once none remain. id_palabras_usadas
 * lasts for one game, so targets are not repeated until GetIds stops excluding them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityScript.Lang;

[System.Serializable]
public class MGCP_Fotografia : MGCP_BASE {

	/// <summary>
	/// Parallel to palabras: id_palabras[k] is the icon whose localized word is palabras[k].
	/// </summary>
	public List<int> id_palabras;

	public List<string> palabras;
	
	/// <summary>
	/// Target ids already asked in this game; reset by InitPartida and passed to GetIds as the
	/// exclusion list.
	/// </summary>
	public List<int> id_palabras_usadas;
	/// <summary>
	/// Targets of the current round not yet found.
	/// </summary>
	public List<int> id_palabras_actuales;

	/// <summary>
	/// Icon id on each button, indexed by button number.
	/// </summary>
	public int[] id_sprites_botones;

	public Sprite[] sprites_botones;

	public int max_iconos;

	public override void InitMinigame(){
		boss_playing_initial_state=StateType.PLAYING;
		base.InitMinigame();
		minigameNameId="mg8_name";

		max_iconos=223;

		id_palabras=new List<int>();
		palabras=new List<string>();
		id_palabras_usadas=new List<int>();
		id_palabras_actuales=new List<int>();

		id_sprites_botones=new int[8];

		sprites_botones=new Sprite[8];

		CrearSets();

		print("Despues de crear sets");

	}

	public override void InitPartida(){
		base.InitPartida();
		id_palabras_usadas=new List<int>();
		id_palabras_actuales=new List<int>();
		id_sprites_botones=new int[8];
		sprites_botones=new Sprite[8];
	}
	public override void Update(){
	    base.Update();
	     switch(state){
	       case StateType.COUNTDOWN:
			   if(!waiting){
		           if(PlayerPrefs.GetInt("Picture_it_tutorial"+"_"+GameManager.game_profile,0)==0){
						MasterAudio.StopAllOfSound("SFX_ANIM_COUNTDOWN");
						MasterAudio.StopAllOfSound("SFX_ANIM_TIMEUP");
					}
					ls.Show_PopUp("Picture_it_tutorial",true,true,0.5f);

					pantalla.minigame.text_abajo.SetText(string.Empty);
					pantalla.minigame.text_central.SetText(string.Empty);
			   		Wait(3,StateType.PLAYING);
			   }
			   break;
			
			case StateType.PLAYING:
			   // completedStateInit makes this setup run once per entry into PLAYING, so each
			   // round draws one new question.
			   if(!completedStateInit){
					pantalla.ShowState(state,true);
					
					SetButtonsState(Minigame_Button.ButtonStates.active);

					pantalla.Clear();
					createNewQuestion();

					pantalla.minigame.text_abajo.SetText(TextManager.GetText("Picture_it"));
					pantalla.minigame.text_central.SetText(palabrasToString());
					SetButtonsIcons(sprites_botones);

			   		completedStateInit=true;
			   }
			   break;
			
			case StateType.ROUND_RESULT:
			   if(!waiting){
					pantalla.minigame.text_abajo.SetText(string.Empty);
					if(isCorrect){
						pantalla.minigame.text_central.SetText(string.Empty);
						Wait(lapseResultCorrect,StateType.PLAYING);
					}else{
						Wait(lapseResultError,StateType.PLAYING);
					}
			   }
			   break;
			
			case StateType.GAME_RESULT:
			   if(!waiting){
					pantalla.minigame.text_abajo.SetText(string.Empty);
					pantalla.minigame.text_central.SetText(string.Empty);
			   }
			   break;
			
			case StateType.END:
			   if(!waiting){

			   }

			   break;
	     }
	}

  	public override void CheckIfCorrect(int id)
  	{
  		// id is a button index; the press is correct when that button's icon is still an unfound
  		// target, and it is then removed from the targets.
  		if(id_palabras_actuales.IndexOf(id_sprites_botones[id])>=0){
  			MasterAudio.PlaySound("SFX_REPLY_RIGHT");
			buttons[id].SetState(Minigame_Button.ButtonStates.correct);
  			id_palabras_actuales.Remove(id_sprites_botones[id]);
  		}else{
  			MasterAudio.PlaySound("SFX_REPLY_WRONG_02");
			buttons[id].SetState(Minigame_Button.ButtonStates.incorrect);
  			SetState(StateType.ROUND_RESULT);
  		}

  		// The round ends as correct once every target is found, or at once in god mode.
  		if(id_palabras_actuales.Count==0 || GameManager.modoDios==true){
  			isCorrect=true;
  			SetButtonsStateIf(Minigame_Button.ButtonStates.active,Minigame_Button.ButtonStates.inactive);
  			SetState(StateType.ROUND_RESULT);
  		}
  	}
  	public virtual void createNewQuestion()
  	{
  		// The share of the level's maximum score reached sets the target count: 1 up to
  		// difficultyPercentage[1], 2 above that up to difficultyPercentage[2], 3 beyond. With
  		// thresholds 0.3 and 0.6, a share of 0.5 gives 2.
  		float porcentajeUso=hits/maxScoreLevel[difficultyLevel];
		int minApariciones = 1;
		List<int> ids = new List<int>();
		id_sprites_botones=new int[0];
		id_palabras_actuales=new List<int>();

  		if(porcentajeUso>difficultyPercentage[1] && porcentajeUso<=difficultyPercentage[2]){
  			minApariciones=2;
  			
  		}

  		if(porcentajeUso>difficultyPercentage[2]){
  			minApariciones=3;
  			
  		}

  		id_palabras_actuales=GetIds(id_palabras,minApariciones,id_palabras_usadas);
  		
		for(int i=0;i<id_palabras_actuales.Count;i++){
			id_palabras_usadas.Add(id_palabras_actuales[i]);
		}

		// Distractors fill the other numButtons-minApariciones buttons and exclude only the
		// current targets.
		ids=GetIds(id_palabras,numButtons-minApariciones,id_palabras_actuales);

		for(int i=0;i<id_palabras_actuales.Count;i++){
			ids.Add(id_palabras_actuales[i]);	
		}
  		id_sprites_botones=ids.ToArray();
		
		// The first numButtons entries are shuffled in place and ToBuiltin turns the result back
		// into int[], so targets land on random buttons.
		id_sprites_botones=(int[])RandomizeArray(id_sprites_botones,numButtons).ToBuiltin(typeof(int));
		LoadSprites();
  	}

  	public virtual void CrearSets()
  	{
  		string texto=string.Empty;

		texto=string.Empty;

		// A word already in palabras is skipped, so when several icon keys share one localized
		// text only the lowest id joins the pool.
		for(int i=0;i<=max_iconos;i++){
			if(palabras.IndexOf(TextManager.GetText("i_"+i))==-1){ 

				palabras.Add(TextManager.GetText("i_"+i));
				id_palabras.Add(i);
				texto+=TextManager.GetText("i_"+i)+" ";
			}
		}
		print(texto);
		texto=string.Empty;

  	}

  	public virtual List<int> GetIds(List<int> from,int numIds,List<int> notIn)
  	{
  		int num_iterations=0;
  		int id=-1;
  		List<int> id_of=new List<int>();

  		// When the exclusion list is within 8 of the pool size it is ignored for this call, e.g.
  		// 192 excluded from 200 ids; only the local reference is replaced, so the caller's list
  		// keeps its entries.
  		if(notIn.Count>=from.Count-8)notIn=new List<int>();

  		if(from.Count<numIds){
  			print("From no tiene suficientes ids.");
  			return id_of;
  		}
  		
  		// Draws at random, rejecting duplicates and excluded ids; after 1000 draws it stops, so
  		// fewer than numIds ids may come back.
  		while(numIds>0){
  			id = from[Random.Range(0,from.Count)];
  			if(id_of.IndexOf(id)>=0 || notIn.IndexOf(id)>=0){
  				id=-1;
  			}
  			if(id!=-1){
  				print("VALIDA! "+id);
  				id_of.Add(id);
  				numIds--;  				
  			}

  			num_iterations++;
  			if(num_iterations>1000){
  				print("getOut");
  				break;
  			}
  		}
  		
  		return id_of;
  	}

  	public virtual void LoadSprites()
  	{
		for(int i=0;i<id_sprites_botones.Length;i++){
			sprites_botones[i]=(Sprite)Resources.Load("Icons/"+id_sprites_botones[i], typeof(Sprite));
		}
  	}

	public override void ShowSolution(bool show){

		
		pantalla.minigame.text_abajo.SetText(string.Empty);
		if(show==true){
			// Buttons holding a target not yet found blink to show what was missed.
			for(int i=0;i<id_sprites_botones.Length;i++){
				if(id_palabras_actuales.IndexOf(id_sprites_botones[i])>=0)
					buttons[i].SetState(Minigame_Button.ButtonStates.incorrect_blink);
			}
			SetButtonsStateIf(Minigame_Button.ButtonStates.active,Minigame_Button.ButtonStates.inactive);
		}
	}

	public virtual void SetLetras(UnityScript.Lang.Array newLetras) 
	{
		for(int i=0;i<numButtons;i++){
			buttons[i].SetText(newLetras[i]+"");
		}
	}

	public virtual UnityScript.Lang.Array RandomizeArray(UnityScript.Lang.Array arr,int max_pos)
	{
		for (int i = max_pos - 1; i > 0; i--) {
			int rnd = Random.Range(0, i + 1);
			object temp = arr[i];
			arr[i] = arr[rnd];
			arr[rnd] = temp;
		}
		return arr;
	}
	public virtual bool InArray(UnityScript.Lang.Array inArray,int findMe){
		for(int i=0;i<inArray.length;i++){
			if(object.Equals(inArray[i],findMe)){
				return true;
			}
		}
		return false;
	}
	public virtual bool InArrayStr(string[] inArray,string findMe){
		for(int i=0;i<inArray.Length;i++){
			if(inArray[i]==findMe){
				return true;
			}
		}
		return false;
	}
  	public virtual string palabrasToString()
  	{
  		string p;
  		// Index 0 is read first, so id_palabras_actuales must hold at least one id; words are
  		// joined one per line.
  		p=TextManager.GetText("i_"+id_palabras_actuales[0]);
  		for(int i=1;i<id_palabras_actuales.Count;i++){
  			p+="\n"+TextManager.GetText("i_"+id_palabras_actuales[i]);
  		}
  		return p;
  	}

  	public static void PrintArrayInt(int[] inArray)
  	{
  		print("PrintArrayInt "+inArray.Length);
  		string str=string.Empty;
  		for(int i=0;i<inArray.Length;i++){
  			str+=inArray[i]+" | ";
  		}
  		print(str);
  	}
}
