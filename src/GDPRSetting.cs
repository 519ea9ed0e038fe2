/*
 * Runs the consent-revoke settings panel: agreeing clears stored consent and closes it, going back
 * only closes it, and the link buttons open privacy pages or mail drafts.
 */
using UnityEngine;

public class GDPRSetting : MonoBehaviour
{
    public void BtnAgree() {
        GAManager.Instance.LogDesignEvent("GDPR:AgreeRevoke");
        // With the flag false, GDPRManager shows the consent panel again on the next start.
        UserPrefs.isConsentGiven = false;
        UserPrefs.Save();
        Destroy(gameObject);
    }
    public void BtnBack()
    {
        GAManager.Instance.LogDesignEvent("GDPR:CancelRevoke");
        Destroy(gameObject);
    }
    public void  BtnTapdaqLink()
    {
        Application.OpenURL("http://support.tapdaq.com/frequently-asked-questions/gdpr-faq");
    }
    public void  BtnGALink()
    {
        Application.OpenURL("https://gameanalytics.com/privacy");
    }
    public void EmailTapdaq( )
    {
        Application.OpenURL("mailto:privacy@tapdaq.com");
    }
    public void EmailGA()
    {
        Application.OpenURL("mailto:privacy@gameanalytics.com");
    }
}
