using UnityEngine;

/// <summary>
/// Static state that the scenes share: it lives as long as the program and is not saved.
/// </summary>
public static class PersistantData
{
    public static LevelData LevelDataToPlay;
    /// <summary>-1: no level was played yet.</summary>
    public static int LevelToPlay = -1;
    public static int AreaToPlay;
    public static QuestType QuestTypeToPlay = QuestType.None;

    /// <summary>-1: no character was chosen, so the default one is built.</summary>
    public static int selectedPipID = -1;
    public static int selectedPipSkinID;

    public static UI_MenuStates ui_targetScreen = UI_MenuStates.MainMenu;
    public static bool isFirstPlay;
    public static bool AllLevelUnlocked;
    public static bool UsePushNotifications = true;
    public static Resolution OriginalResolution = Screen.currentResolution;

    public static int TimesSinceAdWatched;
    public static int AdsWatchedThisSession;
    public static bool AdWatchedLastPlay;

    public static void ResetPersistantData()
    {
        LevelDataToPlay = null;
        LevelToPlay = -1;
        AreaToPlay = 0;
        QuestTypeToPlay = QuestType.None;
        selectedPipID = -1;
        selectedPipSkinID = 0;
        ui_targetScreen = UI_MenuStates.MainMenu;
        isFirstPlay = false;
        AllLevelUnlocked = false;
        UsePushNotifications = true;
        TimesSinceAdWatched = 0;
        AdsWatchedThisSession = 0;
        AdWatchedLastPlay = false;
    }
}
