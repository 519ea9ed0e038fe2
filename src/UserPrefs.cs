using UnityEngine;

/// <summary>
/// The player's progress and settings, saved in PlayerPrefs. A new player has the first episode
/// and the first texture unlocked, and has given no consent.
/// </summary>
public static class UserPrefs
{
    public const int maxBossLevels = 5;

    public static bool isConsentGiven;
    public static bool isBattleModeUnlocked;
    public static int selectedTexture;
    public static bool[] playerTexturesUnlock = { true, false, false };
    /// <summary>
    /// Progress inside each episode.
    /// </summary>
    public static int[] currentLevelsArray = new int[3];
    /// <summary>
    /// Levels in each episode; DialogueManager counts six to an episode too.
    /// </summary>
    public static int[] maxLevelsArray = { 6, 6, 6 };
    public static bool[] unlockLevelsArray = { true, false, false };
    public static bool[] CompleteLevelsArray = new bool[3];

    /// <summary>
    /// Progress in the furthest unlocked episode, the one the level selection opens on.
    /// </summary>
    public static int currentLevel
    {
        get { return currentLevelsArray[System.Array.LastIndexOf(unlockLevelsArray, true)]; }
        set { currentLevelsArray[System.Array.LastIndexOf(unlockLevelsArray, true)] = value; }
    }

    public static void Load()
    {
        isConsentGiven = PlayerPrefs.GetInt("isConsentGiven", 0) == 1;
        isBattleModeUnlocked = PlayerPrefs.GetInt("isBattleModeUnlocked", 0) == 1;
        selectedTexture = PlayerPrefs.GetInt("selectedTexture", 0);
        for (int i = 0; i < 3; i++)
        {
            playerTexturesUnlock[i] = PlayerPrefs.GetInt("playerTexturesUnlock" + i, i == 0 ? 1 : 0) == 1;
            currentLevelsArray[i] = PlayerPrefs.GetInt("currentLevelsArray" + i, 0);
            unlockLevelsArray[i] = PlayerPrefs.GetInt("unlockLevelsArray" + i, i == 0 ? 1 : 0) == 1;
            CompleteLevelsArray[i] = PlayerPrefs.GetInt("CompleteLevelsArray" + i, 0) == 1;
        }
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("isConsentGiven", isConsentGiven ? 1 : 0);
        PlayerPrefs.SetInt("isBattleModeUnlocked", isBattleModeUnlocked ? 1 : 0);
        PlayerPrefs.SetInt("selectedTexture", selectedTexture);
        for (int i = 0; i < 3; i++)
        {
            PlayerPrefs.SetInt("playerTexturesUnlock" + i, playerTexturesUnlock[i] ? 1 : 0);
            PlayerPrefs.SetInt("currentLevelsArray" + i, currentLevelsArray[i]);
            PlayerPrefs.SetInt("unlockLevelsArray" + i, unlockLevelsArray[i] ? 1 : 0);
            PlayerPrefs.SetInt("CompleteLevelsArray" + i, CompleteLevelsArray[i] ? 1 : 0);
        }
        PlayerPrefs.Save();
    }
}
