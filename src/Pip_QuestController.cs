/*
 * Holds the single current quest for a level and coordinates it with the scene's QuestItem_Holder
 * objects, the quest giver and the game UI. SetupQuest runs Init to collect the holders and reset
 * the previous quest, then picks the quest from PersistantData or activeQuestType, enables
 * matching objectives and hides pickups of other types. ActivateQuest, usually called from the
 * giver, starts the quest. AddQuestProgress counts deliveries and hands off to the end-game
 * routine once Delivered reaches Target. A separate score, set up with SetupTargetScore and raised
 * by AddScore, converts to a star count where reaching the target gives 5.
 */
using System.Collections.Generic;
using Selmelin;
using UnityEngine;

public class Pip_QuestController : Singleton<Pip_QuestController>
{
	public List<QuestItem_Holder>  QuestItemHolders = new List<QuestItem_Holder>();
    /// <summary>
    /// Cached flag that HasActiveQuest and ActivateQuest write and AddQuestProgress reads directly,
    /// instead of checking _activeQuest.
    /// </summary>
    private bool                   _hasActiveQuest;
    private LevelData              _activeLevelData;

    public Pip_QuestGiver          _QuestOwner;
    private PipQuest               _activeQuest;

    private FlightControlled       _flightControl;

    public delegate void StatusChanged();
    public event StatusChanged     OnQuestReadyToFinish;

    public PipQuest                tutorialQuest;
    public PipQuest                activationQuest;
    public PipQuest                pickupQuest;
    public PipQuest                photoQuest;
    public PipQuest                puzzleQuest;
    public PipQuest                timeTrialQuest;
    [Header("Quests")]
    public QuestType               activeQuestType = QuestType.None;

    private int                    _starScore;
    private float                  _questScore; 
    /// <summary>
    /// With the default of 5, each point of score is worth one star until SetupTargetScore replaces
    /// it.
    /// </summary>
    private float                  _targetScore = 5f;

    /// <summary>
    /// Recomputes the flag from _activeQuest on every read, so it turns true as soon as
    /// SetActiveQuestType assigns a quest, even before ActivateQuest.
    /// </summary>
    public bool                    HasActiveQuest
    { 
        get
        {
            if (_activeQuest == null)
            {
                _hasActiveQuest = false;
            }
            else
            {
                _hasActiveQuest = true;
            }

            return _hasActiveQuest;
        }
    }

    public void LoadLevelData(LevelData _leveldata)
    {
        _activeLevelData = _leveldata;
    }

    public PipQuest ActiveQuest 
    {
        get { return _activeQuest; }
        set { _activeQuest = value; }
    }

    /// <summary>
    /// Rebuilds the holder list from the active QuestItem_Holder objects in the scene, then resets
    /// whichever quest and giver were set before.
    /// </summary>
    public void Init()
    {
        QuestItemHolders = new List<QuestItem_Holder>();
        QuestItem_Holder[] holders = FindObjectsOfType<QuestItem_Holder>();

        for(int i=0; i<holders.Length; i++)
        {
            QuestItemHolders.Add(holders[i]);
        }

        ResetQuest();
    }
    
    /// <summary>
    /// The owner's ResetQuest calls its own ActivateQuest, which registers the owner here again
    /// through SetQuestOwner.
    /// </summary>
    public void ResetQuest()
    {
        if(_activeQuest != null)
        {
            _activeQuest.SetQuestProgress(QuestProgress.Reset);
        }

        if(_QuestOwner != null)
        {
            _QuestOwner.ResetQuest();
        }
    }
    
    /// <summary>
    /// Acts only while the cached flag is set. Once Delivered reaches Target, OnQuestReadyToFinish
    /// listeners run before the end-game routine starts, and every later call while Delivered stays
    /// at or above Target does both again.
    /// </summary>
    public void AddQuestProgress(int amount)
    {
        if(_hasActiveQuest)
        {
            _activeQuest.AddProgress(amount);

            if(_activeQuest.Delivered >= _activeQuest.Target)
            {
                if(OnQuestReadyToFinish != null)
                {
                    OnQuestReadyToFinish();
                }
                FinishQuest();
            }
        }
    }
    
