/*
 * Drives each player-facing job of the game end to end, through typed commands and live scene
 * objects, and checks both the printed output and which components remain. Each test starts as a
 * new player, because the base constructor moves into a new temporary folder, resets the engine
 * and rebuilds the scene. Run feeds commands and returns the text printed since the last call.
 * Launch simulates a restart that keeps only what was saved. Some tests call Save on UserPrefs
 * before Launch so that the relaunch reads their values.
 */
using System.Linq;
using System.Text.RegularExpressions;
using BeatEmUpTemplate;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test for each job of the game, through the scene as the example builds it.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void LaunchShowsTheConsentPanelUntilConsentIsGiven()
    {
        // On a first launch with no saved consent, the consent panel shows and ads must not start.
        var first = Run();
        Assert.Contains("design event: GDPR:PanelShow", first);
        Assert.DoesNotContain("Tapdaq", first);
        Assert.True(Live<GDPRConsentConfirmation>());

        // Once consent is given and saved, a relaunch starts ads with consent true and skips the
        // panel.
        UserPrefs.isConsentGiven = true;
        UserPrefs.Save();
        Assert.Contains("Tapdaq ads started, consent: True", Launch());
        Assert.False(Live<GDPRConsentConfirmation>());
    }

    [Fact]
    public void AcceptActsOnceSavesConsentAndCloses()
    {
        // Accept is pressed twice directly. The single matches below require the second press to
        // do nothing, so ads start once and one accept event is logged.
        var panel = Live<GDPRConsentConfirmation>();
        panel.onBtnAccept();
        panel.onBtnAccept();
        var said = Run("wait 0.1");
        Assert.Single(Regex.Matches(said, "Tapdaq ads started, consent: True"));
        Assert.Single(Regex.Matches(said, "GDPR:Accept"));
        Assert.False(Live<GDPRConsentConfirmation>());
        // Accepting saved consent, so the relaunch does not show the panel again.
        Assert.DoesNotContain("PanelShow", Launch());
    }

    [Fact]
    public void RevokeInSettingsBringsThePanelBack()
    {
        Run("GDPRConsentConfirmation.onBtnAccept", "MainMenu.OnButtonPress Settings");
        // The two link buttons and the two email buttons each open exactly one page, which gives
        // the four matches. Agree then revokes consent and closes settings.
        var said = Run("GDPRSetting.BtnTapdaqLink", "GDPRSetting.BtnGALink", "GDPRSetting.EmailTapdaq", "GDPRSetting.EmailGA", "GDPRSetting.BtnAgree");
        Assert.Equal(4, Regex.Matches(said, "OpenURL: (http://support.tapdaq.com|https://gameanalytics.com|mailto:privacy@)").Count);
        Assert.Contains("GDPR:AgreeRevoke", said);
        Assert.False(Live<GDPRSetting>());
        // Revoking clears the saved consent, so the next launch asks again.
        Assert.Contains("GDPR:PanelShow", Launch());
    }

    [Fact]
    public void AnalyticsGetsTheBuildBeforeItStarts()
    {
        // The pattern requires the build line before the initialized line, which fixes the order
        // of those two calls.
        Assert.Matches(@"GameAnalytics build: 1\.0\s+GameAnalytics initialized", Run());
    }

    [Fact]
    public void MainMenuPlaysMusicOnceAfterThePrefsDelay()
    {
        // Music is silent at 0.4 seconds and playing by 0.6, so it starts after a delay that falls
        // between the two.
        Assert.DoesNotContain("MainMenuMusic", Run("wait 0.4"));
        Assert.Contains("Audio plays: MainMenuMusic", Run("wait 0.2"));
        // Returning from customize reopens the main menu. The later silent wait and the single
        // AudioPlayer show that the music is neither restarted nor duplicated.
        Run("MainMenu.OnButtonPress Customize", "PlayerSelectionMenu.BackButton");
        Assert.DoesNotContain("MainMenuMusic", Run("wait 1"));
        Assert.Single(Object.FindObjectsOfType<AudioPlayer>());
    }

    [Fact]
    public void LevelButtonOpensTheLevelOfItsEpisode()
    {
        // Both the episode index and that episode's saved progress feed into the selected level
        // number.
        UserPrefs.unlockLevelsArray[1] = true;
        UserPrefs.currentLevelsArray[1] = 2;
        Run("MainMenu.OnButtonPress PlayCampaignMode", "LevelSelectionMenu.OnLevelButtonPress 1");
        Assert.Equal(8, Constants.selectedLevel);
        Assert.True(Live<DialogueManager>());
    }

    [Fact]
    public void PlayerSelectionKeepsOnlyUnlockedTextures()
    {
        // Choosing a locked texture previews it on the renderer and shows the unlock button and
        // prompt. It does not become the saved choice.
        Run("MainMenu.OnButtonPress Customize", "PlayerSelectionMenu.ButtonSelect 2", "PlayerSelectionMenu.UnlockNow");
        var menu = Live<PlayerSelectionMenu>();
        Assert.Equal("HeroTexture3", menu.playerRnederer.material.mainTexture.name);
        Assert.True(menu.unlockNowButton.activeSelf);
        Assert.True(GameObject.Find("UnlockTexture(Clone)"));

        // Backing out puts the first texture back, because the previewed one is still locked, and
        // the restart keeps index 0.
        Run("PlayerSelectionMenu.BackButton");
        Assert.Equal("HeroTexture1", menu.playerMaterial.mainTexture.name);
        Assert.True(Live<MainMenu>());
        Launch();
        Assert.Equal(0, UserPrefs.selectedTexture);
    }

    [Fact]
    public void FirstLevelOfTheSecondEpisodePlaysTheDialogue()
    {
        UserPrefs.unlockLevelsArray[1] = true;
        UserPrefs.selectedTexture = 1;
        // The episode picks the boss portrait and the hero texture index picks the hero portrait.
        // The HUD stays hidden while the dialogue runs.
        Run("MainMenu.OnButtonPress PlayCampaignMode", "LevelSelectionMenu.OnLevelButtonPress 1", "wait 0.1");
        var dialogue = Live<DialogueManager>();
        Assert.Equal("BossPortrait2", dialogue.enemyIcon.sprite.name);
        Assert.Equal("HeroPortrait2", dialogue.playerIcon.sprite.name);
        Assert.False(HUD.Instance.gameObject.activeSelf);

        // Waits add up: by 4.0 seconds only the enemy line is shown, and by 9.0 the player line
        // has followed, the dialogue has faded to zero alpha and the HUD is back.
        Run("wait 3.9");
        Assert.Equal(Constants.enemyDialogues[1], dialogue.enemyText.text);
        Assert.Equal("", dialogue.playerText.text);
        Run("wait 5");
        Assert.Equal(Constants.playerDialogues[1], dialogue.playerText.text);
        Assert.Equal(0, dialogue.GetComponent<CanvasGroup>().alpha);
        Assert.True(HUD.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void VersusScreenHighlightsAndCancelsToTheMainMenu()
    {
        // Spawning stops other sounds at once and preselects the fight button. Its music and load
        // sound start only after a short wait.
        var shown = Run("spawn VersusModeScreen");
        Assert.Contains("UFE stops sounds", shown);
        Assert.DoesNotContain("VersusMusic", shown);
        Assert.Equal("FightButton", EventSystem.current.currentSelectedGameObject.name);
        Assert.Matches("UFE music: VersusMusic\\s+UFE sound: VersusLoad", Run("wait 0.2"));
        // Escape plays the cancel sound before returning to the main menu, and the screen is
        // removed.
        Assert.Matches("UFE sound: Cancel\\s+UFE main menu", Run("key Escape"));
        Assert.False(Live<DefaultVersusModeScreen>());
    }

    [Fact]
    public void AfterBattleScreenStopsAudioAndPausesTouchControls()
    {
        UFE.playerWon = false;
        IntroScreen.bossIndex = 0;
        // The one-second wait lets the main menu music begin, so stopping it shows in the output.
        // The touch controller and battle HUD are spawned so the after-battle screen has something
        // to hide and pause.
        Run("wait 1", "spawn CF-UFE-4Buttons", "spawn BattleGUI");
        var shown = Run("spawn VersusModeAfterBattleScreen");
        var screen = Live<DefaultVersusModeAfterBattleScreen>();
        Assert.True(screen.LossObject.activeSelf);
        Assert.False(screen.winObject.activeSelf);
        Assert.True(screen.nextButton.activeSelf);
        Assert.Contains("Audio stops: MainMenuMusic", shown);
        Assert.False(Live<DefaultBattleGUI>());
        var touch = Live<TouchController>();
        Assert.False(touch.enabled);
        Assert.Contains("UFE music: AfterBattleMusic", Run("wait 0.2"));
        Run("key Escape");
        // Leaving with Escape turns the touch controls back on.
        Assert.True(touch.enabled);
    }

    [Fact]
    public void PagingSettingsAndSwipesTurnThePages()
    {
        // The setup is three pages with a one-second delay, autoplay and replay. After 2.1 seconds
        // the content has moved two pages, to -2160. One more second wraps it back to 0.
        Run("spawn PageView", "UIPaging.SetPages 3", "UIPaging.SetDelay 1", "UIPaging.SetAutoPlay true", "UIPaging.SetAutoRePlay true", "UIPaging.Done", "wait 2.1");
        Assert.Equal(-2160, Page());
        Run("wait 1");
        Assert.Equal(0, Page());
        // A drag in one direction moves one page, to -1080, and the opposite drag returns to 0.
        Run("drag 300 100");
        Assert.Equal(-1080, Page());
        Run("drag 100 300");
        Assert.Equal(0, Page());
        // SetPages without a number fails to parse, and the harness prints the FormatException
        // rather than letting it escape.
        Assert.Contains("Exception: FormatException", Run("UIPaging.SetPages"));
    }

    /// <summary>
    /// Horizontal offset of the paged content, read by both test classes as the current page
    /// position.
    /// </summary>
    internal static float Page() => Live<Paging>().content.anchoredPosition.x;
}
