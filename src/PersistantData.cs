/// <summary>
/// Static state that the scenes share: it lives as long as the program and is not saved.
/// </summary>
public static class PersistantData
{
    public static UI_MenuStates ui_targetScreen = UI_MenuStates.MainMenu;
}
