/*
 * Drives the level map panel and the screens reached from it: opening and closing the map with
 * animations, choosing which of the home and back buttons to show, and starting level, endless or
 * tutorial runs by loading scenes. Where the map was opened from is kept in two flags, set by
 * OpenLevelMap and OpenLevelMap_Pause and read by SetHomeBackButtons and DisableLevelMap. Closing
 * then returns to the pause panel or shows the play button, as fits. Picking a level goes through
 * StartRunner(Button), which opens the level info screen; StartRunner() then stores that level and
 * loads the runner scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.SceneManagement;

public class LevelMapController : MonoBehaviour
{

    public GameObject LevelMapContainer;
    public GameObject LevelMapBackBrush;
    public GameObject LevelMapPlayButton;
    public Text StarCounter;
    public LevelScore levelScore;
    public GameObject PlayButton;
    public GameObject PregameScreen;
    private LevelData activeLevelData;
    private bool newLevel;

    private int counter;
    public bool LevelMapActive;
    public UIAnimation uiAnimation;

    public LevelInfoScreen levelInfo;
    private GameObject LevelInfoPanel;


    public GameObject Map_BackButton;
    public GameObject Map_HomeButton;

    private bool isOpenedInGame;
    private bool isOpenendInPause;



    /// <summary>
    /// LevelInfoPanel must be cached before DisablePregameScreen deactivates it. DisableLevelMap
    /// may open the play button, since the pause flag is still false here, so
    /// DisablePlayButton_Panel runs last to leave it hidden.
    /// </summary>
    private void Awake()
    {
        LevelInfoPanel = levelInfo.gameObject;
        levelInfo.SetLMC(this);
        DisablePregameScreen();
        levelScore.SetActiveLevel();
        LevelMapContainer.SetActive(true);
        DisableLevelMap();
        DisablePlayButton_Panel();
        Map_HomeButton.gameObject.SetActive(true);
        Map_BackButton.gameObject.SetActive(true);
    }

    private void Start()
    {
        uiAnimation.QuickClose(LevelMapContainer, true);
    }

    /// <summary>
    /// OpenLevelMap clears the pause flag, so the flag is set afterwards and the home and back
    /// buttons are updated again, which shows both.
    /// </summary>
    public void OpenLevelMap_Pause()
    {
        OpenLevelMap(false);
        isOpenendInPause = true;
        SetHomeBackButtons();

    }


    /// <summary>
    /// Any scene other than CharacterSelect counts as opened in game.
    /// </summary>
    public void OpenLevelMap(bool quick)
    {
        isOpenendInPause = false;

        if (SceneManager.GetActiveScene().name == "CharacterSelect") // Disable other CAMERA when using MAP in CharacterSelect
        {
            SetCameraPan(false);
            isOpenedInGame = false;
        }
        else
        {
            isOpenedInGame = true;
        }

        if (quick)
        {
            uiAnimation.QuickOpen(LevelMapContainer, true);
        }
        else
        {
            uiAnimation.OpenUIPanel(LevelMapContainer, true, Vector2.down);
        }

        SetHomeBackButtons();
        OpenMap();
    } // OpenLevelMap


    /// <summary>
    /// Paused shows home and back; in game shows home only; from CharacterSelect shows back only.
    /// </summary>
    void SetHomeBackButtons()
    {
        if (isOpenendInPause)
        {
            Map_HomeButton.gameObject.SetActive(true);
            Map_BackButton.gameObject.SetActive(true);
        }
        else if (isOpenedInGame)
        {
            Map_HomeButton.gameObject.SetActive(true);
            Map_BackButton.gameObject.SetActive(false);
        }
        else
        {
            Map_HomeButton.gameObject.SetActive(false);
            Map_BackButton.gameObject.SetActive(true);
        }
    }

    private void OpenMap()
    {

        // Checked before the buttons are shown, because HaveNewUnlockedLevel reloads the saved
        // unlock counts that ShowLevelButtons then uses.
        newLevel = levelScore.HaveNewUnlockedLevel();
        LevelMapActive = true;
        levelScore.ShowLevelButtons();

        DisablePlayButton();
    }

    public void BackHome()
    {
        GameManager.gameManager.BackToTown();
    }




    /// <summary>
    /// Closing from pause reopens the game UI and its pause panel instead of bringing back the play
    /// button.
    /// </summary>
    public void DisableLevelMap()
    {
        SetCameraPan(true);
        uiAnimation.CloseUIPanel(LevelMapContainer, Vector2.up, true, true, 2000);
        LevelMapActive = false;

        if (!isOpenendInPause)
        {
            EnablePlayButton();
        }
        else
        {
            // ReActive GameUI Panel in PAUZE mode
            GameManager.gameManager.gameUI.gameObject.SetActive(true);
            uiAnimation.OpenUIPanel(GameManager.gameManager.gameUI.PausePanel, true, Vector2.down);
        }

    }
    public void CloseLevelMap()
    {
        SetCameraPan(true);
        uiAnimation.QuickClose(LevelMapContainer, true);
    }

    public void EnablePlayButton()
    {
        if (!PlayButton.activeSelf)
        {
            uiAnimation.OpenUIPanel(PlayButton, false, Vector2.up);
        }
    }

    /// <summary>
    /// The close animation plays first, and the object is deactivated half a second later by name
    /// through Invoke. During that half second EnablePlayButton's activeSelf check still sees it as
    /// active.
    /// </summary>
    public void DisablePlayButton()
    {
        if (PlayButton.activeSelf)
        {
            uiAnimation.CloseUIPanel(PlayButton, Vector2.down, false, true, 2000);
            Invoke("DisablePlayButton_Panel", .5f);
        }
    }

    public void DisableAllPanels()
    {

        DisablePregameScreen();
        DisableLevelMap();
        DisablePlayButton();


    }

    private void DisablePlayButton_Panel()
    {
        PlayButton.SetActive(false);
    }

    /// <summary>
    /// The From tweens play the screen in from 500 units lower and from zero height up to its
    /// placed position. Meanwhile the map background fades to 75 percent alpha over one second.
    /// </summary>
    private void EnablePregameScreen(Button _source)
    {

        LevelButton source = _source.GetComponent<LevelButton>();

        PregameScreen.SetActive(true);
        LevelMapContainer.GetComponent<Image>().DOFade(.75f, 1f);
        PregameScreen.GetComponent<PreGameScreen>().LoadAchievedScore(source);
        activeLevelData = source.levelData;
        PregameScreen.transform.DOLocalMoveY(-500, .35f).From();
        PregameScreen.transform.DOScaleY(0, .15f).From();
        CloseLevelMap();
    }


    public void EnableLevelInfo()
    {
        SetCameraPan(false);
        uiAnimation.OpenUIPanel(LevelInfoPanel, true, Vector2.down);
        levelInfo.OpenLevelInfo_FromEndLevel();
    }

    public void EnableLevelInfo_FromMap(int _level)
    {
        SetCameraPan(false);
        uiAnimation.QuickOpen(LevelInfoPanel, true);
        levelInfo.OpenLevelInfo_FromMap(_level);
    }

    public void DisablePregameScreen()
    {
        SetCameraPan(true);
        LevelInfoPanel.SetActive(false);
    }

    void SetCameraPan(bool _on)
    {
        if (SceneManager.GetActiveScene().name == "CharacterSelect")
        {
        } // if charselect
    }


    /// <summary>
    /// A LevelToPlay of -1 plays the newest unlocked level. Otherwise it plays the level after the
    /// one just played, falling back to the newest unlocked level when the catalog has no next one.
    /// For example, after level 4 it tries button 5.
    /// </summary>
    public void ContinueToNextLevel()
    {

        if (PersistantData.LevelToPlay == -1) // New Game
        {
            if (levelScore.leveldata_cat.HaveLevel(levelScore.newLevelUnlocked))
            {
                StartRunner(levelScore.LevelButtons[levelScore.newLevelUnlocked]);
            }
        }
        else
        {
            if (levelScore.leveldata_cat.HaveLevel(PersistantData.LevelToPlay + 1))
            {
                StartRunner(levelScore.LevelButtons[PersistantData.LevelToPlay + 1]);
            }
            else
            {
                StartRunner(levelScore.LevelButtons[levelScore.newLevelUnlocked]);
            }
        }

    }

    /// <summary>
    /// Loads no scene: it remembers the button's level data, which StartRunner() later reads, and
    /// opens that level's info screen.
    /// </summary>
    public void StartRunner(Button _source)
    {
        activeLevelData = _source.GetComponent<LevelButton>().levelData;
        EnableLevelInfo_FromMap(activeLevelData.Level);
    }
    
    /// <summary>
    /// Both dialog buttons also close the panel, since ModalConfirmPanel adds ClosePanel after each
    /// action.
    /// </summary>
    public void StartEndlessRunner()
    {
        ModalConfirmPanel confirm = ModalConfirmPanel.Instance();
        
        EventButtonDetails flyButton = new EventButtonDetails()
        {
            action = () =>
            {
                    StartRunner_Endless();
            }
        };

        EventButtonDetails backButton = new EventButtonDetails()
        {
            action = () =>
            {
                    confirm.ClosePanel();
            }
        };

        flyButton.buttonTitle = "Fly!";
        backButton.buttonTitle = "Back";
        
        confirm.NewChoice(flyButton, backButton, "Fly in the Endless lands?");
    }


    public void StartTutorial() // Tutorial
    {
        PersistantData.isFirstPlay     = true;
        GenericSingletonClass<SceneLoader>.Instance.Load_NewScene("Runner_levels");
    }

    /// <summary>
    /// Needs activeLevelData to be set by StartRunner(Button) or EnablePregameScreen. Its level is
    /// stored in PersistantData and the game is saved before the scene load starts.
    /// </summary>
    public void StartRunner()
    {
        PersistantData.LevelToPlay = activeLevelData.Level;

        SaveLoad.Save();
     
        GenericSingletonClass<SceneLoader>.Instance.Load_NewScene("Runner_levels");
    }
    

    public void StartRunner_Endless()
    {
        SaveLoad.Save();
        SceneLoader.LoadNewScene("Runner");
    }

    public void PlayUiClick()
    {
        Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.UI_Click);
    }
}
