/*
 * Drives the level-select map: it grants newly earned stars for the last played quest and selects
 * the level to play. Init loads the last-played record and the star count, which is read from the
 * hard-currency amount, makes the reward stars opaque and initialises every stage area.
 * ActivateLevelSelect restarts a coroutine that finds the quest button matching that record and,
 * on a positive unclaimed gain, flies reward stars, adds the gain to the currency, marks it
 * claimed and saves it. The coroutine then recentres the camera and runs the unlock sequence for
 * each area whose cost the star total meets. SetActiveLevel stores the chosen level and quest type
 * in PersistantData and opens that quest's info panel.
 */
using com.ootii.Messages;
using DG.Tweening;
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections;
using UnityEngine;

public class UI_LevelSelectManager : MonoBehaviour {

    public UI_ManagerMenu ui_managerMenu;
    private ProCamera2DPanAndZoom pan;

    /// <summary>
    /// Stays null until SetActiveLevel assigns it.
    /// </summary>
    LevelData _activeLevelData;
    UI_StageArea[] _areas;


    [Header("Quests")]
    public QuestType activeQuestType = QuestType.None;
    public PipQuest tutorialQuest;
    public PipQuest activationQuest;
    public PipQuest pickupQuest;
    public PipQuest photoQuest;
    public PipQuest puzzleQuest;
    public PipQuest timeTrialQuest;

    /// <summary>
    /// May be null when nothing has been saved; StartStageAreaSequence then skips the reward pass
    /// entirely.
    /// </summary>
    LastPlayedLevel _lastPlayedLevel;

    /// <summary>
    /// Mirrors the hard-currency amount through LoadStars; AddNewStars raises this and the currency
    /// together.
    /// </summary>
    public int _stars;
    public GameObject _selectedCharacter;

    /// <summary>
    /// Set to the rewarded quest button so the camera frames it, and released at the end of the
    /// sequence.
    /// </summary>
    Transform _mapTarget;
    /// <summary>
    /// Kept so ActivateLevelSelect can stop a running sequence before it starts a new one.
    /// </summary>
    Coroutine _stageAreaSeq;

    /// <summary>
    /// ShootRewardStar indexes this by star number, so it needs at least as many entries as the
    /// largest single gain.
    /// </summary>
    public SpriteRenderer[] _rewardStar;

    private void Awake()
    {
        PersistantData.LevelDataToPlay = null;

        _areas = GetComponentsInChildren<UI_StageArea>();
    }

    public void Init()
    {
        PersistantData.LevelDataToPlay = null;

        pan = ProCamera2D.Instance.GetComponent<ProCamera2DPanAndZoom>();

        LoadLastPlayedLevel();
        LoadStars();

        // A zero-duration DOFade sets alpha to 1 at once, undoing the fade-out left by a previous
        // reward flight.
        for (int i = 0; i < _rewardStar.Length; i++)
            _rewardStar[i].DOFade(1f, 0f);

        for (int i = 0; i < _areas.Length; i++)
            _areas[i].Init();
    }

    public LevelData GetLevelData()
    {
        return _activeLevelData;
    }

    public void ActivateLevelSelect()
    {
        // Stopping the old run first means only one sequence moves the camera and grants stars at
        // a time.
        if (_stageAreaSeq != null)
            StopCoroutine(_stageAreaSeq);

        _stageAreaSeq = StartCoroutine(StartStageAreaSequence());
    }

    public void LoadLastPlayedLevel()
    {
        _lastPlayedLevel = SaveLoad.LoadLastPlayedData();
    }

    IEnumerator StartStageAreaSequence()
    {
        if (_lastPlayedLevel != null)
        {
            // Gain is new stars minus old stars, with old stars clamped at 0; e.g. StarsReached 3
            // and OldStars -1 gives 3, and OldStars 2 gives 1.
            int _amount = _lastPlayedLevel.StarsReached - Mathf.Clamp(_lastPlayedLevel.OldStars, 0, 99999);

            for (int i = 0; i < _areas.Length; i++)
            {

                if(_areas[i]._levelData.SceneName == _lastPlayedLevel.SceneName)
                {
                    _areas[i].Init();

                    for (int k = 0; k < _areas[i]._stageQuestButtons.Length; k++)
                    {
                        if (_areas[i]._stageQuestButtons[k].type == _lastPlayedLevel.QType)
                        {
                            // Claimed is saved with the record, so the same gain is not paid again
                            // on a later visit.
                            if (_amount > 0 && !_lastPlayedLevel.Claimed)
                            {

                                _mapTarget = _areas[i]._stageQuestButtons[k].transform;

                                ProCamera2D.Instance.AddCameraTarget(_mapTarget, 1f);

                                ShootRewardStar(_amount, _areas[i]._stageQuestButtons[k].transform.position);
                                AddNewStars(_amount);

                                _lastPlayedLevel.Claimed = true;

                                _areas[i]._stageQuestButtons[k].SetRating(_lastPlayedLevel.StarsReached);
                                _areas[i].UnlockNextLevelsInArea();

                                SaveLoad.SaveLastPlayedData(_lastPlayedLevel);
                            }
                            // This pause runs for every matching button, whether or not a reward
                            // was granted.
                            yield return new WaitForSeconds(0.5f);
                        }
                    }

                }
            }
        }

        pan.CenterPanTargetOnCamera();
        yield return new WaitForSeconds(0.25f);

        if (_mapTarget != null)
            ProCamera2D.Instance.RemoveCameraTarget(_mapTarget, 1.5f);

        SetNewStageUnlocked();
    }

