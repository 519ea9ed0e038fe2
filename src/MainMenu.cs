/*
 * Runs the main menu screen. On start it schedules the menu music after the prefs load delay and
 * shows or hides the battle mode lock overlay once preferences are available. It goes straight to
 * campaign mode when an episode is unlocked. OnButtonPress maps a string ID to a popup, an
 * external page or a game mode; a mode choice sets GameManager's current mode, opens the next menu
 * and destroys this menu object. The Share button moves the two share tweens forward and back,
 * using a flag to track which way they last went.
 */
using UnityEngine;
using UnityEngine.UI;
using BeatEmUpTemplate;

public class MainMenu : MonoBehaviour
{
    public ITweenMagic facebookITween;
    public ITweenMagic twitterITween;
    private GameObject audioplayer;
    public Button battleModeButton;
    /// <summary>
    /// True while the share buttons are in their starting position; each Share press flips it and
    /// chooses between the forward and reverse tween.
    /// </summary>
    private bool shareValue = true;

    // Use this for initialization
    private void Start()
    {
        Invoke("PlayMusic", GameManager.Instance.userPrefsLoadTime);
        
        if(GameManager.Instance.isPrefLoaded)
        {
            SetBattleModeStatus();
        }
        else
        {
            // Preferences aren't loaded yet, so the lock overlay is set after a fixed 0.4 second
            // delay instead of now.
            Invoke("SetBattleModeStatus", 0.4f);
        }

        if(GameManager.Instance.isEpisodeUnlocked)
        {
            // Uses the same path as the campaign button, so it also plays the click sound, logs
            // the event and destroys this menu.
            OnButtonPress("PlayCampaignMode");
        }
    }

    private void SetBattleModeStatus()
    {
        if(UserPrefs.isBattleModeUnlocked)
        {
            // Child 0 of the button serves as the lock overlay: hidden when battle mode is
            // unlocked, shown when it is locked.
            battleModeButton.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            battleModeButton.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    private void PlayMusic()
    {
        // The audio player is loaded from Resources only when none is found, so a second one isn't
        // created when one already exists.
        if (!FindObjectOfType<AudioPlayer>())
            audioplayer = Instantiate(Resources.Load("AudioPlayer"), Vector3.zero, Quaternion.identity) as GameObject;

        // Menu music starts only when no object tagged Music is found.
        if (!GameObject.FindWithTag("Music"))
        {
            GlobalAudioPlayer.PlayMusic("MainMenuMusic");
        }
    }

    public void OnButtonPress(string ID)
    {
        GlobalAudioPlayer.PlaySFX("ClickSound");
        // An unknown ID falls to default and does nothing beyond the click sound.
        switch (ID)
        {
            case "Settings":
                MenuManager.Instance.InstantiatePopup(MenuManager.PopupName.Settings);
                GAManager.Instance.LogDesignEvent("MainMenu:Settings");
                break;
            case "Facebook":
                Application.OpenURL("https://www.facebook.com/ExampleStudio/");
                GAManager.Instance.LogDesignEvent("MainMenu:facebook");
                break;
            case "Twitter":
                Application.OpenURL("https://twitter.com/ExampleStudio");
                GAManager.Instance.LogDesignEvent("MainMenu:Twitter");
                break;
            case "PlayCampaignMode":
                GameManager.Instance.currentGameMode = GameManager.GameMode.CampaignMode;
                MenuManager.Instance.InstantiateNextMenu();
                GAManager.Instance.LogDesignEvent("MainMenu:CampaignMode");
                Destroy(gameObject);
				break;
            case "PlaySurvivalMode":
                GameManager.Instance.currentGameMode = GameManager.GameMode.SurvivalMode;
                MenuManager.Instance.InstantiateNextMenu();
                GAManager.Instance.LogDesignEvent("MainMenu:SurvivalMode");
                Destroy(gameObject);
                break;
            case "BattleMode":
                // When locked, this shows the unlock popup and keeps this menu; only the unlocked
                // path changes the mode and destroys the menu.
                if(UserPrefs.isBattleModeUnlocked)
                {
                    GameManager.Instance.currentGameMode = GameManager.GameMode.BattleMode;
                    GAManager.Instance.LogDesignEvent("MainMenu:BattleMode");
					MenuManager.Instance.InstantiateMenu(GameManager.GameState.ENEMYSELECTION);
					Destroy(gameObject);
					
				}
				else
                {
					MenuManager.Instance.InstantiatePopup(MenuManager.PopupName.BATTLEMODEUNLOCK);
				}
                break;
            case "Customize":
                MenuManager.Instance.InstantiateMenu(GameManager.GameState.PLAYERSELECTION);
                GAManager.Instance.LogDesignEvent("MainMenu:Customize");
				Destroy(gameObject);
				break;
            case "Share":
                if (shareValue == true)
                {
                    shareValue = false;
                    facebookITween.PlayForwardUIMovement();
                    twitterITween.PlayForwardUIMovement();
                }
                else
                {
                    shareValue = true;
                    facebookITween.PlayReverseUIMovement();
                    twitterITween.PlayReverseUIMovement();
                }
                break;
            default:
                break;
        }
    }
}
