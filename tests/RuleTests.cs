/*
 * Checks the rules behind the game's jobs one at a time. These include which episode the level
 * menu centres on and how it scales its buttons, and when popups hold back Escape and the back
 * button. Others cover how unlocks and rewarded videos change and save progress, and which branch
 * a screen takes for a given boss, app id or level. The last group covers how the singletons and
 * the menu manager behave. Each test starts as a new player. The helpers open level selection from
 * the main menu and read each episode button's horizontal scale, and theories repeat the same
 * steps over values that choose different branches.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Opens campaign level selection from the main menu and returns the live menu, so tests can
    /// read its panel and buttons.
    /// </summary>
    LevelSelectionMenu OpenLevelSelection()
    {
        Run("MainMenu.OnButtonPress PlayCampaignMode");
        return Live<LevelSelectionMenu>();
    }

    /// <summary>
    /// Horizontal scale of each episode button in order. In these tests 1 marks the focused episode
    /// and 0.6 a resting one.
    /// </summary>
    static float[] Scales(LevelSelectionMenu menu) => menu.LevelsArray.Select(e => e.transform.localScale.x).ToArray();

    [Theory]
    [InlineData(1, -5553.122f, 1f, 0.6f, 0.6f)]
    [InlineData(2, -6018.328f, 0.6f, 1f, 0.6f)]
    [InlineData(3, -6481.009f, 0.6f, 0.6f, 1f)]
    public void LevelSelectionOpensOnTheFurthestUnlockedEpisode(int unlocked, float x, float first, float second, float third)
    {
        // Unlocking episodes 0 through unlocked-1 makes the menu centre on the last of them and
        // scale it to 1. Only those buttons are left interactable.
        for (int i = 0; i < unlocked; i++) UserPrefs.unlockLevelsArray[i] = true;
        var menu = OpenLevelSelection();
        Assert.Equal(x, menu.LevelPanel.anchoredPosition.x);
        Assert.Equal(new[] { first, second, third }, Scales(menu));
        Assert.Equal(unlocked, menu.LevelsArray.Count(e => e.GetComponent<Button>().interactable));
    }

    [Fact]
    public void ScrollingScalesTheEpisodesInRangeOnly()
    {
        var menu = OpenLevelSelection();
        // At a scroll value of 0.25 the first two episodes read 0.75 and the third keeps its
        // resting 0.6. At -0.5 all three read 1.
        Run("LevelSelectionMenu.CarouselView 0.25,0");
        Assert.Equal(new[] { 0.75f, 0.75f, 0.6f }, Scales(menu));
        Run("LevelSelectionMenu.CarouselView -0.5,0");
        Assert.Equal(new[] { 1f, 1f, 1f }, Scales(menu));
    }

    [Fact]
    public void LevelSelectionShowsProgressAndCompletedEpisodes()
    {
        UserPrefs.unlockLevelsArray[1] = true;
        // Episode 0 is completed, so its completed marker shows and its number is hidden. Episode
        // 1 has progress 3 and shows Number4, one above the saved progress.
        UserPrefs.CompleteLevelsArray[0] = true;
        UserPrefs.currentLevelsArray[1] = 3;
        var menu = OpenLevelSelection();
        Assert.True(menu.levelCompletedObject[0].activeSelf);
        Assert.False(menu.LevelsArray[0].transform.Find("LevelNumber").gameObject.activeSelf);
        Assert.False(menu.levelCompletedObject[1].activeSelf);
        Assert.Equal("Number4", menu.LevelsArray[1].transform.Find("LevelNumber").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void AJustUnlockedEpisodePlaysItsUnlockOnce()
    {
        UserPrefs.unlockLevelsArray[1] = true;
        // Flagging episode 1 as just unlocked makes the return from customize go to level
        // selection instead of the main menu.
        Run("set GameManager.isEpisodeUnlocked true", "set GameManager.episodeUnlockedNumber 1", "MainMenu.OnButtonPress Customize", "PlayerSelectionMenu.BackButton");
        var menu = Live<LevelSelectionMenu>();
        Assert.False(Live<MainMenu>());
        var locked = (RectTransform)menu.LevelsArray[1].transform.Find("LockedSprite");
        // At 1.2 seconds the lock sprite is still shown and has moved off y 0. By 2.2 it is hidden
        // and the flag is cleared, so the unlock plays only once.
        Run("wait 1.2");
        Assert.True(locked.gameObject.activeSelf);
        Assert.NotEqual(0, locked.anchoredPosition.y);
        Run("wait 1");
        Assert.False(locked.gameObject.activeSelf);
        Assert.False(GameManager.Instance.isEpisodeUnlocked);
    }

    [Fact]
    public void BackAndEscapeWaitWhileAnUnlockOrAdsPopupIsOpen()
    {
        OpenLevelSelection();
        // While each popup is open, neither Escape nor the back button leaves the menu. The popup
        // is then destroyed by its tag.
        foreach (var popup in new[] { Tags.UnlockLevel, Tags.AdsNotAvaliable })
        {
            Run("spawn " + popup, "key Escape", "LevelSelectionMenu.BackButton");
            Assert.True(Live<LevelSelectionMenu>());
            Object.Destroy(GameObject.FindWithTag(popup));
        }
        // The short wait lets the destroy take effect, so Escape is tried with no popup left.
        Run("wait 0.02", "key Escape");
        Assert.False(Live<LevelSelectionMenu>());
        Assert.True(Live<MainMenu>());
    }

    [Fact]
    public void RewardedVideoRaisesTheFurthestEpisodeAndSaves()
    {
        UserPrefs.unlockLevelsArray[1] = true;
        var menu = OpenLevelSelection();
        // The rewarded video raises the furthest unlocked episode, index 1, from progress 0 to 1,
        // shown as Number2. The relaunch confirms the change was saved.
        Run("LevelSelectionMenu.LevelUnlockOnRewardedVideo");
        Assert.Equal("Number2", menu.LevelsArray[1].transform.Find("LevelNumber").GetComponent<Image>().sprite.name);
        Launch();
        Assert.Equal(new[] { 0, 1, 0 }, UserPrefs.currentLevelsArray);
    }

    [Fact]
    public void SelectedLevelButtonShowsTheSelectedSprite()
    {
        var menu = OpenLevelSelection();
        var image = menu.LevelsArray[0].GetComponent<Image>();
        // The button is set as the event system's selection by hand, so SetSelectState treats it
        // as selected. HideSelectSprite then restores the normal sprite.
        EventSystem.current.currentSelectedGameObject = image.gameObject;
        menu.SetSelectState();
        Assert.Same(menu.selectedSprite, image.sprite);
        menu.HideSelectSprite();
        Assert.Same(menu.upSprite, image.sprite);
    }

    [Fact]
    public void BattleModeOpensEnemySelectionOnlyWhenUnlocked()
    {
        var menu = Live<MainMenu>();
        // The battle mode button's first child stays visible while battle mode is locked. Pressing
        // the button then opens only the unlock prompt and keeps the main menu.
        Assert.True(menu.battleModeButton.transform.GetChild(0).gameObject.activeSelf);
        Run("MainMenu.OnButtonPress BattleMode");
        Assert.True(GameObject.Find("BATTLEMODEUNLOCK(Clone)"));
        Assert.True(Live<MainMenu>());

        // After the unlock is saved and the game relaunched, the marker is hidden. The button then
        // logs an event, opens enemy selection and closes the main menu.
        UserPrefs.isBattleModeUnlocked = true;
        UserPrefs.Save();
        Launch();
        Assert.False(Live<MainMenu>().battleModeButton.transform.GetChild(0).gameObject.activeSelf);
        Assert.Contains("MainMenu:BattleMode", Run("MainMenu.OnButtonPress BattleMode"));
        Assert.True(GameObject.Find("ENEMYSELECTION(Clone)"));
        Assert.False(Live<MainMenu>());
    }

    [Fact]
    public void MainMenuButtonsOpenPagesAndShareSlidesOutAndBack()
    {
        var said = Run("MainMenu.OnButtonPress Facebook", "MainMenu.OnButtonPress Twitter");
        Assert.Contains("OpenURL: https://www.facebook.com/ExampleStudio/", said);
        Assert.Contains("OpenURL: https://twitter.com/ExampleStudio", said);
        // Share toggles the panel: one press plus a one-second wait moves it to y 200, and a
        // second press brings it back to 0.
        var share = (RectTransform)Live<MainMenu>().twitterITween.transform;
        Run("MainMenu.OnButtonPress Share", "wait 1");
        Assert.Equal(200, share.anchoredPosition.y);
        Run("MainMenu.OnButtonPress Share", "wait 1");
        Assert.Equal(0, share.anchoredPosition.y);
        // Survival mode sets the game mode and opens the same level selection screen as the
        // campaign.
        Run("MainMenu.OnButtonPress PlaySurvivalMode");
        Assert.Equal(GameManager.GameMode.SurvivalMode, GameManager.Instance.currentGameMode);
        Assert.True(Live<LevelSelectionMenu>());
    }

    [Theory]
    [InlineData("com.studio.fighters", "OpenURL: https://docs.google.com/")]
    [InlineData("com.studio.fighters.tapfree", "OpenURL: https://studio.example/")]
    public void PrivacyPolicyOpensThePageOfTheAppId(string id, string page)
    {
        // The app identifier decides which privacy page opens, and the policy event is logged
        // either way.
        var said = Run("set Application.identifier " + id, "GDPRConsentConfirmation.btnPrivacyPolicy");
        Assert.Contains(page, said);
        Assert.Contains("GDPR:Policy", said);
    }

    [Fact]
    public void BackInSettingsKeepsConsent()
    {
        Run("GDPRConsentConfirmation.onBtnAccept", "MainMenu.OnButtonPress Settings");
        // Leaving settings with Back logs a cancel event, closes the screen and keeps consent
        // saved, so the relaunch shows no panel.
        Assert.Contains("GDPR:CancelRevoke", Run("GDPRSetting.BtnBack"));
        Assert.False(Live<GDPRSetting>());
        Assert.DoesNotContain("PanelShow", Launch());
    }

    [Fact]
    public void RewardedVideoUnlocksThePreviewedTexture()
    {
        // Unlocking the previewed texture by rewarded video hides the unlock button and that
        // texture's lock marker. The texture also becomes the selection that survives a restart.
        Run("MainMenu.OnButtonPress Customize", "PlayerSelectionMenu.ButtonSelect 1", "PlayerSelectionMenu.UnlockTextureAfterRewardedVideo");
        var menu = Live<PlayerSelectionMenu>();
        Assert.False(menu.unlockNowButton.activeSelf);
        Assert.False(menu.textureButtons[1].transform.GetChild(0).gameObject.activeSelf);
        Run("PlayerSelectionMenu.BackButton");
        Launch();
        Assert.Equal(1, UserPrefs.selectedTexture);
        Assert.True(UserPrefs.playerTexturesUnlock[1]);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(7)]
    public void NoDialogueOnTheFirstEpisodeOrAfterAnEpisodesFirstLevel(int level)
    {
        // Level 0 lies in the first episode and level 7 is not an episode's first level. In both
        // cases the dialogue stays at zero alpha and the HUD is shown.
        Constants.selectedLevel = level;
        Run("MenuManager.InstantiateMenu GAMEPLAY", "wait 2");
        Assert.Equal(0, Live<DialogueManager>().GetComponent<CanvasGroup>().alpha);
        Assert.True(HUD.Instance.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(3, true)]
    [InlineData(4, false)]
    public void NextIsHiddenFromTheLastBossOn(int boss, bool next)
    {
        // After a win, boss 3 still offers Next, while boss 4 hides it.
        UFE.playerWon = true;
        IntroScreen.bossIndex = boss;
        Run("spawn VersusModeAfterBattleScreen");
        var screen = Live<DefaultVersusModeAfterBattleScreen>();
        Assert.True(screen.winObject.activeSelf);
        Assert.Equal(next, screen.nextButton.activeSelf);
    }

    [Fact]
    public void PagingStopsAtTheEdgesWithoutReplay()
    {
        // Without replay, dragging back from the first page stays at 0. Two forward drags on two
        // pages stop at the last page, -1080.
        Run("spawn PageView", "UIPaging.SetPages 2", "UIPaging.Done", "drag 100 300");
        Assert.Equal(0, JobTests.Page());
        Run("drag 300 100", "drag 300 100", "wait 2");
        Assert.Equal(-1080, JobTests.Page());
    }

    [Fact]
    public void SingletonKeepsTheFirstInstanceOrMakesAHiddenOne()
    {
        // A second GameManager is destroyed within one frame, so Instance stays the first one.
        var first = GameManager.Instance;
        var second = new GameObject("Second").AddComponent<GameManager>();
        Engine.Frame();
        Assert.Same(first, GameManager.Instance);
        Assert.False(second);
        // Another script's Awake asks for the HUD before the HUD's own Awake has run.
        var level = Engine.Prefab("Level");
        // The HUD built this way must still survive after Instance was asked for early.
        level.AddComponent<AsksForTheHud>();
        level.AddComponent<HUD>();
        var hud = Object.Instantiate(level).GetComponent<HUD>();
        Engine.Frame();
        Assert.True(hud);
        // After the only HUD is destroyed, asking for Instance yields a new object flagged
        // HideAndDontSave rather than nothing.
        Object.Destroy(hud.gameObject);
        Engine.Frame();
        Assert.Equal(HideFlags.HideAndDontSave, HUD.Instance.gameObject.hideFlags);
    }

    class AsksForTheHud : MonoBehaviour { void Awake() => HUD.Instance.EnableDisableHud(true); }

    [Fact]
    public void MenuManagerStepsFromMainMenuToLevelSelectionToTheLevel()
    {
        // Each next step goes main menu, then level selection, then gameplay. Going back creates a
        // new level selection while the earlier one is still alive, so two exist.
        MenuManager.Instance.InstantiateNextMenu();
        Assert.True(GameObject.Find("LEVELSELECTION(Clone)"));
        MenuManager.Instance.InstantiateNextMenu();
        Assert.True(GameObject.Find("GAMEPLAY(Clone)"));
        MenuManager.Instance.InstantiatePreviousMenu();
        Assert.Equal(2, Object.FindObjectsOfType<LevelSelectionMenu>().Length);
    }

    [Fact]
    public void NewPlayerHasOnlyTheFirstEpisodeAndTexture()
    {
        // After a first launch, only the first episode and the first texture are unlocked, consent
        // is not given and battle mode is locked.
        Run();
        Assert.Equal(new[] { true, false, false }, UserPrefs.unlockLevelsArray);
        Assert.Equal(new[] { true, false, false }, UserPrefs.playerTexturesUnlock);
        Assert.False(UserPrefs.isConsentGiven);
        Assert.False(UserPrefs.isBattleModeUnlocked);
    }

    [Fact]
    public void UserPrefsSurviveARestart()
    {
        // With episode 2 as the furthest unlocked episode, the saved currentLevel of 4 comes back
        // in that episode's slot, giving 0, 0, 4 after the relaunch.
        UserPrefs.unlockLevelsArray[2] = true;
        UserPrefs.currentLevel = 4;
        UserPrefs.CompleteLevelsArray[1] = true;
        UserPrefs.playerTexturesUnlock[2] = true;
        UserPrefs.selectedTexture = 2;
        UserPrefs.Save();
        Launch();
        Assert.Equal(new[] { 0, 0, 4 }, UserPrefs.currentLevelsArray);
        Assert.Equal(new[] { true, false, true }, UserPrefs.unlockLevelsArray);
        Assert.True(UserPrefs.CompleteLevelsArray[1]);
        Assert.True(UserPrefs.playerTexturesUnlock[2]);
        Assert.Equal(2, UserPrefs.selectedTexture);
    }
}
