/// <summary>
/// Game-wide enums for balloons, splines, character parts, deaths, quests, moods, robots, skins,
/// triggers and menu screens.
/// </summary>
public enum BalloonFlicker {
    None = 0,
    All = 1,
    Last = 2,
}

public enum BezierControlPointMode {
    Free = 0,
    Aligned = 1,
    Mirrored = 2,
}

public enum CoreType {
    None = 0,
    Head = 1,
    Hair = 2,
    Body = 3,
    Legs = 4,
    Jetpack = 5,
}

/// <summary>
/// None is 2, not 0, so an unassigned DeathType defaults to DeathBallon.
/// </summary>
public enum DeathType {
    DeathBallon = 0,
    DeathEnv = 1,
    None = 2,
}

public enum EddyAnimations {
    idle = 0,
    appear = 1,
    dissapear = 2,
    talk = 3,
    hidden = 4,
}

/// <summary>
/// Quit and retry are each split into a finish-screen case and an in-game case; a default EndCause
/// is FinishQuit, not None.
/// </summary>
public enum EndCause {
    FinishQuit = 0,
    FinishRetry = 1,
    InGameQuit = 2,
    InGameRetry = 3,
    None = 4,
}

public enum MainGameState {
    editor = 0,
    mainMenu = 1,
    levels = 2,
}

/// <summary>
/// Error sits at 8 between Nothing and Energetic, so the numbers do not follow any order of
/// meaning; code storing moods as integers depends on these exact values.
/// </summary>
public enum Mood {
    Angry = 0,
    Dissapointed = 1,
    Indifferent = 2,
    Insecure = 3,
    Shocked = 4,
    Laidback = 5,
    Joyful = 6,
    Nothing = 7,
    Error = 8,
    Energetic = 9,
}

[System.Serializable]
public enum ObjectType {
    All = 0,
    Stand = 1,
    Hang = 2,
    Carpet = 3,
    Color = 4,
    Building = 5,
    Boost_Height = 6,
    Boost_Speed = 7,
    Boost_Energy = 8,
}

public enum PartTypeDetail {
    none = 0,
    Body = 1,
    Arm = 2,
    Jetpack = 3,
    legFront = 4,
    legBack = 5,
    footFront = 6,
    footBack = 7,
    neck = 8,
    scarf = 9,
    head = 10,
    eye = 11,
    headTop = 12,
    headBobble = 13,
}

[System.Serializable]
public enum ProducedType {
    Default = 0,
    FlowerPot_1 = 1,
    FlowerPot_2 = 2,
    FlowerPot_3 = 3,
    PlantInPot = 4,
    HangLamp = 5,
    Carpet_1 = 6,
}

/// <summary>
/// QuestBarState describes the bar's display, while QuestProgress tracks the quest itself; both use
/// 0 for their starting state.
/// </summary>
public enum QuestBarState {
    Locked = 0,
    NewQuest = 1,
    Active = 2,
    Activation = 3,
    Highlight = 4,
}

public enum QuestProgress {
    NotActive = 0,
    Finish = 1,
    Active = 2,
    ReadyToFinish = 3,
    Reset = 4,
}

public enum QuestStatusBarStates {
    QuestStarted = 0,
    QuestCompleted = 1,
    QuestCancelled = 2,
    QuestReward = 3,
    QuestInformation = 4,
    QuestInProgress = 5,
    QuestNotAvailable = 6,
    StartInformation = 7,
    TutorialStart = 8,
    CustomHeader = 9,
}

/// <summary>
/// None is 6, so a default QuestType is Activation.
/// </summary>
public enum QuestType {
    Activation = 0,
    Pickup = 1,
    Photo = 2,
    TimeTrial = 3,
    Puzzle = 4,
    Tutorial = 5,
    None = 6,
}

public enum QuestWindowState {
    Open_full = 0,
    Open_single = 1,
    Closed = 2,
}

/// <summary>
/// Values run 0 to 24 with no gaps, giving 25 names.
/// </summary>
public enum RobotNames {
    Ben = 0,
    Martha = 1,
    Narcis = 2,
    Lenni = 3,
    Steffy = 4,
    Edward = 5,
    Destiny = 6,
    Puk = 7,
    Forgat = 8,
    Ty = 9,
    Numbered = 10,
    Bzzzt = 11,
    Royalty = 12,
    Justi = 13,
    Model0 = 14,
    Mine = 15,
    NotANumber = 16,
    Gangster = 17,
    Eater = 18,
    Evil = 19,
    NoVision = 20,
    Bargain = 21,
    Love = 22,
    InfiniteInformation = 23,
    Anne = 24,
}

public enum SkinState {
    Locked = 0,
    Unlocked = 1,
}

/// <summary>
/// Once, Loop and PingPong choose what a walker does at the end of a spline.
/// </summary>
public enum SplineWalkerMode {
    Once = 0,
    Loop = 1,
    PingPong = 2,
}

/// <summary>
/// OneShot is listed after the three collision phases and is the only member not named after one.
/// </summary>
public enum TriggerType {
    Enter = 0,
    Stay = 1,
    Exit = 2,
    OneShot = 3,
}

public enum UI_ButtonState {
    PressableDisabled = 0,
    Locked = 1,
    Unlocked = 2,
    Selected = 3,
}

/// <summary>
/// Hidden is the last value, 8, so a default menu state is Start.
/// </summary>
public enum UI_MenuStates {
    Start = 0,
    MainMenu = 1,
    LevelSelect = 2,
    CharacterSelect = 3,
    Shop = 4,
    Workshop = 5,
    Settings = 6,
    Play = 7,
    Hidden = 8,
}
