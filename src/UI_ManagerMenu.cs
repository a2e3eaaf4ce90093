/*
 * Runs the main menu as a state machine over UI_MenuStates. SetUIState records the previous state
 * and rebuilds the buttons through SetButtons. It then turns camera panning off and, for the new
 * state, enters a camera room and opens or closes panels. SetButtons rewires the shared Play, Back
 * and Settings buttons on every call, so each state gives them its own actions. Init loads the
 * currency, initialises the sub-managers, hides the buttons and picks the starting state from the
 * tutorial step and PersistantData. FinishRoomSwitch starts the level-select or character-select
 * logic once a room is entered, and PlayLevel optionally shows an ad before StartLevel switches
 * the game state.
 */
using UnityEngine;
using com.ootii.Messages;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Analytics.Experimental;
using Com.LuisPedroFonseca.ProCamera2D;

public class UI_ManagerMenu : MonoBehaviour 
{
    /// <summary>
    /// Starts at Start, the one state that SetUIState allows to be re-entered.
    /// </summary>
    public UI_MenuStates state = UI_MenuStates.Start;

    [Header("Panels")]
    public UI_StageInfo ui_stageInfo;
    public CharacterSkinLoader characterSkinLoader_MainMenu;
    public CharacterSkinLoader characterSkinLoader_Levels;
    public UIAnimation ui_Animation;
    public UI_LevelSelectManager ui_levelSelectManager;
    public UI_CharacterSelectManager ui_characterSelectManager;
    public UI_QuestInformation ui_questInfo;
    public GameObject ui_SettingsPanel;
    public UI_CharacterInfo ui_characterInfo;
    public Shop ui_shop;
    public GameObject ui_Buttons;
    public Currency ui_Currency;
    public ProCamera2DRooms cameraRooms;
    public EddyTown _eddyTown;

    [Header("Buttons")]
    public Toggle PushNotificationsToggle;
    public TextMeshProUGUI ui_nextText;
    public Button ui_Back;
    public Image ui_Back_Icon;
    public TextMeshProUGUI ui_backText;
    public Button ui_Settings;
    public Button ui_Workshop;
    public Button ui_Bank;
    public Button ui_Play;
    public Button ui_Unlock;
    public Button ui_settingsBackground;

    public TextMeshProUGUI ui_UnlockAmount;
    public Toggle HQ_Toggle;

    [Header("Sprites")]
    public Sprite NextIcon;
    public Sprite BackIcon;

    public Sprite CharacterSelectIcon;
    public Sprite ShopIcon;
    public Sprite LevelSelectIcon;
    public Sprite homeIcon;

    /// <summary>
    /// State in force before the last change; the Settings back actions return to it.
    /// </summary>
    private UI_MenuStates previousState;
    /// <summary>
    /// SetCameraPan checks for a missing component, but EnableEddyCam uses it directly.
    /// </summary>
    ProCamera2DPanAndZoom _panAndZoom;
    private bool startedPlayButtonAnimation;

    private void Awake()
    {
        // Puts the camera in room 0 before Init chooses the real starting state.
        cameraRooms.EnterRoom(0);
        _panAndZoom = ProCamera2D.Instance.gameObject.GetComponent<ProCamera2DPanAndZoom>();
    }

    public void HideAllPanels()
    {
        ui_characterInfo.gameObject.SetActive(false);
        ui_SettingsPanel.gameObject.SetActive(false);
        ui_Currency.gameObject.SetActive(false);
    }

    public void Init()
    {
		// Loaded before the sub-managers' Init because the level-select manager reads its star
		// count from the currency amount.
		SaveLoad.LoadCurrency();

        ui_characterSelectManager.Init();
        ui_levelSelectManager.Init();

        // Buttons start hidden; SetUIState later shows the ones that suit the chosen state through
        // SetButtons.
        SetAllButtons(false);

        // Raises the tutorial step to at least 2; e.g. a saved step 0 becomes 2, and MainMenuState
        // then opens character select.
        if(SaveLoad.GetTutorialSteps() < 2)
            SaveLoad.SaveTutorialStep(2);

        MainMenuState();

		Globals.GameGlobals.ui_perm.ui_volume.LoadVolumeLevels();
		Globals.GameGlobals.ui_perm.ui_volume.SetMenuSliders();
    }

