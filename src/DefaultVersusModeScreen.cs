using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// In the following script we are overriding the 
// VersusModeScreen class with our own version.
// This class already provides a basic functionality and in the 
// following section, we're just adding some extra bits to it.

public class DefaultVersusModeScreen : VersusModeScreen {

    /// <summary>
    /// Seconds before the music and the load sound play; both share it, so they start together.
    /// </summary>
    public float  		delayBeforePlayingMusic 			= 0.1f;
    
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

        // Cancel returns to the main menu; moving and selecting play the given clips.
        this.DefaultNavigationSystem(moveCursorSound, selectSound, cancelSound, GoToMainMenu);
    }

    // this method gets called whenever the screen is shown
    public override void OnShow() {
        base.OnShow ();

        // we highlight the first selectable option as soon as the 
        // screen becomes visible on the canvas
        this.HighlightOption (this.FindFirstSelectable (), null);
        
        // we delay the music clip so that the match starts after the countdown animation
        if(music != null){
            UFE.DelayLocalAction(() => {
                UFE.PlayMusic(music);
            }, this.delayBeforePlayingMusic);
        }

        // we stop the previous sounds
        if(stopPreviousSoundEffectsOnLoad){
            // StopSounds runs at once, while the music and load sound are only scheduled, so with
            // a positive delay they are not cut off.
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
