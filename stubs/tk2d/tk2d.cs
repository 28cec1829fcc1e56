// Stand-in for 2D Toolkit (tk2d): the text mesh and the button that the game uses.
using UnityEngine;

// A text shown on screen: `text` is what is set, `shownText` what the mesh shows since the last Commit.
public class tk2dTextMesh : MonoBehaviour
{
    string pending = string.Empty;
    public string shownText = string.Empty;

    public string text
    {
        get { return pending; }
        set { pending = value ?? string.Empty; }
    }

    public void Commit()
    {
        shownText = pending;
    }
}

// A tappable button: a tap (Press) raises ButtonPressedEvent.
public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);

    public event ButtonHandlerDelegate ButtonPressedEvent;

    // What a tap on the button does; the host sends it as `send OBJECT Press`.
    public void Press()
    {
        ButtonHandlerDelegate handlers = ButtonPressedEvent;
        if (handlers != null && enabled) handlers(this);
    }
}
