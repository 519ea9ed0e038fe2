/// <summary>
/// Tag names that the menus look for.
/// </summary>
public static class Tags
{
    public const string LevelSelectionMenu = "LevelSelectionMenu";
    public const string UnlockLevel = "UnlockLevel";
    public const string AdsNotAvaliable = "AdsNotAvaliable";
}