    /// <summary>
    /// Only enabled holders whose type matches the active quest get objectives. This needs
    /// _activeQuest and _QuestOwner set, as SetupQuest arranges before calling it.
    /// </summary>
    public void EnableQuestObjectives()
    {
        for(int i = 0; i < QuestItemHolders.Count; i++)
        {
            QuestItemHolders[i].Init();
            if(QuestItemHolders[i] != null && QuestItemHolders[i].isActiveAndEnabled)
            {
                if(QuestItemHolders[i].type == _activeQuest.type)
                {
                   QuestItemHolders[i].SetQuestObjectives(_QuestOwner.questCatalog, _activeQuest, true, true);
                }
            }
        }
    }

    /// <summary>
    /// Only TimeTrial and Pickup quests have a panel: the balloon feedback or the pickup counter
    /// bar, opened and reset for a fresh run. Other quest types show no panel.
    /// </summary>
    public void SetQuestUI()
    {
        if (_activeQuest == null)
        {
            return;
        }

        if(_activeQuest.type == QuestType.TimeTrial)
        {
            GameManager.gameManager.uiAnimation.OpenUIPanel(GameManager.gameManager.gameUI.ui_balloonFeedback.gameObject, -400);
            GameManager.gameManager.gameUI.ui_balloonFeedback.ResetUI();
        }
        else if(_activeQuest.type == QuestType.Pickup)
        {
            GameManager.gameManager.uiAnimation.OpenUIPanel(GameManager.gameManager.gameUI.ui_pickupCounterBar.gameObject, -400);
            GameManager.gameManager.gameUI.ui_pickupCounterBar.RegisterSliderProgress();
            GameManager.gameManager.gameUI.ui_pickupCounterBar.ResetSlider();
        }
    }

    /// <summary>
    /// Resets and closes both panels whatever the active quest type is.
    /// </summary>
    public void SetQuestUIDisabled()
    {
        GameManager.gameManager.gameUI.ui_balloonFeedback.ResetUI();
        GameManager.gameManager.gameUI.ui_pickupCounterBar.ResetSlider();
        GameManager.gameManager.uiAnimation.CloseUIPanel(GameManager.gameManager.gameUI.ui_balloonFeedback.gameObject, -400);
        GameManager.gameManager.uiAnimation.CloseUIPanel(GameManager.gameManager.gameUI.ui_pickupCounterBar.gameObject, -400);

        if (_activeQuest == null)
        {
            return;
        }
    }

    /// <summary>
    /// Shows or hides the active type's panel without resetting its contents, unlike SetQuestUI.
    /// </summary>
    public void SetQuestUIActive(bool _on)
    {
        if (_activeQuest == null)
        {
            return;
        }

        if (_on)
        {
            if (_activeQuest.type == QuestType.TimeTrial)
            {
                GameManager.gameManager.uiAnimation.OpenUIPanel(GameManager.gameManager.gameUI.ui_balloonFeedback.gameObject, -400);
            }
            else if (_activeQuest.type == QuestType.Pickup)
            {
                GameManager.gameManager.uiAnimation.OpenUIPanel(GameManager.gameManager.gameUI.ui_pickupCounterBar.gameObject, -400);
            }
        }
        else
        {
            if (_activeQuest.type == QuestType.TimeTrial)
            {
                GameManager.gameManager.uiAnimation.CloseUIPanel(GameManager.gameManager.gameUI.ui_balloonFeedback.gameObject, -400);
            }
            else if (_activeQuest.type == QuestType.Pickup)
            {
                GameManager.gameManager.uiAnimation.CloseUIPanel(GameManager.gameManager.gameUI.ui_pickupCounterBar.gameObject, -400);
            }
        }
    }

    /// <summary>
    /// Uses _activeQuest.type rather than activeQuestType; the two differ when Tutorial or None is
    /// mapped to pickupQuest.
    /// </summary>
    public void StartQuest()
    {
        // Every holder of the active type starts its logic, not only the first one.
        for(int i=0; i < QuestItemHolders.Count; i++)
        {
            if (QuestItemHolders[i].type == _activeQuest.type)
            {
                QuestItemHolders[i].StartQuestLogic();
            }
        }
    }
    
