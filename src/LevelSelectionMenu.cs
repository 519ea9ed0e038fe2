/*
 * Builds the episode selection screen. Start resets the time scale, then runs a coroutine that
 * unlocks, marks and labels each episode button from the UserPrefs arrays. It then shifts the
 * panel to the highest unlocked episode and scales the three episode entries to match. Pressing an
 * episode turns its in-episode progress into a single level index and opens the next menu. Escape
 * or Back returns to the previous menu unless an unlock or ads popup is present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// This class is used to select a level and send it to the main game.
/// </summary>

public class LevelSelectionMenu : MonoBehaviour {

    public ScrollRect SRect;

    [SerializeField]
    private float movingFactor = 1100f;
    [SerializeField]
    private float minimumScaleValue = .6f;

    /// <summary>
    /// Levelpanel (Move Episode List)
    /// </summary>

    public RectTransform LevelPanel;

    public GameObject[] LevelsArray;

    /// <summary>
    /// Parallel to LevelsArray: entry i is shown only when unlocked episode i is complete.
    /// </summary>
    public GameObject[] levelCompletedObject;

    public Sprite[] SelectedCurrent;

    public Sprite PreviousSprite;

    private float levelnumber;

    public GameObject levelsContainer;

    private RectTransform temp;

    public Sprite upSprite, selectedSprite, pressedSprite;

    public Text coins;

    Vector2 targetVector;

    bool notScrolling;

    int arrowCount;

    public GameObject nextArrow;
    public GameObject previousArrow;
    /// <summary>
    /// Indexed by the current level number within an episode, not by episode.
    /// </summary>
    public Sprite[] levels;

    private Sprite tempSprite;

    void Start()
    {
        Time.timeScale = 1;
        // The coroutine runs until its first yield before setCurrentLevelScreen executes, so
        // buttons are already reset by then; the argument of 1 delays only the unlock animation.
        StartCoroutine(UpdateLevelArray(1));
        GAManager.Instance.LogDesignEvent("LevelSelection");
        setCurrentLevelScreen();
    }

    GameObject obj;
    public void SetSelectState()
    {
        obj = EventSystem.current.currentSelectedGameObject;
        // Only episode buttons have a "LevelNumber" child, so other selected controls keep their
        // sprite.
        if (obj && obj.transform.Find("LevelNumber"))
        {
            obj.GetComponent<Image>().sprite = selectedSprite;
        }

    }

    public void HideSelectSprite()
    {
        obj = EventSystem.current.currentSelectedGameObject;
        if (obj && obj.transform.Find("LevelNumber") && obj.GetComponent<Image>())
        {
            obj.GetComponent<Image>().sprite = upSprite;
        }
    }


    public void OnLevelButtonPress(int LevelID)
    {
        GlobalAudioPlayer.PlaySFX("ClickSound");
        GAManager.Instance.LogDesignEvent("LevelSelection:EpisodeNumber:" + (LevelID + 1) + "LevelNumber:" + (UserPrefs.currentLevelsArray[LevelID] + 1));
        // Level index = level within episode + that episode's level count × episode index, e.g.
        // LevelID 1, current 3, max 20 gives 3 + 20 × 1 = 23.
        Constants.selectedLevel = UserPrefs.currentLevelsArray[LevelID] + UserPrefs.maxLevelsArray[LevelID] * LevelID;
        GameManager.Instance.currentGameMode = GameManager.GameMode.CampaignMode;
        MenuManager.Instance.InstantiateNextMenu();
    }

    private void setCurrentLevelScreen()
    {
        RectTransform rectT = LevelPanel.GetComponent<RectTransform>();

        // The highest unlocked episode wins; each fixed panel offset is paired with the carousel
        // value for that position (1, 0.5 or 0).
        if (UserPrefs.unlockLevelsArray[2] == true)
        {
            rectT.anchoredPosition = new Vector3(-6481.009f, rectT.localPosition.y, rectT.localPosition.z);
            CarouselView(new Vector2(1, 0));
        }
        else if (UserPrefs.unlockLevelsArray[1] == true)
        {
            rectT.anchoredPosition = new Vector3(-6018.328f, rectT.localPosition.y, rectT.localPosition.z);
            CarouselView(new Vector2(0.5f, 0));
        }
        else
        {
            rectT.anchoredPosition = new Vector3(-5553.122f, rectT.localPosition.y, rectT.localPosition.z);
            CarouselView(new Vector2(0, 0));
        }
    }

    IEnumerator UpdateLevelArray(float t = 0)
    {
        // Every button is disabled first so that episodes still locked stay non-interactable.
        foreach (var item in LevelsArray)
        {
            item.GetComponent<Button>().interactable = false;
        }

        for (int i = 0; i < UserPrefs.currentLevelsArray.Length; i++)
        {
            if (UserPrefs.unlockLevelsArray[i] == true)
            {
                // Only the episode flagged as newly unlocked animates: wait t, play the lock
                // tween, then wait its duration before enabling the button.
                if (GameManager.Instance.isEpisodeUnlocked && i == GameManager.Instance.episodeUnlockedNumber)
                {
                    yield return new WaitForSeconds(t);
                    LevelsArray[i].transform.Find("LockedSprite").gameObject.GetComponent<ITweenMagic>().PlayForwardUIMovement();
                    yield return new WaitForSeconds(LevelsArray[i].transform.Find("LockedSprite").gameObject.GetComponent<ITweenMagic>().timeMovement);

                }
                LevelsArray[i].GetComponent<Button>().interactable = true;
                LevelsArray[i].transform.Find("LockedSprite").gameObject.SetActive(false);

                if (UserPrefs.CompleteLevelsArray[i])
                {
                    levelCompletedObject[i].SetActive(true);
                }
                else
                {
                    levelCompletedObject[i].SetActive(false);
                }
            }

            // Runs for locked episodes too; an incomplete episode shows the sprite for its current
            // level, so levels needs an entry for every reachable level number.
            if (!UserPrefs.CompleteLevelsArray[i])
            {
                LevelsArray[i].transform.Find("LevelNumber").GetComponent<Image>().sprite = levels[UserPrefs.currentLevelsArray[i]];
            }
            else
            {
                LevelsArray[i].transform.Find("LevelNumber").gameObject.SetActive(false);
            }
        }
        // Cleared after the loop so the unlock animation plays only once.
        GameManager.Instance.isEpisodeUnlocked = false;
    }

    public void OnButtonPress(string ID)
    {
        GlobalAudioPlayer.PlaySFX("ClickSound");
        switch (ID)
        {
            case "Back":
                MenuManager.Instance.InstantiatePreviousMenu();
                Destroy(gameObject);
                break;
            default:
                break;
        }
    }

    public void BackButton()
    {
        // Back is ignored while an unlock or ads popup is open, so Escape does not close the menu
        // behind it.
        if (GameObject.FindWithTag(Tags.LevelSelectionMenu) && !GameObject.FindWithTag(Tags.UnlockLevel) && !GameObject.FindWithTag(Tags.AdsNotAvaliable))
        {
            OnButtonPress("Back");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackButton();
        }
    }

    /// <summary>
    /// This is called when a level has been unlocked.
    /// </summary>
    public void LevelUnlockOnRewardedVideo()
    {
        // Advances the level, persists it and refreshes the buttons with no animation delay.
        UserPrefs.currentLevel++;
        UserPrefs.Save();
        StartCoroutine(UpdateLevelArray());
    }
    public void CarouselView(Vector2 value)
    {
        float default_scale = 1;
        float first_scale = default_scale, second_scale = default_scale, third_scale = default_scale;
        // value.x is a horizontal position from 0 to 1. At 0 the scales are 1, 0.5, 0; at 0.5 they
        // are 0.5, 1, 0.5; at 1 they are 0, 0.5, 1. Outside -0.1 to 1.1 all three stay 1.
        if (value.x >= -.1f && value.x <= .5f)
        {
            first_scale = -value.x + 1;
            second_scale = value.x - .5f + 1;
            third_scale = value.x - 1 + 1;
        }
        else if (value.x > .5f && value.x <= 1.1f)
        {
            first_scale = -value.x + 1;
            second_scale = .5f - value.x + 1;
            third_scale = value.x - 1 + 1;
        }

        // Clamping keeps side entries visible, e.g. a computed 0 becomes minimumScaleValue (0.6 by
        // default).
        first_scale = first_scale < minimumScaleValue ? minimumScaleValue : first_scale;
        second_scale = second_scale < minimumScaleValue ? minimumScaleValue : second_scale;
        third_scale = third_scale < minimumScaleValue ? minimumScaleValue : third_scale;

        // Expects LevelsArray to hold at least three entries.
        LevelsArray[0].transform.localScale = new Vector3(first_scale, first_scale, first_scale);
        LevelsArray[1].transform.localScale = new Vector3(second_scale, second_scale, second_scale);
        LevelsArray[2].transform.localScale = new Vector3(third_scale, third_scale, third_scale);
    }
}
