/*
 * Runs the consent panel: accepting passes consent to the GDPR manager and removes the panel, and
 * the policy button opens a privacy page and logs the visit.
 */
using UnityEngine;
using UnityEngine.UI;

public class GDPRConsentConfirmation: MonoBehaviour
{
    bool isClickOnce;

    public void onBtnAccept() {
        
        // The flag drops repeated taps that arrive before Destroy takes effect at the end of the
        // frame.
        if (isClickOnce == false)
        {
            isClickOnce = true;
            
            GDPRManager.Instance.SendUserConsentResponseToTapdaq(true);
            Destroy(this.gameObject);
        }
        
    }
    public void btnPrivacyPolicy()
    {
        if (Application.identifier.Contains("tapfree"))
        {
            Application.OpenURL("https://studio.example/game/privacy/en/");
        }
        else {
            Application.OpenURL("https://docs.google.com/document/d/EXAMPLE_DOCUMENT_ID/pub");
        }
        
        GAManager.Instance.LogDesignEvent("GDPR:Policy");
    }
}
