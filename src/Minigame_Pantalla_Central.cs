/*
 * Lays out and drives eight icon slots and two texts on a central minigame screen. Awake starts
 * every element, gathers the eight icon fields into images, clears the icons' material and unflips
 * them; FlipAll and FlipIcon read images, so they depend on Awake having run. Layouts place icons
 * purely by RectTransform anchors, as fractions of the parent rect, with offsets zeroed so each
 * icon fills its anchor box exactly and scales with the parent. InitIconsPosition covers counts 1
 * to 4 and InitIconsPositionSimon covers 4, 6 and 8; any other count leaves anchors as they were.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class Minigame_Pantalla_Central : MonoBehaviour
{
    public float screen_width;
    public float screen_height;
    public float height;
    public float width;
    public float camera_aspect;
    public int num_icons;
    /// <summary>
    /// The eight slots are addressed by these fields everywhere except FlipAll and FlipIcon, which
    /// go through images.
    /// </summary>
    public Fadeable_Icon image1;
    public Fadeable_Icon image2;
    public Fadeable_Icon image3;
    public Fadeable_Icon image4;
    public Fadeable_Icon image5;
    public Fadeable_Icon image6;
    public Fadeable_Icon image7;
    public Fadeable_Icon image8;
    /// <summary>
    /// Filled in Awake from image1 to image8 in that order, so images[0] is image1; it stays null
    /// until Awake runs.
    /// </summary>
    public Fadeable_Icon[] images;
    public Fadeable_Text text_central;
    public Fadeable_Text text_abajo;
    public Minigame_Pantalla_Central() { }
    /// <summary>
    /// Order matters: images must be built before FlipAll, which indexes it. SetMaterial(null)
    /// hands null to every icon, while the two texts are started but get no material or flip call.
    /// </summary>
    public virtual void Awake()
    {
        image1.Start();
        image2.Start();
        image3.Start();
        image4.Start();
        image5.Start();
        image6.Start();
        image7.Start();
        image8.Start();
        images = new Fadeable_Icon[8] { image1, image2, image3, image4, image5, image6, image7, image8 };
        text_central.Start();
        text_abajo.Start();
        SetMaterial(null);
        FlipAll(false);
    }
    public virtual void Update()
    {
    }
    public virtual void InitUI()
    {
    }
    /// <summary>
    /// Each icon is started again before its anchors are set. Only icons 1 to num_iconos are moved;
    /// the rest keep whatever anchors they had, including ones from InitIconsPositionSimon. Worked
    /// cases: 1 gives a 0.5 by 0.5 box spanning x 0.25 to 0.75, and 2 gives two 0.4 squares at x
    /// 0.05 to 0.45 and 0.55 to 0.95 on the 0.4 to 0.8 band, leaving a 0.1 gap centred on 0.5.
    /// </summary>
    public virtual void InitIconsPosition(int num_iconos)
    {
        image1.Start();
        image2.Start();
        image3.Start();
        image4.Start();
        image5.Start();
        image6.Start();
        image7.Start();
        image8.Start();
        if (num_iconos == 1)
        {
            image1.GetComponent<RectTransform>().anchorMin = new Vector2(0.25f, 0.35f);
            image1.GetComponent<RectTransform>().anchorMax = new Vector2(0.75f, 0.85f);
            image1.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image1.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        }
        if (num_iconos == 2)
        {
            image1.GetComponent<RectTransform>().anchorMin = new Vector2(0.05f, 0.4f);
            image1.GetComponent<RectTransform>().anchorMax = new Vector2(0.45f, 0.8f);
            image1.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image1.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image2.GetComponent<RectTransform>().anchorMin = new Vector2(0.55f, 0.4f);
            image2.GetComponent<RectTransform>().anchorMax = new Vector2(0.95f, 0.8f);
            image2.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image2.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        }
        // Two icons on top, with the third centred below: x 0.3 to 0.7 has width 0.4 and midpoint
        // 0.5.
        if (num_iconos == 3)
        {
            image1.GetComponent<RectTransform>().anchorMin = new Vector2(0.05f, 0.6f);
            image1.GetComponent<RectTransform>().anchorMax = new Vector2(0.45f, 1.0f);
            image1.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image1.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image2.GetComponent<RectTransform>().anchorMin = new Vector2(0.55f, 0.6f);
            image2.GetComponent<RectTransform>().anchorMax = new Vector2(0.95f, 1.0f);
            image2.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image2.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image3.GetComponent<RectTransform>().anchorMin = new Vector2(0.3f, 0.17f);
            image3.GetComponent<RectTransform>().anchorMax = new Vector2(0.7f, 0.57f);
            image3.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image3.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        }
        // A 2 by 2 grid of 0.4 cells; the lower row sits at 0.17 to 0.57, leaving 0.03 between it
        // and the top row.
        if (num_iconos == 4)
        {
            image1.GetComponent<RectTransform>().anchorMin = new Vector2(0.05f, 0.6f);
            image1.GetComponent<RectTransform>().anchorMax = new Vector2(0.45f, 1.0f);
            image1.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image1.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image2.GetComponent<RectTransform>().anchorMin = new Vector2(0.55f, 0.6f);
            image2.GetComponent<RectTransform>().anchorMax = new Vector2(0.95f, 1.0f);
            image2.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image2.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image3.GetComponent<RectTransform>().anchorMin = new Vector2(0.05f, 0.17f);
            image3.GetComponent<RectTransform>().anchorMax = new Vector2(0.45f, 0.57f);
            image3.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image3.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image4.GetComponent<RectTransform>().anchorMin = new Vector2(0.55f, 0.17f);
            image4.GetComponent<RectTransform>().anchorMax = new Vector2(0.95f, 0.57f);
            image4.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image4.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        }
    }
    /// <summary>
    /// Unlike InitIconsPosition, this does not restart the icons before moving them, and counts
    /// other than 4, 6 and 8 change nothing.
    /// </summary>
    public virtual void InitIconsPositionSimon(int num_iconos)
    {
        // The same 2 by 2 grid as InitIconsPosition uses for 4, but the lower row runs from 0.0 to
        // 0.4, leaving a 0.2 gap between rows.
        if (num_iconos == 4)
        {
            image1.GetComponent<RectTransform>().anchorMin = new Vector2(0.05f, 0.6f);
            image1.GetComponent<RectTransform>().anchorMax = new Vector2(0.45f, 1.0f);
            image1.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image1.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image2.GetComponent<RectTransform>().anchorMin = new Vector2(0.55f, 0.6f);
            image2.GetComponent<RectTransform>().anchorMax = new Vector2(0.95f, 1.0f);
            image2.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image2.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image3.GetComponent<RectTransform>().anchorMin = new Vector2(0.05f, 0.0f);
            image3.GetComponent<RectTransform>().anchorMax = new Vector2(0.45f, 0.4f);
            image3.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image3.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image4.GetComponent<RectTransform>().anchorMin = new Vector2(0.55f, 0.0f);
            image4.GetComponent<RectTransform>().anchorMax = new Vector2(0.95f, 0.4f);
            image4.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image4.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        }
        // Six 0.3 cells in a ring: two on top at x 0.15 to 0.45 and 0.55 to 0.85, two flush to the
        // left and right edges across the middle band 0.35 to 0.65, and two at the bottom
        // mirroring the top.
        if (num_iconos == 6)
        {
            image1.GetComponent<RectTransform>().anchorMin = new Vector2(0.15f, 0.7f);
            image1.GetComponent<RectTransform>().anchorMax = new Vector2(0.45f, 1.0f);
            image1.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image1.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image2.GetComponent<RectTransform>().anchorMin = new Vector2(0.55f, 0.7f);
            image2.GetComponent<RectTransform>().anchorMax = new Vector2(0.85f, 1.0f);
            image2.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image2.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image3.GetComponent<RectTransform>().anchorMin = new Vector2(0.0f, 0.35f);
            image3.GetComponent<RectTransform>().anchorMax = new Vector2(0.3f, 0.65f);
            image3.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image3.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image4.GetComponent<RectTransform>().anchorMin = new Vector2(0.7f, 0.35f);
            image4.GetComponent<RectTransform>().anchorMax = new Vector2(1.0f, 0.65f);
            image4.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image4.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image5.GetComponent<RectTransform>().anchorMin = new Vector2(0.15f, 0.0f);
            image5.GetComponent<RectTransform>().anchorMax = new Vector2(0.45f, 0.3f);
            image5.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image5.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image6.GetComponent<RectTransform>().anchorMin = new Vector2(0.55f, 0.0f);
            image6.GetComponent<RectTransform>().anchorMax = new Vector2(0.85f, 0.3f);
            image6.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image6.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        }
        // Eight 0.25 cells in a ring: pairs on top and bottom at x 0.225 to 0.475 and 0.525 to
        // 0.775, a 0.05 gap centred on 0.5, and pairs flush to the left and right edges at y 0.525
        // to 0.775 and 0.225 to 0.475, mirroring the x ranges.
        if (num_iconos == 8)
        {
            image1.GetComponent<RectTransform>().anchorMin = new Vector2(0.225f, 0.75f);
            image1.GetComponent<RectTransform>().anchorMax = new Vector2(0.475f, 1.0f);
            image1.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image1.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image2.GetComponent<RectTransform>().anchorMin = new Vector2(0.525f, 0.75f);
            image2.GetComponent<RectTransform>().anchorMax = new Vector2(0.775f, 1.0f);
            image2.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image2.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image3.GetComponent<RectTransform>().anchorMin = new Vector2(0.0f, 0.525f);
            image3.GetComponent<RectTransform>().anchorMax = new Vector2(0.25f, 0.775f);
            image3.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image3.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image4.GetComponent<RectTransform>().anchorMin = new Vector2(0.75f, 0.525f);
            image4.GetComponent<RectTransform>().anchorMax = new Vector2(1.0f, 0.775f);
            image4.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image4.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image5.GetComponent<RectTransform>().anchorMin = new Vector2(0.0f, 0.225f);
            image5.GetComponent<RectTransform>().anchorMax = new Vector2(0.25f, 0.475f);
            image5.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image5.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image6.GetComponent<RectTransform>().anchorMin = new Vector2(0.75f, 0.225f);
            image6.GetComponent<RectTransform>().anchorMax = new Vector2(1.0f, 0.475f);
            image6.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image6.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image7.GetComponent<RectTransform>().anchorMin = new Vector2(0.225f, 0.0f);
            image7.GetComponent<RectTransform>().anchorMax = new Vector2(0.475f, 0.25f);
            image7.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image7.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            image8.GetComponent<RectTransform>().anchorMin = new Vector2(0.525f, 0.0f);
            image8.GetComponent<RectTransform>().anchorMax = new Vector2(0.775f, 0.25f);
            image8.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            image8.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        }
    }
    /// <summary>
    /// Icon n receives ic[n - 1] for n up to numImages, capped at eight, so ic needs at least
    /// min(numImages, 8) entries; zero or negative shows nothing. With initPosition, only counts 1
    /// to 4 are repositioned here, so for 5 to 8 the icons keep the anchors they already had, such
    /// as from InitIconsPositionSimon. Icons past numImages are not called.
    /// </summary>
    public virtual void ShowIcons(Sprite[] ic, int numImages, bool initPosition)
    {
        if (initPosition)
            InitIconsPosition(numImages);
        if (numImages >= 1)
            image1.ShowIcon(ic[0]);
        if (numImages >= 2)
            image2.ShowIcon(ic[1]);
        if (numImages >= 3)
            image3.ShowIcon(ic[2]);
        if (numImages >= 4)
            image4.ShowIcon(ic[3]);
        if (numImages >= 5)
            image5.ShowIcon(ic[4]);
        if (numImages >= 6)
            image6.ShowIcon(ic[5]);
        if (numImages >= 7)
            image7.ShowIcon(ic[6]);
        if (numImages >= 8)
            image8.ShowIcon(ic[7]);
    }
    /// <summary>
    /// image1 is toggled for any numImages, even zero; the others only up to numImages, and icons
    /// past it are not called.
    /// </summary>
    public virtual void ShowIcons(bool show, int numImages)
    {
        image1.Show(show);
        if (numImages >= 2)
            image2.Show(show);
        if (numImages >= 3)
            image3.Show(show);
        if (numImages >= 4)
            image4.Show(show);
        if (numImages >= 5)
            image5.Show(show);
        if (numImages >= 6)
            image6.Show(show);
        if (numImages >= 7)
            image7.Show(show);
        if (numImages >= 8)
            image8.Show(show);
    }
    /// <summary>
    /// Unlike ShowIcons, this reaches all eight icons and both texts regardless of how many are in
    /// use.
    /// </summary>
    public virtual void Show(bool show)
    {
        image1.Show(show);
        image2.Show(show);
        image3.Show(show);
        image4.Show(show);
        image5.Show(show);
        image6.Show(show);
        image7.Show(show);
        image8.Show(show);
        text_central.Show(show);
        text_abajo.Show(show);
    }
    /// <summary>
    /// Only the eight icons receive the material; text_central and text_abajo get no call.
    /// </summary>
    public virtual void SetMaterial(Material mat)
    {
        image1.SetMaterial(mat);
        image2.SetMaterial(mat);
        image3.SetMaterial(mat);
        image4.SetMaterial(mat);
        image5.SetMaterial(mat);
        image6.SetMaterial(mat);
        image7.SetMaterial(mat);
        image8.SetMaterial(mat);
    }
    /// <summary>
    /// Goes through images rather than the fields, so calling it before Awake has built the array
    /// throws NullReferenceException.
    /// </summary>
    public virtual void FlipAll(bool flip)
    {
        images[0].Flip(flip);
        images[1].Flip(flip);
        images[2].Flip(flip);
        images[3].Flip(flip);
        images[4].Flip(flip);
        images[5].Flip(flip);
        images[6].Flip(flip);
        images[7].Flip(flip);
    }
    /// <summary>
    /// id is zero-based, with images[0] being image1; anything outside 0 to 7 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public virtual void FlipIcon(int id, bool flip) => images[id].Flip(flip);
}
