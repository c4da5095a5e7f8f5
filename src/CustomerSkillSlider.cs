using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a customer's competence or greed on a -3..3 slider, or the unknown label when the value
/// is hidden (TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE), as CustomerSkillToggle does.
/// </summary>
public class CustomerSkillSlider : MonoBehaviour
{
    private const int MINIMUM_SKILL_VALUE = -3;
    private const int MAXIMUM_SKILL_VALUE = 3;

    [SerializeField] private Image skillIcon;
    [SerializeField] private Slider skillSlider;
    [SerializeField] private TextMeshProUGUI unknownValue;

    private void Start()
    {
        unknownValue.text = TextService.UnkownValue();
    }

    public void Initialize(int skillValue)
    {
        bool isUnknown = skillValue == TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE;
        skillIcon.color = isUnknown ? TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_COLOR : (Color32)Color.white;
        skillSlider.minValue = MINIMUM_SKILL_VALUE;
        skillSlider.maxValue = MAXIMUM_SKILL_VALUE;
        skillSlider.value = isUnknown ? 0 : skillValue;
        skillSlider.gameObject.SetActive(!isUnknown);
        unknownValue.gameObject.SetActive(isUnknown);
    }
}
