/*
 * Manages one quest's quest items: it chooses which items are shown, sets the quest's target from
 * how many were shown, and reacts to each triggered item according to QuestType. The calls run in
 * this order: Init, then SetQuestObjectives (which calls SetupQuestLogic when switched on), then
 * StartQuestLogic. Pickup and Tutorial quests send items into the local character's backpack and
 * dim uncollected items while it is full. TimeTrial quests run a chain of balloons through
 * CurBalloon and MissStreak, where a second explosion before the streak is cleared crashes the
 * game.
 */
using UnityEngine;
using UnityEngine.Events;

public class QuestItem_Holder : MonoBehaviour
{
    public QuestType type;
    public int _maxDisplayedQuestItems = 10;
    public Pip_QuestItem[] questItemsList;
    public QuestCatalog _catalog;
    public PipQuest _quest;
    public PickupManager _pickupManager;
    /// <summary>
    /// Number of items the last SetQuestObjectives call switched on, or counted as uncollected when
    /// switching off; it becomes the quest's Target and the basis of the target score.
    /// </summary>
    public int _activatedCount;

    public TtFeedback UIFeedback;
    /// <summary>
    /// Balloons exploded since the last hit that advanced the chain; BalloonExplode treats 1 as a
    /// warning and anything higher as a crash.
    /// </summary>
    public int MissStreak;
    /// <summary>
    /// Index into questItemsList of the balloon now counting down; it can run past the end, and
    /// GetCurrentBalloon then returns null.
    /// </summary>
    private int CurBalloon;

    #region EventHandling
    public delegate void GetNewQuestItem();

    /// <summary>
    /// Static, so shared by every holder; Init sets both events to null, which drops handlers added
    /// through any holder.
    /// </summary>
    public static event GetNewQuestItem GetQuestItem;

    public delegate void QuestItemDangered();

    public static event QuestItemDangered ItemDangered;
    #endregion

    public void Init()
    {
        GetQuestItem = null;
        ItemDangered = null;

        if (_pickupManager == null)
        {
            _pickupManager = GetComponentInChildren<PickupManager>();
        }

        // Children are searched only when the assigned list is empty; a list that already has
        // items is kept as it is.
        if (questItemsList.Length <= 0)
        {
            questItemsList = GetComponentsInChildren<Pip_QuestItem>();
        }

        DisableAll();
    }

    /// <summary>
    /// Links every item to this holder through SetupItem, hides it, and then hides the pickup
    /// manager's children.
    /// </summary>
    void DisableAll()
    {
        for (int i = 0; i < questItemsList.Length; i++)
        {
            questItemsList[i].SetupItem(this);
            questItemsList[i].GetGameObject().SetActive(false);
        }

        SetPickupsInActive();
    }

