// Stand-in for the Unity UI package (UnityEngine.UI): components that only hold their state (text, colour,
// sprite, isOn, value, interactable). Events are not used by the game and are left out.
namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        [field: SerializeField] public virtual Color color { get; set; } = Color.white;

        public RectTransform rectTransform => this.transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [field: SerializeField] public Sprite sprite { get; set; }
    }

    public class Text : MaskableGraphic
    {
        [field: SerializeField] public virtual string text { get; set; } = "";
    }

    public class Selectable : Behaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        [field: SerializeField] public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_Value;

        [field: SerializeField] public float minValue { get; set; }
        [field: SerializeField] public float maxValue { get; set; } = 1f;

        public float value
        {
            get => Mathf.Clamp(this.m_Value, this.minValue, this.maxValue);
            set => this.m_Value = Mathf.Clamp(value, this.minValue, this.maxValue);
        }
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// No clamping here, unlike Unity, whose Scrollbar keeps value and size between 0 and 1.
        /// </summary>
        [field: SerializeField] public float value { get; set; }
        [field: SerializeField] public float size { get; set; } = 0.2f;
    }

    public class ScrollRect : Behaviour
    {
        [field: SerializeField] public bool vertical { get; set; } = true;
    }

    public class GridLayoutGroup : Behaviour
    {
        [field: SerializeField] public int constraintCount { get; set; } = 2;
    }
}
