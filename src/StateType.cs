/*
 * Lists game flow phases plus pause, options and language screens.
 */
using UnityEngine;
using System;

[System.Serializable]
public enum StateType { 
	COUNTDOWN, 
	SHOW_INSTRUCTIONS_1,SHOW_IMAGES,SHOW_INSTRUCTIONS_2,PLAYING,ROUND_RESULT,GAME_RESULT,END,
	NO_NEXT,
	PAUSE,OPTIONS,LANGUAGE,
	NULL
}
