/// <summary>
/// State shared by the menus and the gameplay.
/// </summary>
public class GameManager : SingeltonBase<GameManager>
{
    public enum GameMode { CampaignMode, SurvivalMode, BattleMode }

    /// <summary>
    /// The menus; the first three in the order that MenuManager steps through them.
    /// </summary>
    public enum GameState { MAINMENU, LEVELSELECTION, GAMEPLAY, PLAYERSELECTION, ENEMYSELECTION }

    public bool isPrefLoaded;
    /// <summary>
    /// Seconds that the prefs load is given.
    /// </summary>
    public float userPrefsLoadTime = 0.5f;
    /// <summary>
    /// Set by the gameplay when it unlocks an episode (index episodeUnlockedNumber), so the menus
    /// open the campaign and play the unlock once.
    /// </summary>
    public bool isEpisodeUnlocked;
    public int episodeUnlockedNumber;
    public GameMode currentGameMode;
}
