/*
 * Drives the MegaBrain ship's images. Mostrar_Nave arms a reveal that Update then plays out, while
 * SetNave, SetVisibilidadNave and ShowMegaBrain switch sprites, materials, the core object and the
 * lights flag directly. The reveal is a three-second wait followed by a one-second fade of ship
 * and cockpit from white to transparent, with its state held in fade_to_white, mostrando_nave,
 * init_lerp_time and lerp_duration.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public partial class MegaBrain_Nave : MonoBehaviour
{
    
    public int tipoNave;
    public Animation animacionNave;
    public bool fade_to_white;
    public bool mostrando_nave;
    public float init_lerp_time;
    public float lerp_duration;  
    public Image nave;
    public Image carlinga;
    public Image luces_1;
    public Image luces_2;
    public Image luces_3;
    public float delay_luces = 0.5f;
    public bool luces_on = true;
    public GameObject nucleo;
    public Array particulas_nave;
    public Material tintedAlpha;
    
	public virtual void Start()
	{
        // Sets the dark grey, opaque tint that SetVisibilidadNave applies when hiding the ship.
        tintedAlpha.color = new Color(0.25f, 0.25f, 0.25f, 1);       
        fade_to_white = false;
        mostrando_nave = false;        
        EncenderLuces();        
        particulas_nave = new Array();
	}
	
	public virtual void Update()
	{        
        if (mostrando_nave)
        {
            // Nave
            nave.material.color = Color.Lerp(Color.white, new Color(0, 0, 0, 0), (Time.time - init_lerp_time) / lerp_duration);
            carlinga.material.color = Color.Lerp(Color.white, new Color(0, 0, 0, 0), (Time.time - init_lerp_time) / lerp_duration);
            
            // Alpha runs from 1 to 0 over one second, so it drops below 0.2 after 0.8 s; nulling
            // the materials returns both images to their default material.
            if (nave.material.color.a < 0.2f)
            {                
                mostrando_nave = false;
                fade_to_white = false;                
                nave.material = null;
                carlinga.material = null;                
            }
        }

        if (fade_to_white)
        {            
            // This fires 2 + 1 = 3 s after Mostrar_Nave. The fade above starts on the next frame,
            // because that block has already run this frame.
            if (Time.time >= init_lerp_time + lerp_duration + 1)
            {
                init_lerp_time = Time.time;
                lerp_duration = 1;
                mostrando_nave = true;                
            }
        }
	}
    
    public virtual void Mostrar_Nave()
    {         
        
        init_lerp_time = Time.time;
        lerp_duration = 2;
        fade_to_white = true;

        luces_on = true;
        Invoke("EncenderLuces", 3);
    }

    public virtual void SetNave(Sprite sprite, string destruction_level)
    {
        // "B" and "C" both show the core, as first sibling (drawn beneath the other children) or
        // last (drawn above them). "*" hides the whole ship, and any other value leaves the core
        // unchanged.
        if (destruction_level == "B")
        {
            nucleo.transform.SetAsFirstSibling();
            nucleo.SetActive(true);
        }
        if (destruction_level == "C")
        {
            nucleo.transform.SetAsLastSibling();
            nucleo.SetActive(true);
        }
        if (destruction_level == "*")
        {
            ShowMegaBrain(false);
            nucleo.SetActive(false);
        }
        carlinga.sprite = sprite;
    }

    public virtual void MostrarNucleo(bool show)
    {
        nucleo.SetActive(true);
    }

    /// <summary>
    /// Showing schedules EncenderLuces four seconds later, while hiding calls it at once with
    /// luces_on false.
    /// </summary>
    public virtual void SetVisibilidadNave(bool show)
    {
        if (show)
        {
            // Mostramos la imagen de la nave transparente             
            nave.material = null;
            carlinga.material = null;
            luces_on = true;
            Invoke("EncenderLuces", 4);              
        }
        else
        {
            // Mostramos la imagen de alien tintada             
            nave.material = tintedAlpha;
            carlinga.material = tintedAlpha;
            luces_on = false;
            EncenderLuces();           
        }
    }

    public virtual void ShowMegaBrain(bool show)
    {
        nave.enabled = show;
        carlinga.enabled = show;
        luces_on = show;
        nucleo.SetActive(show);
    }
}
