/*
 * Runs one minigame card in the level selector. Start looks up its child UI by path, and callers
 * then fill the card through SetName, SetNave, BloquearPilas, CargaPilas and the glow, sound and
 * score setters. After GetMegaBrain, ship calls go to the shared MegaBrain_Nave instead of this
 * card's own images. Mostrar_Nave starts a reveal that Update plays out: the tinted ship brightens
 * to white over one second, and one second later it fades out while nave_visible fades in.
 * Pointer_Down and LaunchMinigameInfinite together start infinite mode only when the card has not
 * moved between the two calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

[System.Serializable]
public class Minijuego_Contenedor : MonoBehaviour
{
    // Comun
    public GameManager gameManager;
    // GameObjects
    public LevelSelectorController levelSelector;
    // Datos            
    public string titulo;
    public int gameId;
    public int desbloqueados;
    public bool[] pilasBloqueadas;
    public float[] porcentajeCompletados;
    // Mostrar nave
    public int tipoNave;
    public Animation animacionNave;
    public Vortex vortex;
    public float click_pos_y;
    public string destruction_level = string.Empty;
    public bool sonido_activo;    
    public MegaBrain_Nave MegaBrainNave;
    public bool imMegaBrain;
    // Efectos aparición nave
    public bool fade_to_white;
    public bool mostrando_nave;
    public float init_lerp_time;
    public float lerp_duration;  
    // Nave
    public Text mgName;
    public Text mgNameShadow;    
    public Image nave;
    public Image nave_visible;
    public List<ParticleSystem> particulas_nave;
    // Pilas
    public PilaLevelSelector[] pilas;
    // Infinite Mode                    
    public GameObject inf_button;    
    public Material tintedAlpha;
    public Material tintedAlpha_2;

	public virtual void Awake()
	{
        // The list is created in Awake so PonerParticulas can add to it before Start runs.
        particulas_nave = new List<ParticleSystem>();        
	}
	
	public virtual void Start()
	{
        // Both tints start dark grey and opaque; the reveal brightens tintedAlpha_2 from this
        // value and later resets it back.
        tintedAlpha.color = new Color(0.25f, 0.25f, 0.25f, 1);
        tintedAlpha_2.color = new Color(0.25f, 0.25f, 0.25f, 1);
        // Objetos
        if (GameObject.Find("LevelSelectorController") != null) levelSelector = (LevelSelectorController)GameObject.Find("LevelSelectorController").GetComponent(typeof(LevelSelectorController));
        // Every child path must exist: FindChild returns null for a missing path, and calling
        // GetComponent on that null throws.
        mgName = (Text)transform.FindChild("Titulo Minijuego/Text").GetComponent(typeof(Text));
        mgNameShadow = (Text)transform.FindChild("Titulo Minijuego/Shadow").GetComponent(typeof(Text));		
		animacionNave = (Animation)transform.FindChild("Contenedor Alien").GetComponent(typeof(Animation));
        nave = (Image)transform.FindChild("Contenedor Alien/Nave").GetComponent(typeof(Image));
        nave_visible = (Image)transform.FindChild("Contenedor Alien/Nave_Visible").GetComponent(typeof(Image));       
        //Pilas                     
        porcentajeCompletados = new float[3];
		pilasBloqueadas = new bool[3];
        pilas = new PilaLevelSelector[3];
        pilas[0] = (PilaLevelSelector)transform.FindChild("Pilas/Pila 0").GetComponent(typeof(PilaLevelSelector));
        pilas[1] = (PilaLevelSelector)transform.FindChild("Pilas/Pila 1").GetComponent(typeof(PilaLevelSelector));
        pilas[2] = (PilaLevelSelector)transform.FindChild("Pilas/Pila 2").GetComponent(typeof(PilaLevelSelector));
        // Infinite Mode
        inf_button = transform.FindChild("Infinite Mode Button").gameObject;        
        vortex = (Vortex)transform.FindChild("Infinite Mode Button").GetComponent(typeof(Vortex));
        // Efectos
        fade_to_white = false;
        mostrando_nave = false;
	}
	
	public virtual void Update()
	{
        if (fade_to_white)
        {
            // Color.Lerp clamps t, so the tint stays white once the one second has passed, until
            // the switch below.
            nave.material.color = Color.Lerp(new Color(0.25f, 0.25f, 0.25f, 1), Color.white, (Time.time - init_lerp_time) / lerp_duration);
        }
        if (mostrando_nave)
        {
            // Nave
            nave.material.color = Color.Lerp(Color.white, new Color(0, 0, 0, 0), (Time.time - init_lerp_time) / lerp_duration);
            // Visible alpha climbs from 0 to 1.5 over one second, so it reaches 1 after about 0.67
            // s, which ends the fade early. The tinted ship then still has about a third of its
            // colour left, but it is disabled at that point.
            float alpha = Mathf.Lerp(0, 1.5f, (Time.time - init_lerp_time) / lerp_duration);
            Color c = nave_visible.color;
            c.a = alpha;
            nave_visible.color = c;
            if (nave_visible.color.a >= 1)
            {
                nave.enabled = false;                
                mostrando_nave = false;
                // Restores the grey that the fade-to-white starts from, so the next Mostrar_Nave
                // begins dark again.
                tintedAlpha_2.color = new Color(0.25f, 0.25f, 0.25f, 1);
            }            
        }

        if (fade_to_white)
        {            
            // This fires 1 + 1 = 2 s after Mostrar_Nave. Because the mostrando_nave block already
            // ran this frame, the crossfade starts on the next one.
            if (Time.time >= init_lerp_time + lerp_duration + 1)
            {
                int alpha = 0;
                Color c = nave_visible.color;
                c.a = alpha;
                nave_visible.color = c;
                nave_visible.enabled = true;                
                init_lerp_time = Time.time;
                lerp_duration = 1;
                mostrando_nave = true;
                fade_to_white = false;
            }
        }
	}
    
    public virtual void Mostrar_Nave()
    {
        if (imMegaBrain)
        {
            MegaBrainNave.Mostrar_Nave();
        }
        else
        {
            // The reveal writes its colours into tintedAlpha_2, so that material must be the one
            // assigned here.
            nave.material = tintedAlpha_2;
            init_lerp_time = Time.time;
            lerp_duration = 1;
            fade_to_white = true;
        }         
    }
    
    public virtual void SetName(int minigameId, string minigameName)
    {
        gameId = minigameId;
        titulo = minigameName;                
        mgName.text = minigameName;
        mgNameShadow.text = minigameName;        
        pilas[0].SetMinigame(minigameId, 0);        
        pilas[1].SetMinigame(minigameId, 1);        
        pilas[2].SetMinigame(minigameId, 2);
    }
    
    public virtual void BloquearPilas(bool[] litePilas)
    {
        pilas[0].Bloquear(litePilas[0]);
        pilas[1].Bloquear(litePilas[1]);
        pilas[2].Bloquear(litePilas[2]);
    }
    
    public virtual void BloquearPilas(int idPila, bool bloqueada)
    {
        pilas[idPila].Bloquear(bloqueada);
    }
    
    public virtual void CargaPilas(float[] cargaPilas)
    {
        pilas[0].SetCarga(cargaPilas[0]);
        pilas[1].SetCarga(cargaPilas[1]);
        pilas[2].SetCarga(cargaPilas[2]);
    }
    
    public virtual void CargaPilas(int idPila, float cargaPila)
    {
        pilas[idPila].SetCarga(cargaPila);
    }    
    
    public virtual void SetNave(Sprite sprite, string destruction_level)
    {
        // The level is stored even for MegaBrain, and only "*" changes anything else here.
        this.destruction_level = destruction_level;        
        if (imMegaBrain)
        {            
            MegaBrainNave.SetNave(sprite, destruction_level);
            animacionNave.GetComponent<Animation>().Stop();
        }
        else
        {
            nave.sprite = sprite;            
            nave_visible.sprite = sprite;
            // Starting the floating clip at a random point from 0 to 2 s keeps cards from bobbing
            // in step.
            animacionNave.GetComponent<Animation>()["Alien Flotando"].time = UnityEngine.Random.Range(0f, 2f);
        }        
        // Any other level leaves the button in whatever state it already had.
        if (destruction_level == "*") inf_button.SetActive(true);
    }

    public virtual void PonerParticulas(float x, float y, ParticleSystem ps) // Valores aproximados para anclaje del ParticleSystem
    {
        ps.Stop();
        // The prefab is stopped first, then copied at the origin and rotated 270° about X before
        // being placed under the ship.
        ParticleSystem instance = Instantiate(ps, new Vector3(0, 0, 0), Quaternion.Euler(270, 0, 0)) as ParticleSystem;
        instance.startDelay = UnityEngine.Random.Range(0f, 2);        
        // Passing false keeps the local transform, so (x, y) below is measured in the ship's own
        // space.
        instance.transform.SetParent(nave.rectTransform, false);
        instance.transform.localPosition = new Vector3(x, y, 0);                
        instance.Play();
        particulas_nave.Add(instance);
    }

    public virtual void ResetearParticulas()
    {
        particulas_nave.Clear();        
        // Every child of nave is destroyed, not only the tracked particles. Destroy takes effect
        // at the end of the frame, so childCount stays stable during the loop.
        for (int i = nave.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(nave.transform.GetChild(i).gameObject);
        }
    }

    public virtual void BloquearNave(bool show)
    {
    }
        


    public virtual void SetVisibilidadNave(bool show)
    {        
        if (imMegaBrain)
        {
            MegaBrainNave.SetVisibilidadNave(show);
        }
        else
        {
            if (show)
            {
                // Mostramos la imagen de la nave transparente
                nave_visible.enabled = true;
                nave.enabled = false;
            }
            else
            {
                // Mostramos la imagen de alien tintada
                nave_visible.enabled = false;
                nave.enabled = true;
                nave.material = tintedAlpha;
            }
        }        
    }

    public virtual void SetButtons(int gameId)
    {
        // For example, gameId 4 gives "4-0", "4-1" and "4-2"; suffix 3 is used for infinite mode
        // below.
        pilas[0].minigameStr = gameId + "-" + 0;        
        pilas[1].minigameStr = gameId + "-" + 1;        
        pilas[2].minigameStr = gameId + "-" + 2;        
    }

    public virtual void SetPilasGlow(bool show)
    {
        pilas[0].SetGlow(show);        
        pilas[1].SetGlow(show);        
        pilas[2].SetGlow(show);
    }

    public virtual void SetPilasGlow()
    {
        // Only unlocked pilas glow.
        pilas[0].SetGlow(pilas[0].bloqueada ? false : true);
        pilas[1].SetGlow(pilas[1].bloqueada ? false : true);
        pilas[2].SetGlow(pilas[2].bloqueada ? false : true);                
    }

    public virtual void ActivateButtons(bool mode)
    {
    }

    public virtual void SetVortexScore(int score)
    {
        vortex.text.text = score.ToString();
    }

    public virtual void SetSound(bool on, int estrellas)
    {
        // A repeated call with the same state does nothing, so a sound that is already playing is
        // not restarted.
        if (sonido_activo == true && on == true) return;
        if (sonido_activo == false && on == false) return;

        // Turning sound off only stops this card's sounds and plays nothing new.
        MasterAudio.StopAllSoundsOfTransform(transform);
        sonido_activo = on;
        if (on)
        {
            // Ordinary cards play only when the first pila is unlocked. Values 2 and 3 share one
            // sound, as do 4 and 5, and anything outside 0 to 9 plays nothing.
            if (!imMegaBrain && !pilas[0].bloqueada)
            {
                switch (estrellas)
                {
                    case 0:
                        MasterAudio.PlaySound3DAtTransform("ESTATE_01_LOW", transform);
                        break;
                    case 1:
                        MasterAudio.PlaySound3DAtTransform("ESTATE_02_LOW_CRISTALBREAK", transform);
                        break;
                    case 2:
                        MasterAudio.PlaySound3DAtTransform("ESTATE_03_MEDIUM_SPARKLOW", transform);
                        break;
                    case 3:
                        MasterAudio.PlaySound3DAtTransform("ESTATE_03_MEDIUM_SPARKLOW", transform);
                        break;
                    case 4:
                        MasterAudio.PlaySound3DAtTransform("ESTATE_04_MEDIUM_SPARKHIGH", transform);
                        break;
                    case 5:
                        MasterAudio.PlaySound3DAtTransform("ESTATE_04_MEDIUM_SPARKHIGH", transform);
                        break;
                    case 6:
                        MasterAudio.PlaySound3DAtTransform("ESTATE_05_MEDIUM_SMOKEBUBBLES", transform);
                        break;
                    case 7:
                        MasterAudio.PlaySound3DAtTransform("ESTATE_06_HIGH_SPARKS", transform);
                        break;
                    case 8:
                        MasterAudio.PlaySound3DAtTransform("ESTATE_07_HIGH_SMOKE", transform);
                        break;
                    case 9:
                        MasterAudio.PlaySound3DAtTransform("ESTADO_INFINITO", transform);
                        break;
                }
            }
            // MegaBrain has a sound only for the value 9.
            if (imMegaBrain && estrellas == 9)
            {
                MasterAudio.PlaySound3DAtTransform("ESTADO_INFINITO", transform);
            }
        }
    }

    public virtual void GetMegaBrain()
    {
        // Requires an object named "Nave MegaBrain" in the scene; after this, ship calls on this
        // card go to that object.
        MegaBrainNave = (MegaBrain_Nave)GameObject.Find("Nave MegaBrain").GetComponent(typeof(MegaBrain_Nave));
        imMegaBrain = true;
    }

    // Modo Infinito
    public virtual void Pointer_Down()
    {
        // Records the card's height at press time so LaunchMinigameInfinite can tell a tap from a
        // scroll.
        click_pos_y = transform.position.y;
    }

    public virtual void LaunchMinigameInfinite()
    {
        // The card must be the selector's current minigame and must sit at exactly the recorded
        // height; for example, gameId 7 launches "7-3".
        if (levelSelector != null && levelSelector.minijuego_actual == gameId)
        {
            if (click_pos_y == transform.position.y && levelSelector != null)
            {
                // Infinite Mode
                levelSelector.LaunchMinigame(gameId + "-" + 3);                
            }
        }
    }
}