	void MainMenuState()
	{
        // Tutorial steps 2 and 3 both snap the camera to the town and open character select.
        // Otherwise the target screen from PersistantData is used, and Start means the main menu
        // with the town camera enabled.
        if (SaveLoad.GetTutorialSteps() == 2)
        {
            ProCamera2D.Instance.MoveCameraInstantlyToPosition(_eddyTown.transform.position);
            SetUIState(UI_MenuStates.CharacterSelect);
        }else if (SaveLoad.GetTutorialSteps() == 3)
        {
            ProCamera2D.Instance.MoveCameraInstantlyToPosition(_eddyTown.transform.position);
            SetUIState(UI_MenuStates.CharacterSelect);
        }
        else if (PersistantData.ui_targetScreen == UI_MenuStates.Start)
        {
            EnableEddyCam(true);
            SetUIState(UI_MenuStates.MainMenu);
        }
		else
            SetUIState(PersistantData.ui_targetScreen);
	}

    public void SetUIState(UI_MenuStates _state, bool _disableButtons = false)
    {
        // Re-selecting the current state is ignored, which keeps previousState from being
        // overwritten with the same value; Start is exempt so it can reset the menu.
        if (_state == state && _state != UI_MenuStates.Start)
            return;

        previousState = state;

        state = _state;

        SetButtons(_disableButtons);

        // Panning is off by default, and only MainMenu, LevelSelect and CharacterSelect turn it
        // back on below.
        SetCameraPan(false);

        switch (state)
        {
            case UI_MenuStates.Start:
                cameraRooms.EnterRoom(0, false);

                ui_Animation.CloseUIPanel(ui_characterInfo.gameObject, -1500f);
                ui_Animation.CloseUIPanel(ui_SettingsPanel.gameObject, 1500f);
                ui_Animation.CloseUIPanel(ui_Currency.gameObject, -1000);
                ui_shop.CloseShop();

                ui_questInfo.CustomHeader("", false);
                break;

            case UI_MenuStates.MainMenu:

                SetCameraPan(true);

                cameraRooms.EnterRoom(0, false);

                ui_Animation.CloseUIPanel(ui_characterInfo.gameObject, -1500f);
                ui_Animation.CloseUIPanel(ui_SettingsPanel.gameObject, 1500f);
                ui_Animation.OpenUIPanel(ui_Currency.gameObject, -1000);
                ui_shop.CloseShop();

                ui_questInfo.CustomHeader("", false);
                break;

            case UI_MenuStates.LevelSelect:

                SetCameraPan(true);

                cameraRooms.EnterRoom(1);

                ui_Animation.CloseUIPanel(ui_SettingsPanel.gameObject, 1500f);
                ui_Animation.CloseUIPanel(ui_characterInfo.gameObject, -1500f);
                ui_Animation.OpenUIPanel(ui_Currency.gameObject, 1000);
                ui_shop.CloseShop();

                ui_questInfo.CustomHeader("", false);
                break;

            case UI_MenuStates.CharacterSelect:

                cameraRooms.EnterRoom(2);

                SetCameraPan(true);
                ui_Animation.CloseUIPanel(ui_SettingsPanel.gameObject, 1500f);
                ui_Animation.OpenUIPanel(ui_Currency.gameObject, -1000);
                ui_shop.CloseShop();
                break;

            case UI_MenuStates.Shop:
                cameraRooms.EnterRoom(3);

                ui_shop.OpenShop();

                ui_Animation.CloseUIPanel(ui_SettingsPanel.gameObject, 1500f);
                ui_Animation.CloseUIPanel(ui_characterInfo.gameObject, -1500f);
                ui_Animation.OpenUIPanel(ui_Currency.gameObject, -1000);

                AnalyticsEvent.StoreOpened(StoreType.Soft);
                break;

            case UI_MenuStates.Workshop:
                cameraRooms.EnterRoom(2);

                ui_shop.CloseShop();

                ui_Animation.CloseUIPanel(ui_SettingsPanel.gameObject, 1500f);
                ui_Animation.OpenUIPanel(ui_characterInfo.gameObject, -1500f);
                ui_Animation.OpenUIPanel(ui_Currency.gameObject, -1000);
                break;
                
            case UI_MenuStates.Settings:
                // Brings the toggle in line with the stored setting each time settings open.
                PushNotificationsToggle.isOn = PersistantData.UsePushNotifications;
                ui_shop.CloseShop();
                ui_Animation.OpenUIPanel(ui_SettingsPanel.gameObject, 1500f);
                ui_Animation.CloseUIPanel(ui_Currency.gameObject, -1000);
                ui_questInfo._alwaysOpen = false;
                break;

            case UI_MenuStates.Play:
                ui_shop.CloseShop();
                cameraRooms.EnterRoom(4);

                ui_Animation.CloseUIPanel(ui_SettingsPanel.gameObject, 1500f);
                ui_Animation.CloseUIPanel(ui_characterInfo.gameObject, -1500f);
                // Starts the level, possibly after an ad; this needs a level chosen through
                // SetActiveLevel.
                PlayLevel();
                ui_questInfo._alwaysOpen = false;
                break;

            case UI_MenuStates.Hidden:
                ui_shop.CloseShop();
                ui_Animation.CloseUIPanel(ui_characterInfo.gameObject, -1500f);
                ui_Animation.CloseUIPanel(ui_Currency.gameObject, -1000);
                ui_questInfo._alwaysOpen = false;
                break;
            default:
                break;
        }
    }

