using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour {

	public GameObject player;													//player go
	public GameObject enemy;													//enemy go
	
	public Text playerText;														//player text
	public Text enemyText;														//enemy text

	public Image playerIcon;													//player img
	public Image enemyIcon;														//enemy img

	public Sprite[] playerSprites;												//store player sprite (read from UserPrefs later on)
	public Sprite[] enemySprites;												//store enemy sprite
	

	private CanvasGroup cg;														//canvasgroup ref
	
	private int currentLevel;													//current level in the episode
	private int currentEpisode;													//current episode
	
	public float delayBetweenTyping = 0.1f;										//delay between types of each char
	
	private bool startPlayerDialogue = true;									//switch to start enemy's followed with player's dialogue
	
	
	void Awake(){
		//initial setup
		cg = GetComponent<CanvasGroup>();
	}
	
	
	void Start(){
		//sets the episode and current level upon entering this scene
		currentEpisode = Constants.selectedLevel / 6;
		// Six levels per episode: selectedLevel 13 gives episode 2, level 1. Changing the level
		// count per episode means changing both divisors.
		currentLevel = Constants.selectedLevel % 6;

		//only on the first level of every episode after the first one
		if(currentEpisode != 0 && currentLevel == 0){
			// Episode 0 never plays the exchange, even on its first level.
			StartDialoguesNow();
		}
	}

	

	public void StartDialoguesNow(){
		//set up everything required before starting dialogues sequence
		
		if(currentLevel == 0){
			//player img
			playerIcon.sprite = playerSprites[UserPrefs.selectedTexture];
			
			//enemy img
			enemyIcon.sprite = enemySprites[currentEpisode];
			
			// The short delay leaves the portrait sprites a moment to apply before the slide
			// starts.
			Invoke("StartDialogues",0.05f);
		}
	}
	
	
	
	
	public void StartDialogues(){
		//start dialogues of the two
		cg.alpha = 1;
		// The HUD stays hidden until the hero's line has finished and both portraits have slid
		// back.
		HUD.Instance.EnableDisableHud(false);
		
		//move enemy
		enemy.GetComponent<ITweenMagic>().PlayForwardUIMovement();
		
		//start typing after the movement plus 0.5 seconds
		StartCoroutine(StartTyping(enemyText,Constants.enemyDialogues[currentEpisode],enemy.GetComponent<ITweenMagic>().timeMovement + 0.5f));
		
	}
	
	
	
	
	public IEnumerator StartTyping(Text textObject, string dialogue, float t){
		//wait before starting typing
		yield return new WaitForSeconds(t);
		
		//type each char in textObject, delay delayBetweenTyping betweeen types
		int index = 0;
		// Building up the string means each frame shows the whole prefix typed so far. An empty
		// dialogue skips the loop and moves straight to the next stage.
		string str = string.Empty;
		while(index < dialogue.Length){
			//add char
			str += dialogue[index++];
			
			//set text
			textObject.text = str;
			
			//play typing sound
			GlobalAudioPlayer.PlaySFX("Typewriter");
			
			//wait before typing next character
			yield return new WaitForSeconds(delayBetweenTyping);
		}

		// The same coroutine runs twice. The first finished line starts the hero's line, and the
		// second closes the exchange, so the flag is never reset and the exchange plays once per
		// scene.
		if(startPlayerDialogue){
			//start player dialogue
			startPlayerDialogue = false;
			
			//move player
			player.GetComponent<ITweenMagic>().PlayForwardUIMovement();
			
			//start typing after the movement plus 0.5 seconds
			StartCoroutine(StartTyping(playerText,Constants.playerDialogues[currentEpisode],player.GetComponent<ITweenMagic>().timeMovement + 0.5f));
		}
		else{
			//delay
			yield return new WaitForSeconds(1f);
			
			//move player
			player.GetComponent<ITweenMagic>().PlayReverseUIMovement();
			
			//move enemy
			enemy.GetComponent<ITweenMagic>().PlayReverseUIMovement();

			//wait before closing dialogues
			yield return new WaitForSeconds(1f);

			//hide canvasgroup
			cg.alpha = 0;

			//restore hud
			HUD.Instance.EnableDisableHud(true);
		}
	}
	
}
