/*
 * Fills the customer scan screen. It plays the scan sound, shows the customer portrait and titles,
 * and sets two sliders and two toggles for competence, greed, impatient and collector. Any skill
 * that is not in the customer's VisibleSkillList is passed on as UNKNOWN_CUSTOMER_SKILL_VALUE and
 * also sets a flag that shows a message naming the insight skill, except for ENCOUNTER customers.
 * The info buttons open generic help windows for the whole screen or for a single skill.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Localization;

public class TabletScanCustomer : MonoBehaviour
{
    [SerializeField] private CustomerAsset customerAsset;
    [SerializeField] private TextMeshProUGUI customerName;
    [SerializeField] private TextMeshProUGUI customerType;
    [SerializeField] private CustomerSkillSlider competenceSkillSlider;
    [SerializeField] private CustomerSkillSlider greedSkillSlider;
    [SerializeField] private GreedSkillSliderCurrencyIcon greedSkillSliderCurrency;
    [SerializeField] private CustomerSkillToggle impatientSkillToggle;
    [SerializeField] private CustomerSkillToggle collectorSkillToggle;
    [SerializeField] private TextMeshProUGUI traitsMissingText;

    /// <summary>
    /// Public colour for showing a skill that is not visible: white at alpha 80 out of 255.
    /// </summary>
    public static readonly Color32 UNKNOWN_CUSTOMER_SKILL_COLOR = new Color32(255, 255, 255, 80);
    /// <summary>
    /// Sentinel passed to the slider and toggle widgets in place of a real skill value when the
    /// skill is hidden; it is detected by equality.
    /// </summary>
    public static readonly int UNKNOWN_CUSTOMER_SKILL_VALUE=666;

    public void Initialize (Customer customer)
    {
        SoundManager.Instance.PlayScanCustomerSound();
        
        customerAsset.Initialize(customer);
        // Becomes true if at least one of the four skills is hidden.
        bool missingTraitsMessage = false;
        
        customerName.text = customer.GetScanTitle();
        customerType.text = customer.GetScanSubtitle();

        int skillValue = GetCustomerSkillValue(customer, CustomerSkill.COMPETENCE);
        if (skillValue == UNKNOWN_CUSTOMER_SKILL_VALUE) missingTraitsMessage = true;
        competenceSkillSlider.Initialize(skillValue);

        skillValue = GetCustomerSkillValue(customer, CustomerSkill.GREED);
        if (skillValue == UNKNOWN_CUSTOMER_SKILL_VALUE) missingTraitsMessage = true;
        greedSkillSlider.Initialize(skillValue);
        // The currency icon's state depends on whether the greed value is known.
        greedSkillSliderCurrency.Initialize(skillValue!=UNKNOWN_CUSTOMER_SKILL_VALUE);

        skillValue = GetCustomerSkillValue(customer, CustomerSkill.IMPATIENT);
        if (skillValue == UNKNOWN_CUSTOMER_SKILL_VALUE) missingTraitsMessage = true;
        impatientSkillToggle.Initialize(skillValue);

        skillValue = GetCustomerSkillValue(customer, CustomerSkill.COLLECTOR);
        if (skillValue == UNKNOWN_CUSTOMER_SKILL_VALUE) missingTraitsMessage = true;
        collectorSkillToggle.Initialize(skillValue);

        // Empty when all four skills are visible or the customer is an ENCOUNTER; otherwise the
        // localized text, with its "insight" placeholder replaced by the insight skill name in
        // green.
        traitsMissingText.text = missingTraitsMessage && customer.Type!=CustomerType.ENCOUNTER ? 
            TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("customerScanTraitsMissing"),"insight"
                ,TextService.ColoredText(TextService.GREEN_TEXT_COLOR,LocalizationManager.Instance.GetTextByKey("playerSkillInsight"))) : "";
    }

    private int GetCustomerSkillValue(Customer customer, CustomerSkill skill)
    {
        // Hidden skills never reach GetSkillValue; the sentinel is returned for them instead.
        return customer.VisibleSkillList.Contains(skill) ? customer.GetSkillValue(skill) : UNKNOWN_CUSTOMER_SKILL_VALUE;
    }

    public void InfoButton()
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(
            LocalizationManager.Instance.GetTextByKey("scanCustomerInfoTitle")
            ,TextService.GetCustomerAttributesInfoDescription());
    }

    /// <summary>
    /// Shared by the four info buttons; the title is the skill name in green and the body is its
    /// description.
    /// </summary>
    private void CustomerSkillButton(CustomerSkill skill)
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(
            TextService.ColoredText(TextService.GREEN_TEXT_COLOR,CustomerSkillMethods.GetName(skill))
            ,CustomerSkillMethods.GetDescription(skill));
    }
    
    public void CompetenceInfoButton()
    {
        CustomerSkillButton(CustomerSkill.COMPETENCE);
    }
    
    public void GreedInfoButton()
    {
        CustomerSkillButton(CustomerSkill.GREED);
    }
    
    public void CollectorInfoButton()
    {
        CustomerSkillButton(CustomerSkill.COLLECTOR);
    }
    
    public void ImpatientInfoButton()
    {
        CustomerSkillButton(CustomerSkill.IMPATIENT);
    }
}
