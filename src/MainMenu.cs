/*
 * Awake records first-run status, saves tutorial step 6 for returning players whose step is below
 * 1, and loads energy. Start then loads the intro cinematic when the tutorial step is 0 or lower,
 * and otherwise loads CharacterSelect.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public LevelData StartLevel;
    public string IntroCinematic;
    private string SceneToLoad;
    private AsyncOperation _load;
    public Loader _loader;

    private void Awake()
    {
        SaveLoad.IsFirstRun();

        //CHECK IF TUTORIAL HAS BEEN COMPLETE|| Skips this shit
        if (!SaveLoad.FirstTimeRun)
        {
            if (SaveLoad.GetTutorialSteps() < 1)
            {
                SaveLoad.SaveTutorialStep(6);
            }
        }

        SaveLoad.LoadEnergy();
    }

    // Use this for initialization
    private void Start()
    {
        StartGame();
    }

    public void StartGame()
    {
        PersistantData.ui_targetScreen = UI_MenuStates.MainMenu;
        if (SaveLoad.GetTutorialSteps() <= 0)
        {
            _loader.LoadScene(IntroCinematic);
        }
        else
        {
            _loader.LoadScene("CharacterSelect");
        }
    }
}
