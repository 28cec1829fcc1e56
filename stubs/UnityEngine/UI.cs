// Stand-in for Unity's engine: the uGUI components (UnityEngine.UI Graphic/Image/Text/Selectable/Button/Toggle, EventSystems.UIBehaviour).
using System;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UnityEngine.EventSystems.UIBehaviour
    {
        static Material defaultMaterial;
        public Color color { get; set; } = Color.white;
        Material assignedMaterial;

        public Material material
        {
            get
            {
                if (assignedMaterial != null) return assignedMaterial;
                if (defaultMaterial == null)
                {
                    defaultMaterial = new Material();
                    defaultMaterial.name = "Default UI Material";
                }
                return defaultMaterial;
            }
            set { assignedMaterial = value; }
        }

        public RectTransform rectTransform
        {
            get
            {
                RectTransform rt = transform as RectTransform;
                return rt ?? gameObject.AddComponent<RectTransform>();
            }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Text : MaskableGraphic
    {
        public const float LineHeight = 20f;
        public string text { get; set; } = "";

        public float preferredHeight
        {
            get
            {
                if (string.IsNullOrEmpty(text)) return 0f;
                return LineHeight * text.Split('\n').Length;
            }
        }
    }

    public class Selectable : UnityEngine.EventSystems.UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// Setting isOn here fires nothing, unlike Unity's Toggle, whose isOn setter invokes
        /// onValueChanged; in this stub only Press calls it.
        /// </summary>
        public bool isOn { get; set; }
        // What the scene wires to the toggle's change (Unity's onValueChanged).
        public Action<bool> onValueChanged;

        // What a tap on the toggle does; the host sends it as `send OBJECT Press`.
        public void Press()
        {
            isOn = !isOn;
            if (onValueChanged != null) onValueChanged(isOn);
        }
    }
}
