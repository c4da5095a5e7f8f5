/*
 * Shows a newspaper ad offering an employee for hire, with the employee's portrait, capitalized
 * type name and a description that depends on level. Initialize decides the OK button's label and
 * whether it can be clicked. HireEmployeeButton then hires the employee, uses up the ad article
 * and closes the window.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class HireEmployeeAdWindow : MonoBehaviour
{
    [SerializeField] private Image employeePortrait;
    private NewspaperAd newspaperAd;
    private Employee employee;
    
    private bool goPremium;

    public void Initialize(NewspaperAd caller, Employee employee)
    {
        newspaperAd = caller;
        this.employee = employee;
        
        goPremium = false;

        string labelText;
        bool isButtonInteractable;

        // The slot check comes first, so with no free slot the label reports too few employee
        // slots even if the type is also at its maximum. The button is enabled, with the hire
        // label, only when both checks pass.
        if (!GameManager.Instance.Game.Shop.HasFreeEmployeeSlot)
        {
            labelText = TextService.InsufficientSomething(TextService.EmployeeSlots());
            isButtonInteractable = false;
        }
        else if (!GameManager.Instance.Game.Shop.EmployeeTypeCanBeHired(this.employee.Type))
        {
            labelText = LocalizationManager.Instance.GetTextByKey("maxReached");
            isButtonInteractable = false;
        }
        else
        {
            labelText = LocalizationManager.Instance.GetTextByKey("startDayAdHireEmployee");
            isButtonInteractable = true;
        }

        GetComponentInChildren<GenericWindow>()
            .InitializeOkCancelWindow(TextService.ReplacePlaceholders(
                    LocalizationManager.Instance.GetTextByKey("startDayAdTitleEmployee"),
                    "emp", TextService.Capitalize(EmployeeTypeMethods.GetName(this.employee.Type))),
                EmployeeTypeMethods.GetDescriptionWithDetails(this.employee.Type, this.employee.Level, "#323232"),
                "HireEmployeeButton", false, isButtonInteractable,
                labelText);

        employeePortrait.sprite =
            AssetBundleManager.Instance.GetEmployeePortraitImage(this.employee.Type, this.employee.Level);
    }

    public void HireEmployeeButton()
    {
        if (goPremium)
        {
            return;
        }

        SoundManager.Instance.PlayHireEmployeeSound();
        GameManager.Instance.Game.HireEmployee(employee);

        // The article is used only after the hire call, and before the window closes.
        newspaperAd.ArticleUsed();

        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }
}
