/*
 * Loads saved preferences at startup. If consent was stored before, it starts ads at once;
 * otherwise it shows the consent panel from Resources. Accepting later saves consent and starts
 * ads with the user's response.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class GDPRManager:SingeltonBase<GDPRManager> 
{
	[HideInInspector]
	bool isInternetAvailable;

	TapdaqManager mgr; 
	void Start()
	{
		DontDestroyOnLoad(gameObject);
		// DontDestroyOnLoad runs first, so a copy kept from an earlier scene pushes the count past
		// one and this newer copy removes itself.
		if (FindObjectsOfType<GDPRManager>().Length > 1) {
			Destroy(gameObject);
			return;
		}
		UserPrefs.Load();
		GameManager.Instance.isPrefLoaded = true;
		if (UserPrefs.isConsentGiven)
		{
			if (FindObjectOfType<TapdaqUIManager>())
			{
				Debug.Log("Initialize Tapdaq from start");
				FindObjectOfType<TapdaqUIManager>().InitializeTapdaq(true);
			}

		}
		else {
			DisplayConsentPanel();
		}
		mgr=SingeltonBase<TapdaqManager> .Instance;
	}



	void DisplayConsentPanel()
	{
		Instantiate(Resources.Load("GDPRConsentConfirmation"));
		GAManager.Instance.LogDesignEvent("GDPR:PanelShow");
		Debug.Log("Display Consent Panel");
	}
	public void SendUserConsentResponseToTapdaq(bool userConsentResponse)
	{
		// Consent is marked as given whatever the response is, so the panel is not shown on the
		// next start.
		UserPrefs.isConsentGiven = true;
		UserPrefs.Save();
		if (FindObjectOfType<TapdaqUIManager>())
		{
			FindObjectOfType<TapdaqUIManager>().InitializeTapdaq(userConsentResponse);
		}
		GAManager.Instance.LogDesignEvent("GDPR:Accept");
	}
}
