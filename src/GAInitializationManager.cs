/*
 * Sets the GameAnalytics build to the app version in Awake, before Start initializes the SDK.
 */
using UnityEngine;

public class GAInitializationManager : MonoBehaviour {
	
	void Awake(){
		GameAnalyticsSDK.GameAnalytics.SetBuildAllPlatforms(Application.version);
	}
	
	void Start () {
		GameAnalyticsSDK.GameAnalytics.Initialize ();
	}
}