    void SetNewStageUnlocked()
    {
        // Reloading from the currency makes the total include any stars just added.
        LoadStars();

        for (int i = 0; i < _areas.Length; i++)
        {
            if (_stars >= _areas[i]._levelData.Costs)
            {
                _areas[i].StarUnlockSequence();
            }
        }
    }

    public void SetActiveLevel(LevelData _levelD, QuestType _type)
    {
        // Clears the highlight on every quest button before the new selection is opened.
        for (int x = 0; x < _areas.Length; x++)
        {
            for (int i = 0; i < _areas[x]._stageQuestButtons.Length; i++)
            {
                _areas[x]._stageQuestButtons[i].SetBorder(false);
            }
        }

        _activeLevelData = _levelD;

        // StartLevel in the menu manager reads these values when the level actually starts.
        PersistantData.QuestTypeToPlay = _type;

        PersistantData.LevelDataToPlay = _levelD;

        // Each quest type opens its own quest definition; Activation and None have no branch, so
        // no panel opens for them. Time trials also show the saved best time.
        if(_type == QuestType.Pickup)
            ui_managerMenu.ui_stageInfo.OpenLevelInfoPanel(_activeLevelData, pickupQuest, true);
        else if(_type == QuestType.TimeTrial)
        {
            ui_managerMenu.ui_stageInfo.OpenLevelInfoPanel(_activeLevelData, timeTrialQuest, true);
            float _bestTime = SaveLoad.GetBestTime(_activeLevelData.Level);
            ui_managerMenu.ui_stageInfo.ui_leaderboardPanel.SetData(_bestTime, -1f);
            ui_managerMenu.ui_stageInfo.ui_leaderboardPanel.OpenPanel();
        }
        if (_type == QuestType.Photo)
            ui_managerMenu.ui_stageInfo.OpenLevelInfoPanel(_activeLevelData, photoQuest, true);
        if (_type == QuestType.Puzzle)
            ui_managerMenu.ui_stageInfo.OpenLevelInfoPanel(_activeLevelData, puzzleQuest, true);
        if (_type == QuestType.Tutorial)
            ui_managerMenu.ui_stageInfo.OpenLevelInfoPanel(_activeLevelData, tutorialQuest, true);
    }

    void ShootRewardStar(int _amount, Vector3 _from)
    {
        // Viewport (1,1) is the top-right corner; the negated camera z puts the point on the z = 0
        // plane for a camera placed at negative z.
        Vector3 _viewPosition = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, -Camera.main.transform.position.z));

        for (int i = 0; i < _amount; i++)
        {
            _rewardStar[i].DOFade(1f, 0f);
            // Completing any running tweens first makes a repeat reward start from a clean state.
            _rewardStar[i].DOKill(true);
            _rewardStar[i].transform.DOKill(true);
            _rewardStar[i].transform.position = _from;
            // Stars launch 0.2 s apart and fade over the last 0.25 s of their 1 s flight; e.g.
            // star 2 starts at 0.4 s and begins fading at 1.15 s.
            _rewardStar[i].transform.DOMove(_viewPosition, 1f).SetEase(Ease.InBack).SetDelay(i * 0.2f);
            _rewardStar[i].transform.DOPunchScale(new Vector3(5f, 5f, 5f), 1f, 1, 1f).SetDelay(i * 0.2f).SetEase(Ease.InBack);
            _rewardStar[i].DOFade(0f, 0.25f).SetDelay(0.75f + i * 0.2f);
        }
    }

	private void AddNewStars(int _amount)
	{
		_stars += _amount;
		Globals.GameGlobals.ui_perm.ui_currency.AddHardCurrency(_amount);
	}
	private void LoadStars()
	{
		_stars = Globals.GameGlobals.ui_perm.ui_currency.Hardcurreny_Amount;
	}
}
