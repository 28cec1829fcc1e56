/*
 * Holds the info and central texts of a pause screen: Start starts both, SetText fills them,
 * Show(false) hides both, and Show(true) defers to ShowPauseOptions, which is empty here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class Minigame_Pause : MonoBehaviour
{
    public Fadeable_Text info_text;
    public Fadeable_Text central_text;
    
    public Minigame_Pause() { }
    public virtual void Start()
    {
        info_text.Start();
        central_text.Start();
    }
    public virtual void SetText(string info, string central)
    {
        info_text.SetText(info);
        central_text.SetText(central);
    }
    public virtual void Show(bool show)
    {
        if (show == true)
            ShowPauseOptions();
        else
        {
            central_text.Show(show);
            info_text.Show(show);
        }
    }
    public virtual void ShowPauseOptions()
    {
    }
    /// <summary>
    /// Switches off the Renderer on each text's object.
    /// </summary>
    public virtual void Disable()
    {
        info_text.GetComponent<Renderer>().enabled = false;
        central_text.GetComponent<Renderer>().enabled = false;
    }
}
