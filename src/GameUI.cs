/*
 * Drives the in-game HUD from the game manager's state. Update calls UpdatePanels every frame,
 * which switches on the current GameStates value and shows or hides the currency, game, photo and
 * energy panels to match. Init should run first: it hides panels, finds the waypoint marker,
 * shrinks the camera button and leaves the moving image hidden and transparent. MoveImageTopRight
 * plays a DOTween sequence that flies that image toward UI_Target's anchors, and the
 * reverse-controls toggle is kept in step with GameManager.Reverse_Controls and saved through ES2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GameUI : MonoBehaviour {
    public GameObject TutorialImage_left, TutorialImage_right;
    public UI_Dialog ui_dialog;
    public UI_Danger ui_Danger;
    public UI_PickupCounterBar ui_pickupCounterBar;
    public TtFeedback ui_balloonFeedback;
    public WaypointMarker ui_WaypointMarker;
    public UI_StageInfo ui_stageInfo;
    public UI_QuestInformation ui_questInformation;
    public GameObject CurrencyPanel;
    public GameObject PauseButton;
    public Image MoveingImage;
    public RectTransform UI_Target;

    [Header("Controls")]
    public Toggle ReverseControlToggle;
    
    public GameObject GamePanel;
    public Button CameraButton;

    public GameObject PausePanel;
    public GameObject TouchInfoPanel;

    private int displayCollected;
    /// <summary>
    /// Set once the end-screen hide has run in Crashed or GameEnd, so that hide happens only once
    /// per entry into those states; PreGame and Flight clear it again.
    /// </summary>
    private bool filledEndScreen = false;
    public GameObject PhotoPanel;
    
    [Header("EnergyPanel")]
    public GameObject UI_EnergyPanel;
    public Slider UI_EnergyMeter;
    public ParticleSystem UI_FinishParticles;
    public ParticleSystem UI_BalloonParticles;
    private float timeSinceFlightStart =0;
    /// <summary>
    /// Handle of the running move-to-top-right coroutine, kept so a new move can stop the old one.
    /// </summary>
    private Coroutine _MoveImage;

    public void HideAllPanels()
    {
        CurrencyPanel.SetActive(false);
        PausePanel.SetActive(false);
        PhotoPanel.SetActive(false);

        UI_EnergyPanel.SetActive(false);
        MoveingImage.gameObject.SetActive(false);
        PhotoPanel.SetActive(false);

        GamePanel.SetActive(false);
    }
    public void Init()
    {
        CurrencyPanel.SetActive(false);
        PausePanel.SetActive(false);
        PhotoPanel.SetActive(false);

        UI_EnergyPanel.SetActive(false);

        // Finds the marker among this object's children and replaces whatever was assigned to the
        // field; the Flight state uses it for time-trial quests.
        ui_WaypointMarker = GetComponentInChildren<WaypointMarker>();

        UpdatePanels();

        SetCamera(false);
        SetupMovingImage();
    }

    void Update()
    {
        UpdatePanels();
    }

    void UpdatePanels()
    {
        // Runs every frame, so each case repeats its SetActive calls for as long as the state
        // lasts.
        switch (GameManager.gameManager.getGameState)
        {
            case GameManager.GameStates.PreGame:

                timeSinceFlightStart = 0;

                GamePanel.SetActive(false);
                filledEndScreen = false;
                PhotoPanel.SetActive(false);

                // The currency panel appears only for levels numbered 0 or above; a level of -1 or
                // lower keeps it hidden.
                if (GameManager.gameManager != null && GameManager.gameManager.activeLevelData != null && GameManager.gameManager.activeLevelData.Level > -1)
                {
                    CurrencyPanel.SetActive(true);
                }

                break;

            case GameManager.GameStates.Ready:
                PhotoPanel.SetActive(false);
                if (GameManager.gameManager.localCharacter.flightSettings.E_useEnergy && !GameManager.gameManager.FirstRun)
                    UI_EnergyPanel.SetActive(true);

                if (GameManager.gameManager.activeLevelData.Level > -1)
                {
                    CurrencyPanel.SetActive(true);
                    GameManager.gameManager.uiAnimation.OpenUIPanel(GamePanel, -400);
                }
                break;

            case GameManager.GameStates.Flight:
                filledEndScreen = false;
                // In flight, the game and currency panels show only when a quest owner exists and
                // is not the tutorial robot.
                if (Singleton<Pip_QuestController>.Instance._QuestOwner != null && !Singleton<Pip_QuestController>.Instance._QuestOwner.IsTutorialRobot)
                {
                    CurrencyPanel.SetActive(true);
                    GamePanel.SetActive(true);
                }
                PhotoPanel.SetActive(false);

                
                //Render energy UI
                if (GameManager.gameManager.localCharacter.flightSettings.E_useEnergy && !GameManager.gameManager.FirstRun)
                    UI_EnergyPanel.SetActive(true);
                    timeSinceFlightStart += Time.deltaTime;
                    // The meter value is current energy divided by the maximum: 30 energy out of
                    // an E_energy of 120 gives 0.25.
                    float percentage = (1f / GameManager.gameManager.localCharacter.flightSettings.E_energy) * GameManager.gameManager.localCharacter.currentEnergy;
                    UI_EnergyMeter.value = percentage;
                

                if (Singleton<Pip_QuestController>.Instance.activeQuestType == QuestType.TimeTrial)
                {
                    ui_WaypointMarker.ShowWayPoint();
                }

                break;

            case GameManager.GameStates.Crashed:
                if (!filledEndScreen)
                {
                    GamePanel.SetActive(false);
                    PhotoPanel.SetActive(false);
                    filledEndScreen = true;
                }
                break;
            case GameManager.GameStates.GameEnd:
                if (!filledEndScreen)
                {
                    GamePanel.SetActive(false);
                    PhotoPanel.SetActive(false);
                    filledEndScreen = true;
                }
                break;

            case GameManager.GameStates.Pause:
                PhotoPanel.SetActive(false);
                break;

            case GameManager.GameStates.PhotoMode:
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Puts the image into the starting state the move coroutine expects: stretched over its parent
    /// at quarter scale, fully transparent and inactive.
    /// </summary>
    private void SetupMovingImage()
    {
        MoveingImage.preserveAspect = true;
        MoveingImage.gameObject.SetActive(true);
        MoveingImage.rectTransform.anchorMax = new Vector2(1f, 1f);
        MoveingImage.rectTransform.anchorMin = new Vector2(0f, 0f);
        MoveingImage.rectTransform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        // A zero-duration fade sets alpha to 0 at once, so the first fade-in starts from
        // invisible.
        MoveingImage.DOFade(0, 0);
        MoveingImage.gameObject.SetActive(false);
    }

    public void MoveImageTopRight()
    {
        // Stops a running move and its tweens so two moves never drive the image at once.
        if (_MoveImage != null)
        {
            StopCoroutine(_MoveImage);
            MoveingImage.DOKill();
            MoveingImage.rectTransform.DOKill();
        }
        _MoveImage = StartCoroutine(MoveImageToTopRight());
    }
    IEnumerator MoveImageToTopRight()
    {
        // Timeline: it fades in over 0.1 s and holds until 0.75 s. It then shrinks to 0.15 over
        // 0.5 s while its anchors ease to UI_Target's over 1 s. The fade-out starts 0.25 s later,
        // lasts 1 s and ends with the 1.25 s wait, after which the image is switched off.
        MoveingImage.rectTransform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        MoveingImage.gameObject.SetActive(true);
        MoveingImage.rectTransform.anchorMax = new Vector2(1f, 1f);
        MoveingImage.rectTransform.anchorMin = new Vector2(0f, 0f);
        MoveingImage.preserveAspect = true;

        MoveingImage.DOFade(1, 0.1f);

        yield return new WaitForSeconds(0.75f);

        MoveingImage.rectTransform.DOScale(0.15F, 0.5f);
        MoveingImage.rectTransform.DOAnchorMax(UI_Target.anchorMax, 1).SetEase(Ease.InOutBack);
        MoveingImage.rectTransform.DOAnchorMin(UI_Target.anchorMin, 1).SetEase(Ease.InOutBack);
        MoveingImage.DOFade(0, 1f).SetDelay(0.25f);
        yield return new WaitForSeconds(1.25f);

        MoveingImage.gameObject.SetActive(false);
        yield break;

    }
    void DisableUnlockImage()
    {
        MoveingImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Showing activates the button and grows it to full size, while hiding only shrinks it to zero
    /// and leaves the object active; interactable follows the flag in both cases.
    /// </summary>
    public void SetCamera(bool isOn)
    {
        if(isOn)
        {
            CameraButton.gameObject.SetActive(true);
            CameraButton.transform.DOScale(1, 0.25f);
        }
        else
        {
            CameraButton.transform.DOScale(0, 0.25f);
        }
        CameraButton.interactable = isOn;
    }

    /// <summary>
    /// Reads the saved flag only if its key exists, otherwise keeps GameManager's current value,
    /// then mirrors that value into the toggle.
    /// </summary>
    public void LoadReverseControls()
    {
        string tag = "?tag=Settings_";

        if (ES2.Exists(SaveLoad.GetPath() + tag + "Reversedcontrols"))
        {
            GameManager.gameManager.Reverse_Controls = ES2.Load<bool>(SaveLoad.GetPath() + tag + "Reversedcontrols");
        }
        ReverseControlToggle.isOn = GameManager.gameManager.Reverse_Controls;
    }
    public void ReverseControl()
    {
        GameManager.gameManager.Reverse_Controls = ReverseControlToggle.isOn;

        string tag = "?tag=Settings_";
        // Uses the same path and key that LoadReverseControls reads, so the two strings must stay
        // identical.
        ES2.Save(GameManager.gameManager.Reverse_Controls, SaveLoad.GetPath() + tag + "Reversedcontrols");
    }
}