    public void SetButtons(bool _disable = false)
    {
		// A disable request hides every main button through SetAllButtons, which also records them
		// as off.
		if (_disable == true)
		{
			SetAllButtons(false);
			return;
		}

		// Unlock is closed in every state before the state's own button set is applied.
		ui_Animation.CloseButton(ui_Unlock.gameObject);

		switch (state)
        {
            case UI_MenuStates.Start:
                ui_Animation.SetCloseState(ui_Play.gameObject);
                ui_Animation.SetCloseState(ui_Bank.gameObject);
                ui_Animation.SetCloseState(ui_Settings.gameObject);
                ui_Animation.SetCloseState(ui_Back.gameObject);
                break;

            case UI_MenuStates.MainMenu:

                // Back on the main menu, no level is pending.
                PersistantData.LevelToPlay = -1;

                ui_Animation.OpenButton(ui_Play.gameObject);
                ui_Play.interactable = true;
                // Listeners are cleared before adding so handlers do not pile up each time a state
                // is re-entered.
                ui_Play.onClick.RemoveAllListeners();
                ui_Play.onClick.AddListener(() => { SetUIState(UI_MenuStates.CharacterSelect); characterSkinLoader_Levels.LoadLastSetup(); });

                ui_Animation.OpenButton(ui_Settings.gameObject);
                ui_Settings.onClick.RemoveAllListeners();
                ui_Settings.onClick.AddListener(() => { SetUIState(UI_MenuStates.Settings); });

                ui_Animation.CloseButton(ui_Back.gameObject);
                ui_Animation.CloseButton(ui_Bank.gameObject);
                break;

            case UI_MenuStates.LevelSelect:

                ui_Animation.CloseButton(ui_Play.gameObject);
                ui_Animation.CloseButton(ui_Bank.gameObject);

                ui_Animation.OpenButton(ui_Back.gameObject);
                ui_Back.onClick.RemoveAllListeners();
                ui_Back.onClick.AddListener(() => {
                    SetUIState(UI_MenuStates.CharacterSelect);
                    ui_questInfo.CustomHeader("", false); });
                ui_Back_Icon.sprite = CharacterSelectIcon;
                ui_backText.text = "Characters";

                ui_Animation.CloseButton(ui_Play.gameObject);
                ui_Animation.OpenButton(ui_Settings.gameObject);

                ui_Settings.onClick.RemoveAllListeners();
                ui_Settings.onClick.AddListener(() => { SetUIState(UI_MenuStates.Settings); });       

                break;

            case UI_MenuStates.CharacterSelect:

                ui_Animation.OpenButton(ui_Play.gameObject);
                ui_Play.interactable = true;
                ui_Play.onClick.RemoveAllListeners();
                ui_Play.onClick.AddListener(() => { SetUIState(UI_MenuStates.LevelSelect); characterSkinLoader_Levels.LoadLastSetup(); });

                ui_Animation.OpenButton(ui_Settings.gameObject);
                ui_Settings.onClick.RemoveAllListeners();
                ui_Settings.onClick.AddListener(() => { SetUIState(UI_MenuStates.Settings); });

                ui_Animation.CloseButton(ui_Back.gameObject);

                ui_Animation.CloseButton(ui_Bank.gameObject);
                break;

            case UI_MenuStates.Shop:

                ui_Animation.CloseButton(ui_Play.gameObject);
                ui_Animation.CloseButton(ui_Back.gameObject);
                // Shop leaves Back with no listener, so it does nothing here.
                ui_Back.onClick.RemoveAllListeners();


                ui_Animation.CloseButton(ui_Bank.gameObject);
                break;

            case UI_MenuStates.Workshop:

                ui_Animation.CloseButton(ui_Play.gameObject);
                ui_Animation.OpenButton(ui_Back.gameObject);
                ui_Back.onClick.RemoveAllListeners();
                ui_Back.onClick.AddListener(() => { SetUIState(UI_MenuStates.MainMenu); });

                ui_Animation.CloseButton(ui_Bank.gameObject);
                break;

            case UI_MenuStates.Settings:
                ui_Animation.CloseButton(ui_Play.gameObject);
                ui_Animation.CloseButton(ui_Settings.gameObject);

                ui_Animation.OpenButton(ui_Back.gameObject);
                ui_Back.onClick.RemoveAllListeners();
                ui_Back.onClick.AddListener(() => {
                    Globals.GameGlobals.ui_perm.ui_volume.ClosePanel();

                    // Back returns to the previous state unless that was Shop or Settings, which
                    // go to MainMenu; e.g. Shop → Settings → Back lands on MainMenu.
                    if(previousState != UI_MenuStates.Shop && previousState != UI_MenuStates.Settings)
                        SetUIState(previousState);
                    else
                        SetUIState(UI_MenuStates.MainMenu);
                    });

                // Tapping the settings background has the same effect as Back.
                ui_settingsBackground.onClick.RemoveAllListeners();
                ui_settingsBackground.onClick.AddListener(() => {
                    Globals.GameGlobals.ui_perm.ui_volume.ClosePanel();

                    if (previousState != UI_MenuStates.Shop && previousState != UI_MenuStates.Settings)
                        SetUIState(previousState);
                    else
                        SetUIState(UI_MenuStates.MainMenu);
                });

                ui_Back_Icon.sprite = BackIcon;
                ui_backText.text = "Back";

                ui_Animation.CloseButton(ui_Bank.gameObject);
                break;

            case UI_MenuStates.Play:
                break;

            case UI_MenuStates.Hidden:
                ui_Animation.CloseButton(ui_Play.gameObject);
                ui_Animation.CloseButton(ui_Settings.gameObject);
                ui_Animation.CloseButton(ui_Back.gameObject);
                ui_Animation.CloseButton(ui_Bank.gameObject);
                break;
            default:
                break;
        }
    }