    /// <summary>
    /// Order matters. Init resets the previous quest before SetActiveQuestType replaces
    /// _activeQuest, and EnableQuestObjectives needs the new quest to match holder types.
    /// </summary>
    public void SetupQuest()
    {
        Init();

        SetFlightControl();
        SetActiveQuestType();

        EnableQuestObjectives();

        // Holders of other quest types hide their pickup children, if they have a pickup manager.
        for(int i = 0; i < QuestItemHolders.Count; i++)
        {
            if(QuestItemHolders[i].type != _activeQuest.type)
            {
                if (QuestItemHolders[i]._pickupManager != null)
                {
                    QuestItemHolders[i]._pickupManager.SetChildrenInActive();
                }
            }
        }
    }
    
    private void SetFlightControl()  
    {
        if(_flightControl == null)
        {
            _flightControl = GameManager.gameManager.localCharacter;
        }
    }
    
    public void SetQuestOwner(Pip_QuestGiver _qOwner)
    {
        _QuestOwner = _qOwner;
    }
    
    /// <summary>
    /// Any QuestTypeToPlay other than None overrides the serialized activeQuestType. Tutorial and
    /// None both use pickupQuest, and an unlisted type leaves _activeQuest as it was.
    /// </summary>
    private void SetActiveQuestType()
    {
        if(PersistantData.QuestTypeToPlay != QuestType.None)
        {
            activeQuestType = PersistantData.QuestTypeToPlay;
        }

        switch (activeQuestType)
        {
            case QuestType.Activation:

                _activeQuest = activationQuest;
                break;

            case QuestType.Pickup:

                _activeQuest = pickupQuest;
                break;

            case QuestType.Photo:

                _activeQuest = photoQuest;
                break;

            case QuestType.TimeTrial:

                _activeQuest = timeTrialQuest;
                break;

            case QuestType.Puzzle: 

                _activeQuest = puzzleQuest;
                break;

            case QuestType.Tutorial:

                _activeQuest = pickupQuest;
                break;

            case QuestType.None:

                _activeQuest = pickupQuest;
                break;

            default: break;
        }
    }

    /// <summary>
    /// Requires a quest chosen by SetActiveQuestType. Its type is recorded in SaveLoad.data_level.
    /// </summary>
    public void ActivateQuest()
    {
        _activeQuest.StartQuest();
        _hasActiveQuest         = true;
        SaveLoad.data_level.QuestType = _activeQuest.type;
    }

    /// <summary>
    /// Returns the first holder of the given type in list order, or null when none matches.
    /// </summary>
    public QuestItem_Holder GetQuestItemHolder(QuestType _type)
    {
        for(int i=0; i < QuestItemHolders.Count; i++)
        {
            if(QuestItemHolders[i].type == _type)
            {
                return QuestItemHolders[i];
            }
        }

        return null;
    }

    public QuestItem_Holder GetActiveItemHolder()
    {
        return GetQuestItemHolder(ActiveQuest.type);
    }

    public void FinishQuest()
    {
        GameManager.gameManager.StartEndGameRoutine();
    }

    /// <summary>
    /// Clears both scores so each new target starts from zero.
    /// </summary>
    public void SetupTargetScore(float _amount)
    {
        _targetScore = _amount;
        _starScore = 0;
        _questScore = 0;
    }

    /// <summary>
    /// For example, target 5 and score 3 give floor(3 / 5 * 5) = 3 stars, and target 10 and score 7
    /// give floor(3.5) = 3. A score past the target gives more than 5.
    /// </summary>
    public void AddScore(float _amount)
    {
        _questScore += _amount;
        _starScore = Mathf.FloorToInt(_questScore / _targetScore * 5);
    }

    /// <summary>
    /// Same formula as AddScore, computed from the current score.
    /// </summary>
    public int GetStarScore()
    {
        return Mathf.FloorToInt(_questScore / _targetScore * 5);
    }

    public float GetQuestScore()
    {
        return _questScore;
    }

    /// <summary>
    /// Equals 1 at the target; for example, a score of 3 against a target of 5 gives 0.6.
    /// </summary>
    public float GetQuestScoreNormalized()
    {
        return _questScore / _targetScore;
    }

}
