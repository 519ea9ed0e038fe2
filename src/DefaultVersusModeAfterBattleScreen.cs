using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// In the following script we are overriding the 
// VersusModeAfterBattleScreen class with our own version.
// This class already provides a basic functionality and in the 
// following section, we're just adding some extra bits to it.

public class DefaultVersusModeAfterBattleScreen : VersusModeAfterBattleScreen {

    /// <summary>
    /// Seconds before the music and the load sound start; both share this value, so they begin
    /// together.
    /// </summary>
    public float  delayBeforePlayingMusic 			= 0.1f;
    public GameObject winObject;
    public GameObject LossObject;
    public GameObject nextButton;
    public AudioClip onLoadSound;
    public AudioClip music;
    public AudioClip selectSound;
    public AudioClip cancelSound;
    public AudioClip moveCursorSound;
    // this will stop the previous sounds when the screen is shown
    public bool stopPreviousSoundEffectsOnLoad;

    // the following method will default the navigation so that we can use the arrow
    // keys to traverse the options on the menu and use whichever keys we bind on the 
    // input manager to jump into the options
    public override void DoFixedUpdate ()
    {
        // make sure that you call the base
        base.DoFixedUpdate ();
        this.DefaultNavigationSystem(moveCursorSound, selectSound, cancelSound, GoToMainMenu);
    }

    public override void OnHide() {  
        base.OnHide ();       

        // Touch controls are paused while this screen is up and re-enabled here. The lookup uses
        // the spawned object's name, so renaming it leaves the controls as they are.
        GameObject stickObj = GameObject.Find("CF-UFE-4Buttons(Clone)");
        if (stickObj)
        {
            // The found object must carry a TouchController.
            stickObj.GetComponent<TouchController>().enabled = true;
        }
    }

    public override void OnShow() {          
        base.OnShow ();
        if (UFE.playerWon)
        {
            winObject.SetActive(true);
            LossObject.SetActive(false);
        }
        else
        {
            winObject.SetActive(false);
            LossObject.SetActive(true);
        }

        // Next is hidden on the last boss: with maxBossLevels 5, index 4 and above hide it.
        if(IntroScreen.bossIndex >= UserPrefs.maxBossLevels-1)
        {
            nextButton.SetActive(false);
        }
        Debug.Log("Show panel");
        // Every AudioSource is stopped before the music is scheduled, so battle audio does not
        // overlap it.
        foreach(AudioSource source in FindObjectsOfType<AudioSource>())
        {
            source.Stop();
        }
        if(FindObjectOfType<DefaultBattleGUI>())
        {
            // OnHide runs before deactivation so the overlay's own hide logic still executes.
            var battleGUI = FindObjectOfType<DefaultBattleGUI>();
            battleGUI.OnHide();
            battleGUI.gameObject.SetActive(false);
        }
        GameObject stickObj = GameObject.Find("CF-UFE-4Buttons(Clone)");
        if (stickObj)
        {
            stickObj.GetComponent<TouchController>().enabled = false;
        }

        // we delay the music clip so that the game ending sfx can be heard clearly
        if(music != null){
            UFE.DelayLocalAction(() => {
                UFE.PlayMusic(music);
            }, this.delayBeforePlayingMusic);
        }

        // we stop the previous sounds
        if(stopPreviousSoundEffectsOnLoad){
            UFE.StopSounds();
        }

        // we delay the load sound as well
        if(onLoadSound != null){
            UFE.DelayLocalAction(() => {
                UFE.PlaySound(onLoadSound);
            }, this.delayBeforePlayingMusic);
        }
    }

}
