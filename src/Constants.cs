/// <summary>
/// Values that the menus hand on to the gameplay.
/// </summary>
public static class Constants
{
    /// <summary>
    /// The level to play: progress in the episode plus six for each episode before it.
    /// </summary>
    public static int selectedLevel;

    /// <summary>
    /// One line for each episode, spoken before its first level; the first episode has none spoken.
    /// </summary>
    public static string[] enemyDialogues = { "Who let you in?", "You beat my men. Not me.", "This city is mine." };
    public static string[] playerDialogues = { "I did.", "We will see.", "Not for long." };
}
