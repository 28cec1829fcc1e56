/*
 * A level-tile UI component finds its child images, text and animator by name, then shows either
 * an active look or a bloqueada look, fills a carga bar with three star sprites, and asks the
 * LevelSelectorController to start its minigame when tapped. SetCarga and SetCargaAnimada share
 * the ps*_shot flags, so star particles play only for thresholds not yet marked. PilaAnimadaStart
 * must run before SetCargaAnimada, because it fetches the particle systems and clears those flags.
 * Pointer_Down records a y position that LaunchMinigame later checks, and Update blinks the glow
 * image while glowing is set.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]

public class PilaLevelSelector : MonoBehaviour
{
    public GameManager gameManager;
    public LevelSelectorController levelSelector;

    public int minigame_id;
    public int difficulty_level;
    public string minigameStr;
    public bool bloqueada;
    public float carga_val;
    public bool glowing;
    public float click_pos_y;

    public Color textoOnColor;
    public Color textoOffColor;

    public Sprite estrella_on;
    public Sprite estrella_off;
    public Image pila_on_glow;
    public Image pila_on;
    public Image pila_off;
    public Image candado;
    public Image candado_abierto;
    public Animator candado_abierto_anim;
    public Image carga;
    public Image estrella_1;
    public Image estrella_2;
    public Image estrella_3;
    public ParticleSystem estrella_1ps;
    public ParticleSystem estrella_2ps;
    public ParticleSystem estrella_3ps;
    public bool ps1_shot;
    public bool ps2_shot;
    public bool ps3_shot;

    public Text texto;

    public void Awake ()
    {
        // If no object with this name exists, levelSelector keeps its inspector value.
        // LaunchMinigame dereferences it either way.
        if (GameObject.Find ("LevelSelectorController") != null)
            levelSelector = (LevelSelectorController)GameObject.Find ("LevelSelectorController").GetComponent(typeof(LevelSelectorController));
        pila_on_glow = (Image)transform.FindChild("Pila On Glow").GetComponent(typeof(Image));
        pila_on = (Image)transform.FindChild("Pila On").GetComponent(typeof(Image));
        pila_off = (Image)transform.FindChild ("Pila Off").GetComponent (typeof(Image));
        candado = (Image)transform.FindChild ("Candado").GetComponent (typeof(Image));
        candado_abierto = (Image)transform.FindChild ("Candado Abierto").GetComponent (typeof(Image));
        candado_abierto_anim = (Animator)transform.FindChild("Candado Abierto").GetComponent(typeof(Animator));
        // This image stays hidden until Desbloquear turns it on. Bloquear hides it again.
        candado_abierto.enabled = false;
         carga = (Image)transform.FindChild ("Carga").GetComponent (typeof(Image));
        texto = (Text)transform.FindChild("Texto").GetComponent(typeof(Text));
        estrella_1 = (Image)transform.FindChild("Estrella 1").GetComponent(typeof(Image));
        estrella_2 = (Image)transform.FindChild("Estrella 2").GetComponent(typeof(Image));
        estrella_3 = (Image)transform.FindChild ("Estrella 3").GetComponent (typeof(Image));
        
        // These are the text colours for the active and bloqueada states, written as 0–255 channel
        // values scaled into 0–1. Bloquear picks one of them.
        textoOnColor = new Color(170.0f/255.0f, 1, 253.0f/255.0f, 1);
        textoOffColor = new Color(193.0f/255.0f, 180.0f/255.0f, 154.0f/255.0f, 1);
    }
    
    public void Start () 
    { 
        // Start repeats the Awake lookups, except for levelSelector and candado_abierto_anim.
        pila_on_glow = (Image)transform.FindChild("Pila On Glow").GetComponent(typeof(Image));
        pila_on = (Image)transform.FindChild ("Pila On").GetComponent (typeof(Image));
        pila_off = (Image)transform.FindChild ("Pila Off").GetComponent (typeof(Image));
        candado = (Image)transform.FindChild ("Candado").GetComponent (typeof(Image));
        candado_abierto = (Image)transform.FindChild ("Candado Abierto").GetComponent (typeof(Image));
        candado_abierto.enabled = false;
        carga = (Image)transform.FindChild ("Carga").GetComponent (typeof(Image));
        texto = (Text)transform.FindChild("Texto").GetComponent(typeof(Text));
        estrella_1 = (Image)transform.FindChild("Estrella 1").GetComponent(typeof(Image));
        estrella_2 = (Image)transform.FindChild("Estrella 2").GetComponent(typeof(Image));
        estrella_3 = (Image)transform.FindChild ("Estrella 3").GetComponent (typeof(Image));
        
        textoOnColor = new Color(170.0f/255.0f, 1, 253.0f/255.0f, 1);
        textoOffColor = new Color(193.0f/255.0f, 180.0f/255.0f, 154.0f/255.0f, 1);
    }

    public void PilaAnimadaStart()
    {
        // Each particle system is a named child of its star image, so a missing child throws here.
        estrella_1ps = (ParticleSystem)((Transform)estrella_1.GetComponent(typeof(Transform))).FindChild("Star_appearing_1").GetComponent(typeof(ParticleSystem));
        estrella_2ps = (ParticleSystem)((Transform)estrella_2.GetComponent(typeof(Transform))).FindChild("Star_appearing_2").GetComponent(typeof(ParticleSystem));
        estrella_3ps = (ParticleSystem)((Transform)estrella_3.GetComponent(typeof(Transform))).FindChild("Star_appearing_3").GetComponent(typeof(ParticleSystem));
        // After this reset, calling SetCarga with the carga already reached marks those
        // thresholds, so a following SetCargaAnimada plays effects only for newly crossed ones.
        ps1_shot = false;
        ps2_shot = false;
        ps3_shot = false;
    }
    
    public void Update () 
    {
    // Time.time*10 mod 6 gives a 0.6 s cycle that is on for 0.3 s. For example, t=0.35 gives 3.5,
    // which is on; t=0.65 gives 0.5, which is off. Clearing glowing does not hide the image;
    // SetGlow(false) does that.
    if (glowing == true)
        pila_on_glow.enabled = ((Time.time*10)%6 > 3) ? true : false; 
    }

    public virtual void SetMinigame(int id, int difficulty)
    {
        minigame_id = id;
        difficulty_level = difficulty;
        // The label shows 1-based values, so id 2 and difficulty 0 display as "3·1".
        this.texto.text = (id + 1)+"·"+(difficulty + 1);
    }

    public virtual void Bloquear(bool bloqueo)
    {
        // The glow is forced off only when locking. When unlocking, SetGlow and Update decide it.
        if (bloqueo == true)
            pila_on_glow.enabled = false;
        pila_on.enabled = (bloqueo) ? false : true;
        carga.enabled = (bloqueo)? false : true;
        estrella_1.enabled = (bloqueo)? false : true;
        estrella_2.enabled = (bloqueo)? false : true;
        estrella_3.enabled = (bloqueo)? false : true;
        
        pila_off.enabled = (bloqueo) ? true : false;
        candado.enabled = (bloqueo) ? true : false;
        candado_abierto.enabled = false;

        // This colour has full alpha, which overrides any alpha set earlier by SetAlpha.
        texto.color = (bloqueo == false) ? textoOnColor : textoOffColor;
        bloqueada = bloqueo;
    }
    
    public virtual void Desbloquear ()
    {
        MasterAudio.PlaySound("SFX_PADLOCK_UNLOCK_02");
        // Bloquear(false) must run first so that it re-enables carga and the stars. SetCarga(0)
        // then empties the fill and turns every star off, and after that candado is swapped for
        // the animated image.
        Bloquear(false);
        SetCarga(0f);
        candado.enabled = false;
        candado_abierto.enabled = true;
        candado_abierto_anim.SetBool("desbloquear", true);
        SetGlow (false);
    }

    public virtual void SetCarga(float carga) 
    {
        this.carga.fillAmount = carga;
        estrella_1.sprite = (carga < 0.5f) ? estrella_off : estrella_on;
        estrella_2.sprite = (carga < 0.75f) ? estrella_off : estrella_on;
        estrella_3.sprite = (carga < 1.0f) ? estrella_off : estrella_on;
        // These lines only set the flags and never clear them, so a later lower carga leaves them
        // true.
        if (carga >= 0.5f)
            ps1_shot = true;
        if (carga >= 0.75f)
            ps2_shot = true;
        if (carga >= 1.0f)
            ps3_shot = true;
        
        carga_val = carga;

    }
    
    public virtual void SetCargaAnimada(float carga) 
    {
        // Each effect plays at most once per PilaAnimadaStart reset. A jump from 0 to 1 in one
        // call plays all three.
        if (carga >= 0.5f && !ps1_shot)
        {
            ps1_shot = true;
            estrella_1ps.Play(); MasterAudio.PlaySound("SFX_STAR");
        }
        if (carga >= 0.75f && !ps2_shot)
        {
            ps2_shot = true;
            estrella_2ps.Play(); MasterAudio.PlaySound("SFX_STAR");
        }
        if (carga >= 1.0f && !ps3_shot)
        {
            ps3_shot = true;
            estrella_3ps.Play(); MasterAudio.PlaySound("SFX_STAR");
        }
        // SetCarga runs after the checks, because it would otherwise set the flags and suppress
        // the effects.
        SetCarga (carga);
    }

    public virtual void SetGlow (bool show)
    {
        // Hiding takes effect at once. Showing only sets glowing, and Update then turns the image
        // on during the next on-phase of the blink.
        if (!show)
            pila_on_glow.enabled = show;
        glowing = show;
    }

    public virtual void Pointer_Down ()
    {
        // LaunchMinigame compares this recorded y with the tile's y at launch time, so a tile that
        // has moved does not launch.
        click_pos_y = transform.position.y;
    }

    public virtual void LaunchMinigame () 
    {   
        // Minigame ids 5 and above need payed_version 2 or more. Otherwise the purchase prompt
        // shows, even for a bloqueada tile.
        if (minigame_id >= 5 && SaveGame_Manager.sg.payed_version < 2)
            levelSelector.ShowBuyMinigamesInApp();
        else
        {
        // The minigame starts only when this tile is not bloqueada and is the selector's current
        // minigame.
        if (!bloqueada && levelSelector.minijuego_actual == minigame_id)
        {
            // The tile must be within ±0.11 units of where it was pressed. For example, pressed at
            // y=1.00 and now at 1.05 launches; now at 1.20 does not.
            if (click_pos_y < transform.position.y + 0.11f)
            {
                if (click_pos_y > transform.position.y - 0.11f)
                {
                    Debug.Log(minigameStr+" "+minigame_id);
                    levelSelector.LaunchMinigame(minigameStr);
                }
            }
        }
        }
    }

    public virtual void Show (bool show) 
    {
        // Deactivating the object also stops Update, so the glow blinking pauses while it is
        // hidden.
        gameObject.SetActive (show);
    }
    
    public virtual void SetAlpha (float a) 
    {
        // Each element keeps its RGB and gets the same alpha a, including candado_abierto and the
        // glow even while they are disabled.
        pila_on_glow.color = new Color (pila_on_glow.color.r, pila_on_glow.color.g, pila_on_glow.color.b, a);
        pila_on.color = new Color (pila_on.color.r, pila_on.color.g, pila_on.color.b, a);
        pila_off.color = new Color (pila_off.color.r, pila_off.color.g, pila_off.color.b, a);
        candado.color = new Color (candado.color.r, candado.color.g, candado.color.b, a);
        candado_abierto.color = new Color (candado_abierto.color.r, candado_abierto.color.g, candado_abierto.color.b, a);
        carga.color = new Color (carga.color.r, carga.color.g, carga.color.b, a);
        texto.color = new Color (texto.color.r, texto.color.g, texto.color.b, a);
        estrella_1.color = new Color (estrella_1.color.r, estrella_1.color.g, estrella_1.color.b, a);
        estrella_2.color = new Color (estrella_2.color.r, estrella_2.color.g, estrella_2.color.b, a);
        estrella_3.color = new Color (estrella_3.color.r, estrella_3.color.g, estrella_3.color.b, a);
    }
}
