using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TESTScroller : MonoBehaviour
{
    [SerializeField]
    private Scrollbar scrollbar;
    [SerializeField]
    private TextMeshProUGUI text;
    [SerializeField]
    private bool useShortText = true;

    string shortText = "dsadajd dajsdajsd asdjda dasd asdias dsaikd asdias ";
    string longText = "dsadajd dajsdajsd asdjda dasd asdias dsaikd asdias dsadajd dajsdajsd asdjda dasd asdias dsaikd asdias";
    
    private void Start()
    {
        // The two strings only differ in length; they test whether the scrollbar appears for short
        // and long text.
        this.text.text = (this.useShortText ? this.shortText : this.longText);
        this.scrollbar.value = 0;
        Canvas.ForceUpdateCanvases();

        Debug.Log("this.scrollbar.size: " + this.scrollbar.size);
        // A scrollbar size below 1 means the content is taller than the viewport, so vertical
        // scrolling is enabled only then. The layout is rebuilt first, so the size fits the new text.
        this.GetComponent<ScrollRect>().vertical = this.scrollbar.size < 1;
    }
}
