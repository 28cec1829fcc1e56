/*
 * Switches which minigame screen panel is visible: ShowState hides every panel through Clear, then
 * calls Show on the panel that matches the requested state.
 */
using System;
using UnityEngine;

[Serializable]
public class Control_Pantalla : MonoBehaviour
{
public Minigame_Loading countdown;

public Minigame_Pantalla_Central minigame;

public Minigame_Resultados results;

public Minigame_Round_Results roundResults;

public Minigame_Pause pause;

public void  Start (  )
{
}

public void  Update (  )
{
}

public void  ShowState ( StateType state, bool show = true )
{
// Clear runs first, so at most one panel stays visible. SHOW_IMAGES and PLAYING share the central
// minigame panel, and GAME_RESULT and END leave all panels hidden.
this.Clear (  );
switch ( state )
{
case StateType.PAUSE:
pause.Show( show );
break;
case StateType.COUNTDOWN:
countdown.Show( show );
break;
case StateType.SHOW_IMAGES:
minigame.Show( show );
break;
case StateType.PLAYING:
minigame.Show( show );
break;
case StateType.ROUND_RESULT:
roundResults.Show( show );
break;
case StateType.GAME_RESULT:
return ;
case StateType.END:
break;
}
}

public void  Clear (  )
{
countdown.Show( false );
minigame.Show( false );
roundResults.Show( false );
results.ShowResults( false );
pause.Show( false );
}
}
