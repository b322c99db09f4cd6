// Stand-in for the Unity engine (UnityEngine.UI): widgets keep their values and call their
// listeners; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract partial class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public abstract partial class MaskableGraphic : Graphic { }

    public partial class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public partial class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        float fill = 1f;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public partial class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public partial class Button : Selectable
    {
        public partial class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public partial class Slider : Selectable
    {
        public partial class SliderEvent : UnityEvent<float> { }
        float valueField;
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float value
        {
            get { return valueField; }
            set
            {
                var v = Mathf.Clamp(value, minValue, maxValue);
                if (v == valueField) return;
                valueField = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine
{
    /// <summary>Blank placeholder: sprites have a name and a rect, no pixels.</summary>
    public partial class Sprite : Object
    {
        /// <summary>
        /// Settable here; in Unity a sprite's rect is read-only and fixed when the sprite is
        /// created.
        /// </summary>
        public Rect rect { get; set; }
    }
}
