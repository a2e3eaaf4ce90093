using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Com.LuisPedroFonseca.ProCamera2D;

/// <summary>
/// The level's controller. Init builds the character at the level's spawn point once the level
/// scene is in; the states then run from the balloon's landing to the end of the flight, and the
/// end routine scores, saves and shows the end screens.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager gameManager;

    public enum GameStates
    {
        PreGame,
        Ready,
        Flight,
        Crashed,
        Pause,
        GameEnd,
        PhotoMode,
        Reset
    }

    [Header("Character")]
    public FlightControlled localCharacter;
    public FlightControlled flightControl;
    public CharacterConstructor characterConstructor;
    [HideInInspector] public SpawnPoint spawnPoint;

    [Header("UI")]
    public GameUI gameUI;
    public UIAnimation uiAnimation;
    public UI_StageClear ui_stageClear;
    public FinishLevelScreen finishLevelScreen;
    public StartPanelInfo startPanelInfo;
    public UI_EndScreen ui_endScreen;

    [Header("Level")]
    public Pip_QuestController pip_questController;
    public Thunderstorm thunderStorm;
    public FX_Manager fx_Manager;
    public DialogDB dialog;
    public LevelData_Catalogus levelCatalog;
    public ParticleSystem FX_Hitwall;

    [Header("Sprites")]
    public Sprite Collectable_Currency;
    public Sprite Pickup_CogWheel;
    public Sprite Pickup_LightBulb;
    public Sprite Pickup_Drop;

    [Header("Run")]
    public LevelData activeLevelData;
    public LevelData_Save activeLevelDataSave;
    public FlightData activeFlightData = new FlightData();
    public bool FirstRun;
    public bool IsTouched;
    /// <summary>The way the player steers: towards the touch, or sideways and up with the keys.</summary>
    public Vector2 moveDirection = Vector2.up;
    public bool Reverse_Controls;
    public bool RunnerStart;
    public float DistanceReached;
    public bool QuestFinished;
    public int QuestsFinished;
    public float crashRetryDelay = 2f;
    public float endScreenDelay = 2f;

    private GameStates gameState = GameStates.PreGame;
    private GameStates stateBeforePause;

    public GameStates getGameState
    {
        get { return gameState; }
    }

    void Awake()
    {
        gameManager = this;
    }

    /// <summary>
    /// The runner's scene is loaded on its own, with no menu to call Init: its character is made
    /// here and waits for the first touch, which flies it at once.
    /// </summary>
    void Start()
    {
        if (RunnerStart)
        {
            characterConstructor.CreateCharacter();
            gameUI.Init();
            SetGameState(GameStates.Ready);
        }
    }

    /// <summary>
    /// Called when the level scene is allowed in; the scene itself arrives a frame or more later.
    /// </summary>
    public void Init()
    {
        activeLevelData = PersistantData.LevelDataToPlay;
        activeLevelDataSave = SaveLoad.LoadLevelData(activeLevelData.Area, activeLevelData.Level);
        activeLevelDataSave.LevelStart++;
        SaveLoad.data_level = activeLevelDataSave;
        FirstRun = SaveLoad.GetTutorialSteps() <= 1;
        QuestsFinished = 0;
        // The run starts from no quest score, as the level's freshly loaded quest controller would.
        pip_questController.SetupTargetScore(5f);
        gameState = GameStates.PreGame;
        // A level started straight from the end of another (the tutorial's lightning) does not
        // keep that level's end screen.
        ui_stageClear.ClosePanel();

        StopAllCoroutines();
        StartCoroutine(InitLevel());
    }

    IEnumerator InitLevel()
    {
        while (!SceneManager.GetSceneByName(activeLevelData.SceneName).isLoaded)
        {
            yield return null;
        }

        spawnPoint = FindObjectOfType<SpawnPoint>();
        if (thunderStorm == null)
        {
            thunderStorm = FindObjectOfType<Thunderstorm>();
        }

        characterConstructor.CreateCharacter();
        localCharacter.transform.position = spawnPoint.transform.position;
        startPanelInfo.FillFields(localCharacter);

        pip_questController.LoadLevelData(activeLevelData);
        foreach (Pip_QuestGiver giver in FindObjectsOfType<Pip_QuestGiver>())
        {
            giver.Init();
        }
        pip_questController.SetupQuest();
        ActivateQuest();

        gameUI.Init();
        gameUI.LoadReverseControls();

        SetGameState(GameStates.PreGame);
    }

    public void SetGameState(GameStates _state)
    {
        if (gameState == GameStates.Pause && _state != GameStates.Pause)
        {
            Time.timeScale = 1;
            gameUI.PausePanel.SetActive(false);
        }

        gameState = _state;

        switch (_state)
        {
            case GameStates.PreGame:
                Time.timeScale = 1;
                QuestFinished = false;
                DistanceReached = 0;
                activeFlightData = new FlightData();
                activeFlightData.PipID = PersistantData.selectedPipID;
                spawnPoint.balloon.SetState(Balloon.BalloonState.Landing, FirstRun);
                break;
            case GameStates.Ready:
                localCharacter.SetFlightState(FlightControlled.Flight_States.wait);
                break;
            case GameStates.Crashed:
                StartCoroutine(RetryAfterCrash());
                break;
            case GameStates.Pause:
                Time.timeScale = 0;
                gameUI.PausePanel.SetActive(true);
                break;
            case GameStates.Reset:
                ResetLevel();
                break;
        }
    }

    void Update()
    {
        switch (gameState)
        {
            case GameStates.PreGame:
                // The run is ready once the balloon has landed and waits.
                if (spawnPoint != null && spawnPoint.balloon.state == Balloon.BalloonState.Waiting)
                {
                    SetGameState(GameStates.Ready);
                }
                break;
            case GameStates.Flight:
                activeFlightData.Duration += Time.deltaTime;
                break;
        }

        UpdateMoveDirection();
    }

    void UpdateMoveDirection()
    {
        if (localCharacter == null)
        {
            return;
        }

        if (Input.touchCount > 0)
        {
            Vector3 touch = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            Vector2 toTouch = touch - localCharacter.transform.position;
            if (toTouch != Vector2.zero)
            {
                moveDirection = toTouch.normalized;
            }
        }
        else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
        {
            float x = (Input.GetKey(KeyCode.RightArrow) ? 1 : 0) - (Input.GetKey(KeyCode.LeftArrow) ? 1 : 0);
            moveDirection = new Vector2(x, 1).normalized;
        }
    }

    /// <summary>
    /// Pauses the run, or takes it up again where it was when already paused.
    /// </summary>
    public void PauseGame()
    {
        if (gameState == GameStates.Pause)
        {
            SetGameState(stateBeforePause);
        }
        else
        {
            stateBeforePause = gameState;
            SetGameState(GameStates.Pause);
        }
    }

    /// <summary>
    /// After a crash the level starts again at the balloon for one life; with no lives left the
    /// player is offered a refill.
    /// </summary>
    IEnumerator RetryAfterCrash()
    {
        yield return new WaitForSeconds(crashRetryDelay);

        if (gameState != GameStates.Crashed)
        {
            yield break;
        }

        EnergyControl energy = Globals.GameGlobals.energyControl;
        if (FirstRun || !SaveLoad.UseEnergy || energy._currentEnergy > 0)
        {
            if (!FirstRun)
            {
                energy.UseEnergy();
            }
            SetGameState(GameStates.Reset);
        }
        else
        {
            Globals.GameGlobals.ui_perm.ui_Energy.RetryPressed_NoEnergy();
        }
    }

    void ResetLevel()
    {
        localCharacter.ContinueFlight();
        spawnPoint.balloon.CharacterOnboard = true;
        pip_questController.SetupQuest();
        ActivateQuest();
        gameUI.Init();
        SetGameState(GameStates.PreGame);
    }

    /// <summary>
    /// The level's quest starts with the run. The tutorial's robot and intro hand theirs out
    /// themselves.
    /// </summary>
    void ActivateQuest()
    {
        if (activeLevelData.IsTutorial)
        {
            return;
        }
        pip_questController.ActivateQuest();
        pip_questController.SetQuestUI();
        gameUI.ui_questInformation.SetState(QuestStatusBarStates.QuestStarted);
    }

    public void CollectedSoftCurrency(int _amount)
    {
        activeFlightData.LevelPickups += _amount;
    }

    public void StartEndGameRoutine()
    {
        if (gameState == GameStates.GameEnd)
        {
            return;
        }
        StartCoroutine(EndGameRoutine());
    }

    IEnumerator EndGameRoutine()
    {
        SetGameState(GameStates.GameEnd);
        QuestFinished = true;

        PipQuest quest = pip_questController.ActiveQuest;
        SaveRun(quest);

        yield return new WaitForSeconds(endScreenDelay);

        // The quest is finished only now: the robot and the quest's items still act on it being
        // ready to finish when the end starts.
        if (quest != null && quest.progress == QuestProgress.ReadyToFinish)
        {
            quest.SetQuestProgress(QuestProgress.Finish);
            QuestsFinished++;
        }

        finishLevelScreen.LoadFinalScore();
        ui_stageClear.LoadContentPanel();
        ui_endScreen.UI_LoadEndScreen();
    }

    /// <summary>
    /// Keeps the run's stars, score and time in the level's save, and notes the level and the stage
    /// chosen for it as the last one played, so the level map can give its star reward.
    /// </summary>
    void SaveRun(PipQuest quest)
    {
        LevelData_Save save = activeLevelDataSave;
        int oldStars = StarsOf(save, quest != null ? quest.type : QuestType.None);

        save.QuestType = quest != null ? quest.type : QuestType.None;
        save.StarScore = pip_questController.GetStarScore();
        save.Score = pip_questController.GetQuestScore();
        save.QuestDuration = activeFlightData.Duration;
        save.deathType = DeathType.None;

        save.LevelFinished++;
        if (save.LevelTime <= 0 || activeFlightData.Duration < save.LevelTime)
        {
            save.LevelTime = activeFlightData.Duration;
            // The leaderboards are named after the level number the player sees.
            Singleton<SocialManager>.Instance.SubmitScore(activeLevelData.Level + 1, save.LevelTime);
        }

        int stars = Mathf.Max(oldStars, save.StarScore);
        switch (save.QuestType)
        {
            case QuestType.Pickup:
                save.Q_Pickup_Score = stars;
                break;
            case QuestType.TimeTrial:
                save.Q_Time_Score = stars;
                break;
            case QuestType.Puzzle:
                save.Q_Puzzle_Score = stars;
                break;
        }
        SaveLoad.SaveLevelData(save);

        LastPlayedLevel last = new LastPlayedLevel();
        last.SceneName = activeLevelData.SceneName;
        last.QType = pip_questController.activeQuestType;
        last.StarsReached = save.StarScore;
        last.OldStars = Mathf.Max(oldStars, 0);
        last.Claimed = false;
        SaveLoad.SaveLastPlayedData(last);
    }

    static int StarsOf(LevelData_Save save, QuestType type)
    {
        switch (type)
        {
            case QuestType.Pickup:
                return save.Q_Pickup_Score;
            case QuestType.TimeTrial:
                return save.Q_Time_Score;
            case QuestType.Puzzle:
                return save.Q_Puzzle_Score;
            default:
                return -1;
        }
    }

    /// <summary>
    /// The end of the level's sequence: the camera lets the character go and holds still.
    /// </summary>
    public void EndSeq_Camera()
    {
        ProCamera2D.Instance.RemoveCameraTarget(localCharacter.transform, 1f);
    }

    public void BackToTown()
    {
        Time.timeScale = 1;
        StopAllCoroutines();
        PersistantData.ui_targetScreen = UI_MenuStates.MainMenu;
        // Without the menu scene (the runner) the menu is loaded through the Loader.
        if (Globals.GameGlobals == null)
        {
            SceneLoader.Instance.Load_NewScene("CharacterSelect");
            return;
        }
        Globals.GameGlobals.SetGameState(MainGameState.mainMenu);
    }

    public void RetryLevel()
    {
        PlayLevel(activeLevelData);
    }

    public void NextLevel()
    {
        if (levelCatalog.HaveLevel(activeLevelData.Level + 1))
        {
            PlayLevel(levelCatalog.GetLevelData(activeLevelData.Level + 1));
        }
        else
        {
            BackToTown();
        }
    }

    /// <summary>
    /// A play costs a life, as from the level map; without one the refill dialog opens instead.
    /// </summary>
    void PlayLevel(LevelData _level)
    {
        if (!Globals.GameGlobals.energyControl.SpendLifeToPlay())
            return;

        Time.timeScale = 1;
        StopAllCoroutines();
        ui_stageClear.ClosePanel();
        PersistantData.LevelDataToPlay = _level;
        PersistantData.LevelToPlay = _level.Level;
        Globals.GameGlobals.SetGameState(MainGameState.levels);
    }
}