	/// <summary>
	/// _isOn decides whether the chosen items are shown. _reset first clears every collected flag,
	/// resets items and collectables and hides everything, so all items become candidates again.
	/// </summary>
	public void SetQuestObjectives(QuestCatalog _cat, PipQuest _q, bool _isOn = false, bool _reset = false)
	{
		_catalog = _cat;
		_quest = _q;
		_activatedCount = 0;

		if(_reset)
		{
			for (int i = 0; i < questItemsList.Length; i++)
			{
				questItemsList[i]._isCollected = false;
				questItemsList[i].Reset();
			}

			if(_pickupManager != null)
			{
				_pickupManager.ResetAllCollectables();
			}
            
            DisableAll();
		}

		// Every uncollected item is set to _isOn and counted, so switching off still leaves
		// _activatedCount at the number of uncollected items; the random branch runs only for a
		// Pickup quest being switched on.
		if (type != QuestType.Pickup || !_isOn)
		{
			for (int i = 0; i < questItemsList.Length; i++)
			{
				if (!questItemsList[i]._isCollected)
                {
                    questItemsList[i].GetGameObject().SetActive(_isOn);
                    questItemsList[i].SetActiveState(true);
                    _activatedCount++;
                }
			}
		}
		else
		{
            int outLoopNr = 0;

			// Stops once _maxDisplayedQuestItems items are shown, as long as that is below the
			// list length, or after 200 passes. With 30 items and a maximum of 10 it stops at 10.
			// With 8 items all 8 can be shown, the count never reaches 10, and only the 200 cap
			// ends the loop.
			while (outLoopNr < 200 && ((_activatedCount < _maxDisplayedQuestItems) || (_activatedCount > (questItemsList.Length - 1))))
			{
                int _r = UnityEngine.Random.Range(0, questItemsList.Length);
                outLoopNr++;

                // A pick that lands on an item already shown or collected adds nothing but still
                // counts toward the 200 passes.
                if (!questItemsList[_r]._isCollected && (!questItemsList[_r].isActiveAndEnabled || !questItemsList[_r]._isActive))
				{
                    questItemsList[_r].GetGameObject().SetActive(_isOn);
                    questItemsList[_r].SetActiveState(true);
                    _activatedCount++;
                }
			}
		}

		if (_isOn)
		{
			// _quest and _q are the same object here; Target becomes the number of items shown and
			// Delivered starts again from 0.
			_quest.Target = _activatedCount;
			_q.Delivered = 0;
            SetupQuestLogic();
        }
	}

