/*
 * Stores the analytics consent value given by the pressed button, then closes the window.
 */
using UnityEngine;

public class GDPRWindow : MonoBehaviour
{
    public void ConsentButton(bool consentValue)
    {
        OptionsService.AnalyticsConsent = consentValue;
        transform.GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }
}
