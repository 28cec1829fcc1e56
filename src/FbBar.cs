/*
 * Builds a three-slot score bar that compares the player's saved result for the selected minigame
 * and difficulty with friends' scores. Show acts only for the "Adult" profile, and SetValues fills
 * the slots before the bar appears. SetValues puts the player in the middle slot. It then scans
 * the friends list for the closest lower score, shown on the left, and the closest score at or
 * above the player's, shown on the right. Friend avatars come from PNG files through GetAvatar,
 * which falls back to the facebook sprite.
 */
using System;
using System.IO;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FbBar : MonoBehaviour
{
public bool visible;

public bool initialized;

public Simple_Fadeable_Icon marco;

public FbBarPlayer[] players;

public Sprite contenedor;

public int val_left;

public int val_middle;

public int val_right;

public Sprite sprt_left;

public Sprite sprt_middle;

public Sprite sprt_right;

public Sprite facebook;

public void  Start (  )
{
visible = false;
}

public void  Show ( bool show )
{
// visible guards against repeating setup: showing an already visible bar, or showing under another
// profile, does nothing.
if ( ( show && ! ( visible ) ) && GameManager.game_profile == "Adult" )
{
marco.SetIcon( contenedor );
SetValues (  );
visible = true;
players[0].Show( show );
players[1].Show( show );
players[2].Show( show );
}
else
{
if ( ! ( show ) && visible )
{
marco.Show( show );
players[0].Show( show );
players[1].Show( show );
players[2].Show( show );
visible = false;
}
}
}

public void  SetValues (  )
{
if ( GameManager.infinityMode ) val_middle = SaveGame_Manager.sg.minigame_infinite_record[GameManager.selectedMiniGameId,GameManager.difficulty];
else  val_middle = SaveGame_Manager.sg.minigame_aciertos[GameManager.selectedMiniGameId,GameManager.difficulty];
// Left starts at 0 and right at 100, and each match tightens the bound. Example: player 40 and
// friends 30, 35, 60, 45 give 30 then 35 on the left, and 60 then 45 on the right.
val_left = 0;
val_right = 100;
players[0].marco.SetIcon( sprt_left );
players[1].marco.SetIcon( sprt_middle );
players[2].marco.SetIcon( sprt_right );
players[0].SetValues( facebook, "--" );
players[1].SetValues( GetAvatar( "me" ), ( ( val_middle > 0 ) ? val_middle.ToString() : "--" ) );
players[2].SetValues( facebook, "--" );
int nivel;
// In infinity mode friend scores are read at difficulty index 3 instead of the current difficulty.
nivel = GameManager.infinityMode ? 3 : GameManager.difficulty;
string id_left;
string id_right;
id_left = string.Empty;
id_right = string.Empty;
GameManager.sgm.RetrieveFriendsList (  );
FriendInfo friend;
int puntos;
System.Collections.IEnumerator enumerator;
enumerator = UnityRuntimeServices.GetEnumerator(SaveGame_Manager.friends_info_list);
while ( enumerator.MoveNext() )
{
object current;
current = enumerator.Current;
if ( ! ( current is FriendInfo ) ) current = Boo.Lang.Runtime.RuntimeServices.Coerce( current, typeof(FriendInfo) );
friend = (FriendInfo)current;
puntos = friend.minigame_puntos[GameManager.selectedMiniGameId,nivel];
UnityRuntimeServices.Update( enumerator, friend );
// Friends with zero points never fill a slot. A friend tied with the player goes to the right
// slot.
if ( ( ( puntos < val_middle ) && ( puntos > val_left ) ) && ( puntos > 0 ) )
{
val_left = puntos;
id_left = friend.id_friend;
UnityRuntimeServices.Update( enumerator, friend );
}
if ( ( ( puntos >= val_middle ) && ( puntos < val_right ) ) && ( puntos > 0 ) )
{
val_right = puntos;
id_right = friend.id_friend;
UnityRuntimeServices.Update( enumerator, friend );
}
print( "friend " + friend.id_friend );
UnityRuntimeServices.Update( enumerator, friend );
// Until a friend qualifies, a slot keeps the "--" text and facebook sprite set above.
if ( id_left != string.Empty ) players[0].SetValues( GetAvatar( id_left ), val_left.ToString() );
if ( id_right != string.Empty ) players[2].SetValues( GetAvatar( id_right ), val_right.ToString() );
}
}

public Sprite GetAvatar ( string filename )
{
string path;
path = Application.persistentDataPath + Path.DirectorySeparatorChar + "friendPics" + Path.DirectorySeparatorChar + filename + ".png";
Sprite result;
if ( File.Exists( path ) )
{
byte[] imageBytes;
imageBytes = File.ReadAllBytes( Application.persistentDataPath + Path.DirectorySeparatorChar + "friendPics" + Path.DirectorySeparatorChar + filename + ".png" );
Texture2D tex;
tex = new Texture2D( 64, 64 );
tex.filterMode = FilterMode.Bilinear;
tex.LoadImage( imageBytes );
Sprite sprite;
// Uses the whole 64x64 texture at one pixel per unit, with the pivot at the bottom centre.
sprite = Sprite.Create( tex, new Rect( 0f, 0f, 64f, 64f ), new Vector2( 0.5f, 0f ), 1.0f );
result = sprite;
}
else
{
result = facebook;
}
return result;
}

public void  InitBar (  )
{
}

public void  Main (  )
{
}

public FbBar (  )
{
}
}