    public void PlayLevel()
    {
        // On the ad path, StartLevel is subscribed first and runs when the ad reports it has
        // finished; otherwise the level starts at once.
        if (Singleton<SocialManager>.Instance.ShouldShowAd())
        {
            Singleton<SocialManager>.Instance.OnAdvertisementFinished += StartLevel;
            Singleton<SocialManager>.Instance.ShowRewardedAd(true);
        }
        else
            StartLevel();
    }

    public void StartLevel()
    {
        // Unsubscribing makes each ad start the level only once; removing a handler that was never
        // added is a no-op for C# events.
        Singleton<SocialManager>.Instance.OnAdvertisementFinished -= StartLevel;

        // LevelDataToPlay must be set before this call, or reading Name throws.
        var levelName = PersistantData.LevelDataToPlay.Name;
        var levelSubText = PersistantData.LevelDataToPlay.SubText;

        Globals.GameGlobals.SetGameState(MainGameState.levels);
    }



    private void OnEnable()
    {
        // Subscribing only while enabled means a currency click opens the shop only when the menu
        // is active.
        ui_Currency.OnClicked += OpenShop;
    }

    private void OnDisable()
    {
        ui_Currency.OnClicked -= OpenShop;
    }

    void CheckPlayButton()
    {
        if (state == UI_MenuStates.CharacterSelect)
        {
            // Checked every frame from Update, so Play becomes usable as soon as a valid character
            // is selected.
            ui_Play.interactable = ui_characterSelectManager.HaveValidCharacterSelected();
        }
    }

