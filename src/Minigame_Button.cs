/*
 * Drives one minigame answer button. InitUI places it in a two-column grid from its index, and
 * SetState maps each ButtonStates value to the active flag and the glow animator parameters.
 * Presses reach the target object through SendMessage only while the button is active. Text and
 * icon content exclude each other, and content_type records which one is showing. Pause(true)
 * takes a snapshot of state and content, and Pause(false) replays it, so the two calls must be
 * paired.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Minigame_Button : MonoBehaviour
{
public int button_id;

public Button button;

public GameObject target;

public bool is_clicked;

public bool is_active;

public bool is_glowing;

public bool is_blinking;

public ButtonContent content_type;

public Transform container;

public ButtonStates state;

public string actual_text;

public ButtonStates pause_state;

public ButtonContent pause_content;

public string pause_text;

public Sprite pause_icon;

public float button_width;

public float button_height;

public float button_width_delta;

public float button_height_delta;

public Vector2 frame_scale;

public float height;

public float width;

public float camera_aspect;

public Image b_glow;

public Sprite[] b_glow_sprites;

public RectTransform b_content;

public Fadeable_Text b_text;

public Fadeable_Icon b_icon;

public float change_content_delay;

public Animator button_anim;

public Animator glow_anim;

public Animator encender_anim;

public void  Start (  )
{
is_active = false;
is_blinking = false;
content_type = ButtonContent.empty;
SetState( ButtonStates.inactive );
b_text.Start (  );
b_icon.Start (  );
pause_state = ButtonStates.inactive;
pause_content = ButtonContent.empty;
pause_text = string.Empty;
pause_icon = null;
}

public void  Update (  )
{
}

public void  InitUI ( int button_id, int numButtons )
{
float button_x;
this.button_id = button_id;
camera_aspect = Camera.main.aspect;
height = 2f * Camera.main.orthographicSize;
width = height * Camera.main.aspect;
button_width = 0.22f;
// Integer division gives numButtons / 2 rows, so with 6 buttons each row takes a third of the
// height.
button_height = 1f / ( numButtons / 2 );
int button_y;
// Even ids sit in the left column (anchors x 0 to 0.22) and odd ids in the right column (0.78 to
// 1.0). With 6 buttons, id 3 is in row 1, anchored from y 0.333 to 0.667.
button_y = button_id / 2;
int button_align;
button_align = button_id % 2;
button_x = ( button_align == 0 ) ? button_width / 2f - width / 2f : width / 2f - button_width / 2f;
GetComponent<RectTransform>().anchorMin = new Vector2( button_align * 0.78f, button_y * button_height );
GetComponent<RectTransform>().anchorMax = new Vector2( button_align * 0.78f + button_width, button_y * button_height + button_height );
// The offsets inset the button 5 units from each anchor edge.
GetComponent<RectTransform>().offsetMin = new Vector2( 5f, 5f );
GetComponent<RectTransform>().offsetMax = new Vector2( -5f, -5f );
b_text.EstrecharVertical( numButtons );
}

public void  ButtonPressed (  )
{
is_clicked = true;
// is_clicked is set even when the button is inactive, but the message and the pressed animation
// happen only while active.
if ( is_active )
{
target.SendMessage( "ButtonPressed", button_id );
button_anim.SetBool( "Pulsado", true );
}
}

public void  ButtonReleased (  )
{
is_clicked = false;
// The pressed animation is cleared on every release, active or not, so it can't stick after a
// state change.
button_anim.SetBool( "Pulsado", false );
if ( is_active ) target.SendMessage( "ButtonReleased", button_id );
}

public void  SetTarget ( GameObject newTarget )
{
target = newTarget;
}

public void  Active ( bool active )
{
is_active = active;
}

public void  SetState ( ButtonStates state )
{
switch ( state )
{
case ButtonStates.active:
Active( true );
SetGlowColor( GlowColor.active );
ShowGlow( false );
Blink( false );
Blink_Slow( true );
glow_anim.SetBool( "Error", false );
// Restarts the slow-blink clip from its first frame each time the button becomes active.
glow_anim.Play( "Glow_Blink_Slow", -1, 0f );
break;
case ButtonStates.correct:
Active( false );
SetGlowColor( GlowColor.correct );
ShowGlow( true );
Blink( false );
Blink_Slow( false );
break;
case ButtonStates.incorrect:
Active( false );
SetGlowColor( GlowColor.incorrect );
ShowGlow( false );
Blink( false );
Blink_Slow( false );
glow_anim.SetBool( "Error", true );
break;
case ButtonStates.incorrect_blink:
Active( false );
SetGlowColor( GlowColor.incorrect );
ShowGlow( false );
Blink_Slow( false );
Blink( true );
break;
case ButtonStates.inactive:
Active( false );
ShowGlow( false );
Blink( false );
Blink_Slow( false );
break;
}
// The state is stored after the switch, so SetStateIf and Pause read the value just applied.
this.state = state;
}

public void  SetStateIf ( ButtonStates ifState, ButtonStates newState )
{
if ( this.state == ifState ) SetState( newState );
}

public void  SetContentType ( ButtonContent content_type )
{
this.content_type = content_type;
}

public void  SetGlowColor ( GlowColor color )
{
// b_glow_sprites must hold at least three sprites, in the order active, correct, incorrect.
if ( color == GlowColor.active ) b_glow.sprite = b_glow_sprites[0];
if ( color == GlowColor.correct ) b_glow.sprite = b_glow_sprites[1];
if ( color == GlowColor.incorrect ) b_glow.sprite = b_glow_sprites[2];
}

public void  ShowGlow ( bool show )
{
glow_anim.SetBool( "Encendido", show );
}

public void  Blink ( bool blink )
{
// Blink and Blink_Slow share is_blinking, so the last call decides it. SetState calls the one
// being turned on last.
is_blinking = blink;
glow_anim.SetBool( "Blink", blink );
}

public void  Blink_Slow ( bool blink )
{
is_blinking = blink;
glow_anim.SetBool( "Blink Slow", blink );
}

public void  FadeContent (  )
{
b_icon.Show( false );
b_text.Show( false );
content_type = ButtonContent.empty;
}

public void  ShowIcon ( Sprite sprite )
{
b_text.Show( false );
b_icon.ShowIcon( sprite );
content_type = ButtonContent.icon;
}

public void  SetText ( string text )
{
b_icon.Show( false );
b_text.SetText( text );
content_type = ButtonContent.text;
}

public void  Clear (  )
{
SetState( ButtonStates.inactive );
this.FadeContent (  );
}

public void  Pause ( bool pause )
{
if ( pause )
{
// Pausing only records state, content type, text and icon; it changes nothing on screen.
pause_state = state;
pause_content = content_type;
pause_text = b_text.actual_text;
pause_icon = b_icon.actual_icon;
}
else
{
// Restoring goes through the normal setters, so the state's glow animations and the content's show
// calls run again.
SetState( pause_state );
if ( pause_content == ButtonContent.text ) SetText( pause_text );
if ( pause_content == ButtonContent.icon ) ShowIcon( pause_icon );
if ( pause_content == ButtonContent.empty ) FadeContent (  );
}
}

public Minigame_Button (  )
{
pause_state = ButtonStates.inactive;
pause_content = ButtonContent.empty;
pause_text = string.Empty;
}

[Serializable]
public enum GlowColor
{
active,
correct,
incorrect,
}

[Serializable]
public enum ButtonContent
{
empty,
text,
icon,
}

[Serializable]
public enum ButtonStates
{
active,
inactive,
correct,
incorrect,
incorrect_blink,
}
}