    void SetupQuestLogic()
    {
        switch (type)
        {
            case QuestType.Activation:
                break;
            case QuestType.Pickup:
                RegisterBackpackState();
                GameManager.gameManager.gameUI.ui_pickupCounterBar.ResetSlider();
                // The target score is one per item shown.
                Singleton<Pip_QuestController>.Instance.SetupTargetScore(_activatedCount);
                break;
            case QuestType.Photo:
                break;
            case QuestType.TimeTrial:
                MissStreak = 0;
                CurBalloon = 0;
                // Hides every balloon and all pickups, so nothing counts down before
                // StartQuestLogic starts the first balloon.
                SetBalloonInactive();
                SetPickupsInActive();
                UIFeedback = GameManager.gameManager.gameUI.ui_balloonFeedback;
                UIFeedback.ResetUI();
                // The marker is looked up among the game UI's children only when none is assigned.
                if (GameManager.gameManager.gameUI.ui_WaypointMarker == null)
					GameManager.gameManager.gameUI.ui_WaypointMarker = GameManager.gameManager.gameUI.GetComponentInChildren<WaypointMarker>();
                GameManager.gameManager.gameUI.ui_WaypointMarker.ResetObject();
                // The target score is five times the balloon count: 10 balloons give 50.
                Singleton<Pip_QuestController>.Instance.SetupTargetScore(_activatedCount * 5);
                break;
            case QuestType.Puzzle:
                break;
            case QuestType.Tutorial:
                RegisterBackpackState();
                Singleton<Pip_QuestController>.Instance.SetupTargetScore(_activatedCount);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// For TimeTrial this uses the UIFeedback and waypoint marker that SetupQuestLogic assigns, so
    /// it belongs after SetQuestObjectives with _isOn true; the chain restarts at balloon 0 with no
    /// misses.
    /// </summary>
    public void StartQuestLogic()
    {
        switch (type)
        {
            case QuestType.Activation:
                break;
            case QuestType.Pickup:
                // The pickup manager's children, hidden by DisableAll, are shown only at this
                // point.
                if (_pickupManager != null)
                    _pickupManager.SetChildrenActive();
                break;
            case QuestType.Photo:
                break;
            case QuestType.TimeTrial:
                MissStreak = 0;
                CurBalloon = 0;
                SetBalloonInactive();
                GameManager.gameManager.gameUI.ui_WaypointMarker.Init();
                UIFeedback.Init();
                SetFirstBalloonActive();
                break;
            case QuestType.Puzzle:
                break;
            default:
                break;
        }
    }

    //return true if added to backpack
    public bool QuestItemTriggered(Pip_QuestItem _item)
    {
        // Returns false only for Pickup and Tutorial quests whose backpack cannot collect; every
        // other type returns true, whether or not progress was made.
        switch (type)
        {
            case QuestType.Activation:
                break;

            case QuestType.Pickup:

                if (GameManager.gameManager.localCharacter.pickupBackpack.CanCollect())
                {
                    GameManager.gameManager.localCharacter.pickupBackpack.AddCollectable(_item);

					// When the active level's Level is -1 and the game panel is hidden, the panel
					// is opened on the first item collected.
					if(GameManager.gameManager.activeLevelData.Level == -1 && !GameManager.gameManager.gameUI.GamePanel.activeSelf)
					{
						GameManager.gameManager.uiAnimation.OpenUIPanel(GameManager.gameManager.gameUI.GamePanel, -400);
					}
                }
                else
                {
                    return false;
                }

                break;

            case QuestType.Photo:
                Singleton<Pip_QuestController>.Instance.AddQuestProgress((int)_item.AmountToAdd);
                break;
			case QuestType.Tutorial:
				if (GameManager.gameManager.localCharacter.pickupBackpack.CanCollect())
				{
					GameManager.gameManager.localCharacter.pickupBackpack.AddCollectable(_item);

					if(GameManager.gameManager.activeLevelData.Level == -1 && !GameManager.gameManager.gameUI.GamePanel.activeSelf)
					{
						GameManager.gameManager.uiAnimation.OpenUIPanel(GameManager.gameManager.gameUI.GamePanel, -400);
					}
				}
				else
				{
					return false;
				}
				break;
            case QuestType.TimeTrial:
                // The chain advances only when the triggered item is the current balloon, but
                // GetQuestItem is raised for every balloon triggered.
                ActivateNextBalloon(_item, CurBalloon);
                if (GetQuestItem != null)
                    GetQuestItem();
                break;

            case QuestType.Puzzle:
                Singleton<Pip_QuestController>.Instance.AddQuestProgress((int)_item.AmountToAdd);
                // Progress is added first, so the check sees the state after this item.
                if (Singleton<Pip_QuestController>.Instance.ActiveQuest.progress == QuestProgress.ReadyToFinish)
                {
                    GameManager.gameManager.localCharacter._stickyTape.FinishTape();
                }
                break;
            default:
                break;
        }

        return true;   
    }

    #region Monitoring Backpack status
    void RegisterBackpackState()
    {
        if (GameManager.gameManager.localCharacter && GameManager.gameManager.localCharacter.pickupBackpack)
        {
            GameManager.gameManager.localCharacter.pickupBackpack.Init(GameManager.gameManager.localCharacter);
            GameManager.gameManager.localCharacter.pickupBackpack.Backpack_UpdateContent();
            // DeregisterBackpackState in OnDisable removes this handler; removing it first keeps a
            // single one when the objectives are set again.
            GameManager.gameManager.localCharacter.pickupBackpack.OnBackpackStateChanged -= CheckBackpackState;
            GameManager.gameManager.localCharacter.pickupBackpack.OnBackpackStateChanged += CheckBackpackState;
        }
    }

    void DeregisterBackpackState()
    {
        if (GameManager.gameManager.localCharacter && GameManager.gameManager.localCharacter.pickupBackpack)
            GameManager.gameManager.localCharacter.pickupBackpack.OnBackpackStateChanged -= CheckBackpackState;
    }

    /// <summary>
    /// Runs on each backpack state change: while the backpack is full, every uncollected item is
    /// set inactive, and it is set active again once the backpack has room.
    /// </summary>
    void CheckBackpackState()
    {
        for (int i = 0; i < questItemsList.Length; i++)
        {
            if (!questItemsList[i]._isCollected)
                questItemsList[i].SetActiveState(!GameManager.gameManager.localCharacter.pickupBackpack._isfull);
        }
    }

    private void OnDisable()
    {
        DeregisterBackpackState();
    }
	#endregion

	void SetBalloonInactive()
	{
		for (int i = 0; i < questItemsList.Length; i++)
		{
			// Every item needs a Balloon_QuestItem here; each one is returned to its start
			// condition and made inactive.
			questItemsList[i].GetComponent<Balloon_QuestItem>().SetStartCondition();
			questItemsList[i].SetActiveState(false);
		}
	}

	void SetFirstBalloonActive()
	{
		// Needs at least one item in the list.
		questItemsList[0].SetActiveState(true);
		questItemsList[0].GetComponent<Balloon_QuestItem>().StartBalloonCountdown();
	}

	/// <summary>
	/// n is the current index. With 3 balloons and CurBalloon 0, a hit on item 0 clears the
	/// flicker, moves to 1, clears any miss streak and starts balloon 1's countdown. A hit on the
	/// last one (n = 2) only clears the flicker, and a hit on any other balloon changes nothing.
	/// </summary>
	void ActivateNextBalloon(Pip_QuestItem _item, int n)
	{
		if (questItemsList.Length > n && questItemsList[n] == _item)
		{
			UIFeedback.Flicker(BalloonFlicker.None);
			if (n < questItemsList.Length - 1)
			{
				CurBalloon++;

				if (MissStreak > 0)
				{
					MissStreak = 0;
					GameManager.gameManager.gameUI.ui_Danger.StopDanger();
				}

				questItemsList[CurBalloon].SetActiveState(true);
                questItemsList[CurBalloon].GetComponent<Balloon_QuestItem>().StartBalloonCountdown();
            }
		}
	}

    public Pip_QuestItem GetCurrentBalloon()
    {
        if (questItemsList.Length > CurBalloon)
        {
            return questItemsList[CurBalloon];
        }
        else
        {
            return null;
        }
    }

	/// <summary>
	/// The first explosion gives an all-flicker warning, moves to the next balloon, adds 1 quest
	/// progress and shows the danger UI. A second one before a hit clears MissStreak stores the
	/// level result, sets the game state to Crashed and deactivates all balloons.
	/// </summary>
	public void BalloonExplode()
	{
		MissStreak++;
		if (MissStreak == 1)
		{
			UIFeedback.Flicker(BalloonFlicker.All);
			CurBalloon++;
			// After the last balloon, CurBalloon passes the end and no further balloon starts.
			if (questItemsList.Length > CurBalloon)
			{
				questItemsList[CurBalloon].SetActiveState(true);
				questItemsList[CurBalloon].GetComponent<Balloon_QuestItem>().StartBalloonCountdown();
			}
			Singleton<Pip_QuestController>.Instance.AddQuestProgress(1);
			GameManager.gameManager.gameUI.ui_Danger.ShowDanger();
		}
		else
		{
			GameManager.gameManager.gameUI.ui_Danger.StopDanger();

            // The results are stored before SetGameState is called.
            SaveLoad.data_level.StarScore = Singleton<Pip_QuestController>.Instance.GetStarScore();
            SaveLoad.data_level.Score = Singleton<Pip_QuestController>.Instance.GetQuestScore();
            SaveLoad.data_level.QuestDuration = GameManager.gameManager.activeFlightData.Duration;
            SaveLoad.data_level.deathType = DeathType.DeathBallon;
            GameManager.gameManager.SetGameState(GameManager.GameStates.Crashed);
			for (int i = 0; i < questItemsList.Length; i++)
			{
				questItemsList[i].SetActiveState(false);
			}
			MissStreak = 0;
		}
	}

    /// <summary>
    /// Lets items raise the static ItemDangered event through the holder.
    /// </summary>
    public void StartItemDangeredEvent()
    {
        if (ItemDangered != null)
            ItemDangered();
    }

    void SetPickupsInActive()
    {
        if (_pickupManager != null)
            _pickupManager.SetChildrenInActive();
    }
}
