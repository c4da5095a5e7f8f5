// Stand-in for TextMeshPro (TMPro): text components that only hold their text and colour.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        [field: SerializeField] public virtual string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        [field: SerializeField] public string text { get; set; } = "";
    }
}