    void OpenShop()
    {
        SetUIState(UI_MenuStates.Shop);
    }

    public void SetCameraPan(bool _on)
    {
        // Unity's null check covers a camera that has no pan-and-zoom component.
        if (!_panAndZoom)
            return;

        _panAndZoom.AllowPan = _on;
        _panAndZoom.AllowZoom = _on;
    }





    void BuyMoreCurrency()
    {
        SetUIState(UI_MenuStates.Shop);
    }

    

    void OpenCharacterInfo()
    {
        if (state == UI_MenuStates.CharacterSelect)
            ui_Animation.OpenUIPanel(ui_characterInfo.gameObject, -1500);
        else
            ui_Animation.CloseUIPanel(ui_characterInfo.gameObject, -1500);
    }

    public void FinishRoomSwitch()
    {
		// Called after a room change: level select enters the map, drops the town camera target
		// and runs the star-reward sequence.
		if (state == UI_MenuStates.LevelSelect)
		{
            _eddyTown.EnterMap();
            EnableEddyCam(false);
            ui_levelSelectManager.ActivateLevelSelect();
		}
		else if (state == UI_MenuStates.CharacterSelect)
		{
            EnableEddyCam(false);
            // Invoke looks the method up by its name string, so a rename of SelectFirstCharacter
            // must update this text too.
            ui_characterSelectManager.Invoke("SelectFirstCharacter", 0.1f);
            _eddyTown.EnterTown();
        }
	}

    public void EnableEddyCam(bool _on = true)
    {
        if(_on)
        {
            // Both branches recentre the pan target first. The town target is then added only when
            // absent and removed only when present, so it is never added twice.
            _panAndZoom.CenterPanTargetOnCamera();

            var _characterTarget = ProCamera2D.Instance.GetCameraTarget(_eddyTown.transform);

            if (_characterTarget == null)
                ProCamera2D.Instance.AddCameraTarget(_eddyTown.transform, 1f, 0, 1f);
        }
        else
        {
            _panAndZoom.CenterPanTargetOnCamera();

            var _characterTarget = ProCamera2D.Instance.GetCameraTarget(_eddyTown.transform);

            if (_characterTarget != null)
                ProCamera2D.Instance.RemoveCameraTarget(_eddyTown.transform, 1f);
        }
    }

	public void CloseSettings()
	{
	}

    public void ToggleQuality(bool _hq)
    {
        HQ_Toggle.isOn = _hq;

        // Low quality halves each dimension with integer division; e.g. 1920×1080 becomes 960×540,
        // keeping the current fullscreen mode and refresh rate.
        if(_hq)
            Screen.SetResolution(PersistantData.OriginalResolution.width, PersistantData.OriginalResolution.height, Screen.fullScreen, Screen.currentResolution.refreshRate);
        else
            Screen.SetResolution(PersistantData.OriginalResolution.width / 2, PersistantData.OriginalResolution.height / 2, Screen.fullScreen, Screen.currentResolution.refreshRate);
    }

	public void TogglePushNotifications(bool _on)
	{
		PushNotificationsToggle.isOn = _on;
		// The setting is stored and saved before any notifications are cancelled.
		PersistantData.UsePushNotifications = _on;
		SaveLoad.SavePushNotifications();

		// Turning notifications off also cancels local notifications that are already scheduled.
		if(!_on)
			SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.CancelAllLocalNotifications();
	}

    private void Update()
    {
        CheckPlayButton();
    }

    bool _buttonsOn = true;
    public void SetAllButtons(bool _active)
    {
        _buttonsOn = _active;

        // True rebuilds the current state's buttons; false puts the four main buttons in their
        // closed state without touching listeners.
        if (_active)
            SetButtons();
        else
        {
            ui_Animation.SetCloseState(ui_Play.gameObject);
            ui_Animation.SetCloseState(ui_Bank.gameObject);
            ui_Animation.SetCloseState(ui_Settings.gameObject);
            ui_Animation.SetCloseState(ui_Back.gameObject);
        }

    }
}
