/*
 * Runs a pairing game: a central icon is shown and the player must pick the one button icon
 * related to it. InitMinigame loads a per-profile rules table from Resources, converts it to
 * integers and lets CrearSets build the central candidates and their related ids in relaciones.
 * Each round createNewQuestion picks a centre, one related answer and distractors from other
 * groups; LoadSprites then shuffles them onto the buttons and writes the shuffled ids back, so
 * spritesIds matches button order for CheckIfCorrect.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityScript.Lang;

[System.Serializable]
public class MGCP_Logica : MGCP_BASE {

	public string[,] csv;
	/// <summary>
	/// First index selects a field, second an icon: field 0 is the icon id, field 1 its group (0
	/// for none), fields 3 to 6 related ids where positive. Icon id n is read at second index n-1.
	/// </summary>
	public int[,] reglasIconos;

	//Numero de sprites que no es el sprite central.
	public List<int> spritesIds;
	public int spriteCentroId;
	public int respuestaId;

	public Sprite[] sprites;
  	public Sprite[] spriteCentro;

	public List<int> imagenes;
	
	public Dictionary<int,List<int>> relaciones;
	public List<Vector2> relaciones_usadas;
	public List<int> preguntas_usadas;
	/// <summary>
	/// Groups of centres asked in this game; kept across rounds and reset only in InitPartida, so
	/// centres in one game never share a non-zero group.
	/// </summary>
	public List<int> sets_usados_pregunta = new List<int>();

	public override void InitMinigame(){
		boss_playing_initial_state=StateType.PLAYING;
		base.InitMinigame();
		minigameNameId="mg5_name";
		
		spritesIds=new List<int>();
		spriteCentroId=0;

		sprites=new Sprite[8];
		spriteCentro=new Sprite[1];
		imagenes=new List<int>();
		relaciones=new Dictionary<int,List<int>>();
		relaciones_usadas=new List<Vector2>();
		preguntas_usadas=new List<int>();
		sets_usados_pregunta=new List<int>();
		
		csv=CSVReaderJS.SplitCsvGrid(((TextAsset)Resources.Load("Csv/"+GameManager.game_profile+"/minigames_rules", typeof(TextAsset))).text);
		
		reglasIconos=ArrayCastInt(csv);
		CrearSets();
	}

	

	public override void InitPartida(){
		base.InitPartida();
		spritesIds=new List<int>();
		spriteCentroId=0;

		sprites=new Sprite[8];
		spriteCentro=new Sprite[1];
		relaciones_usadas=new List<Vector2>();
		preguntas_usadas=new List<int>();
		sets_usados_pregunta=new List<int>();
	}
	
	public override void Update(){
	    base.Update();
	     switch(state){
	       case StateType.COUNTDOWN:
			   if(!waiting){
 					if(PlayerPrefs.GetInt("Logic_tutorial"+"_"+GameManager.game_profile,0)==0){
						MasterAudio.StopAllOfSound("SFX_ANIM_COUNTDOWN");
						MasterAudio.StopAllOfSound("SFX_ANIM_TIMEUP");
					}
					ls.Show_PopUp("Logic_tutorial",true,true,0.5f);

			   		Wait(3,StateType.PLAYING);
			   }
			   break;
			
			case StateType.PLAYING:
			   if(!completedStateInit){
					pantalla.ShowState(state,true);

					createNewQuestion();

					pantalla.minigame.ShowIcons(spriteCentro,1,true);

					pantalla.minigame.text_abajo.SetText(TextManager.GetText("Pair_up"));
					pantalla.minigame.text_central.SetText(TextManager.GetText(string.Empty));
					SetButtonsIcons(sprites);

			   		completedStateInit=true;
			   }
			   break;
			
			case StateType.ROUND_RESULT:
			   if(!waiting){
					if(isCorrect){
						pantalla.minigame.text_abajo.SetText(TextManager.GetText(string.Empty));
						Wait(lapseResultCorrect,StateType.PLAYING);
					}else{
						Wait(lapseResultError,StateType.PLAYING);
					}
			   }
			   break;
			
			case StateType.GAME_RESULT:
			   if(!waiting){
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
  		// One press decides the round: a correct or god-mode press disables the other active
  		// buttons, and either way the state moves to ROUND_RESULT.
  		if(spritesIds[id]==respuestaId || GameManager.modoDios==true){
  			MasterAudio.PlaySound("SFX_REPLY_RIGHT");
			buttons[id].SetState(Minigame_Button.ButtonStates.correct);
  			SetButtonsStateIf(Minigame_Button.ButtonStates.active,Minigame_Button.ButtonStates.inactive);
  			isCorrect=true;
  		}else{
  			MasterAudio.PlaySound("SFX_REPLY_WRONG_02");
			buttons[id].SetState(Minigame_Button.ButtonStates.incorrect);
  		}
  		SetState(StateType.ROUND_RESULT);
  	}
  	public virtual void createNewQuestion()
  	{
  		// Per-question lists are cleared here; sets_usados_pregunta is not.
  		spritesIds.Clear();
		spriteCentroId=0;
		respuestaId=0;
		relaciones_usadas.Clear();
		preguntas_usadas.Clear();

		List<int> sets_usados=new List<int>();
  		bool corrrectaValida=false;
		bool newSpriteValido=false;
		int inicio=0;
		Vector2 relacion_actual;

		
		while(corrrectaValida==false){
			newSpriteValido=false;
			while(newSpriteValido==false){
				spriteCentroId = imagenes[Random.Range(0,imagenes.Count)];//Obtiene centro
				// Centres are redrawn until one is new in this question and its group was not used
				// by an earlier centre of the game; group 0 is never recorded.
				if(preguntas_usadas.Contains(spriteCentroId)==false && sets_usados_pregunta.Contains(reglasIconos[1,spriteCentroId-1])==false){
					newSpriteValido=true;
					preguntas_usadas.Add(spriteCentroId);
					if(reglasIconos[1,spriteCentroId-1]!=0)
						sets_usados_pregunta.Add(reglasIconos[1,spriteCentroId-1]);
					
					if(preguntas_usadas.Count>=50)preguntas_usadas.Clear();
				}
			}
			//Selecciona una opcion del centro que no sea usada
			inicio=Random.Range(0,relaciones[spriteCentroId].Count);
			// Starts at a random offset and wraps with modulo: with three relations and inicio 2,
			// indices 2, 0, 1 are tried, and the first pair not in relaciones_usadas gives the
			// answer.
			for(int j=0;j<relaciones[spriteCentroId].Count;j++){
				respuestaId=relaciones[spriteCentroId][(inicio+j)%relaciones[spriteCentroId].Count];
				relacion_actual=new Vector2(spriteCentroId,respuestaId);
				if(relaciones_usadas.Contains(relacion_actual)==false){
					corrrectaValida=true;
					
					//INICIA LA SELECCION DE CARTA CORRECTA
					
					spritesIds.Add(respuestaId);
					relaciones_usadas.Add(relacion_actual);
					relaciones_usadas.Add(new Vector2(respuestaId,spriteCentroId));//si un centro tiene respuesta, la respuesta tiene de centro el anterior
					
					break;
				}
			}
		}

		int newSprite=0;
		newSpriteValido=false;
		sets_usados.Clear();
		// Distractors may not share the group of the centre or the answer, nor any of the four
		// fixed group numbers added here.
		sets_usados.Add(reglasIconos[1,spriteCentroId-1]);
  		sets_usados.Add(reglasIconos[1,respuestaId-1]);
		sets_usados.Add(26);
  		sets_usados.Add(28);
  		sets_usados.Add(29);
  		sets_usados.Add(30);
  		
  		while(spritesIds.Count<numButtons){
			// Candidates range over ids 1 to reglasIconos.GetUpperBound(1), matching the n-1
			// indexing.
			newSprite=Random.Range(1,reglasIconos.GetUpperBound(1)+1);
			newSpriteValido=true;
			if(newSprite==spriteCentroId)newSpriteValido=false;
			if(newSprite==respuestaId)newSpriteValido=false;
			// A candidate related to the centre in either direction is rejected, so only the
			// answer pairs with the centre.
			if(relaciones[spriteCentroId].Contains(newSprite)==true)newSpriteValido=false;
			if(relaciones.ContainsKey(newSprite)==true && relaciones[newSprite].Contains(spriteCentroId))newSpriteValido=false;
			if(reglasIconos[1,newSprite-1]!=0 && sets_usados.Contains(reglasIconos[1,newSprite-1]) ==true) newSpriteValido=false;

			if(newSpriteValido==true){
				// Each accepted group is recorded, so distractors come from distinct groups;
				// group-0 candidates are never placed, and drawing continues until numButtons ids
				// are collected.
				sets_usados.Add(reglasIconos[1,newSprite-1]);
				if(reglasIconos[1,newSprite-1]!=0)spritesIds.Add(newSprite);
			}
  		}

  		// The answer was added first; shuffling moves it to a random button.
  		LoadSprites(RandomizeArray(spritesIds.ToArray()));
  	}

  	public virtual void CrearSets()
  	{
		imagenes=new List<int>();
		// The loop stops before GetUpperBound(1), so the last icon index is not read; only icons
		// with a positive relation field become centres.
		for(int i=0;i<reglasIconos.GetUpperBound(1);i++){
			if(reglasIconos[3,i]>0||reglasIconos[4,i]>0||reglasIconos[5,i]>0||reglasIconos[6,i]>0){
				imagenes.Add(reglasIconos[0,i]);
				relaciones[reglasIconos[0,i]]=new List<int>();
			 	for(int j=3;j<=6;j++){
					if(reglasIconos[j,i]>0)
						relaciones[reglasIconos[0,i]].Add(reglasIconos[j,i]);
				}
			}
		}
  	}

  	public virtual void LoadSprites(UnityScript.Lang.Array arr)
  	{
		for(int i=0;i<spritesIds.Count;i++){
			sprites[i]=(Sprite)Resources.Load("Icons/"+arr[i], typeof(Sprite));
			// The shuffled order is written back because CheckIfCorrect and ShowSolution compare
			// spritesIds[i] with respuestaId by button index.
			spritesIds[i]=(int)arr[i];
		}
		
		spriteCentro[0]=(Sprite)Resources.Load("Icons/"+spriteCentroId, typeof(Sprite));

  	}


	public override void ShowSolution(bool show){
		
		
		if(show==true){
			pantalla.minigame.text_abajo.SetText(TextManager.GetText("Mistake"));
			for(int i=0;i<numButtons;i++){
				if(spritesIds[i]==respuestaId)
					buttons[i].SetState(Minigame_Button.ButtonStates.incorrect_blink);
			}
			SetButtonsStateIf(Minigame_Button.ButtonStates.active,Minigame_Button.ButtonStates.inactive);
		}
	}
	public static UnityScript.Lang.Array RandomizeArray(UnityScript.Lang.Array arr)
	{
		// Fisher–Yates shuffle in place: each position from the end swaps with a random position
		// at or before it.
		for (int i = arr.length - 1; i > 0; i--) {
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
	public static int[,] ArrayCastInt(string[,] inArray)
	{
		int tmp=0;
		// GetUpperBound is the last index, so the result is one smaller than the input in each
		// dimension and the last entry along each is dropped; cells that do not parse as integers
		// become -1.
		int[,] blank=new int[inArray.GetUpperBound(0),inArray.GetUpperBound(1)];
		for(int j=0;j<inArray.GetUpperBound(1);j++){
			for(int i=0;i<inArray.GetUpperBound(0);i++){
				if(!int.TryParse(inArray[i,j],out tmp)){
					blank[i,j]=-1;
					continue;
				}
				blank[i,j]=int.Parse(inArray[i,j]);
			}
		}
		return blank;
	}
	public static void PrintList(List<int> lista){
		string log=string.Empty;
		for(int i=0;i<lista.Count;i++){
			log+="- "+lista[i];
		}
		print(log);
	}
	public static void PrintMatrixInt(int[,] inArray)
	{
		print("PrintMatrixInt "+inArray.GetUpperBound(0)+" "+inArray.GetUpperBound(1));
  		string str=string.Empty;
		// These loops use <= so every entry is printed, one line per second-index value.
		for(int j=0;j<=inArray.GetUpperBound(1);j++){
  			for(int i=0;i<=inArray.GetUpperBound(0);i++){
  				str+=inArray[i,j]+" | ";
  			}
  			str+="\n\r";
  		}
  		print(str);
	}
}
