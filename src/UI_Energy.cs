/*
 * Shows the player's energy and refill timer, and runs a paid refill flow through the UI_Confirm
 * singleton. From the menu, AddMorePressed offers a refill: confirming charges soft currency
 * through BuyEnergy, or opens the shop if the player cannot pay. During a level,
 * RetryPressed_NoEnergy slows time and subscribes RefilledEnergy_InGame to energyRecharged before
 * asking, and each cancel path removes that subscription. The panel is shown and hidden through
 * the CanvasGroup alpha rather than by deactivating objects.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_Energy : MonoBehaviour
{
  
    public TextMeshProUGUI _timeTill;
    public TextMeshProUGUI _currentEnergy;
    public CanvasGroup _canvasGroup;
    public Button _addMore;
    public RectTransform _energyIcon;

    private UI_Confirm _confirmPanel;

    public string confirmMessage = string.Empty;
    public string confirmMessageHeader = string.Empty;
    public string confirmMessage_MoreCurrency = string.Empty;
    public string confirmMessageHeader_MoreCurrency = string.Empty;

    /// <summary>
    /// OpenPanel sets this flag, and UpdatePanel reads it to hide the timer and the refill button
    /// inside a level.
    /// </summary>
    bool _inLevel;
    private void Awake()
    {
        _canvasGroup = GetComponentInChildren<CanvasGroup>();
        // Alpha alone hides the panel only visually; the CanvasGroup's interactable and
        // raycast-blocking settings are left unchanged.
        _canvasGroup.alpha = 0;
    }

    public void OpenPanel(bool _inLevels = false)
    {
        _inLevel = _inLevels;
        // When SaveLoad.UseEnergy is false, the alpha keeps its current value, but the timer and
        // button states below are still set.
        if (SaveLoad.UseEnergy)  _canvasGroup.alpha = 1;

        if (_inLevel)
        {
            _timeTill.gameObject.SetActive(false);
            _addMore.gameObject.SetActive(false);
        }

        else
        {
            _timeTill.gameObject.SetActive(true);
            _addMore.gameObject.SetActive(true);
        }
    }

    public void ClosePanel()
    {
        _canvasGroup.alpha = 0;
    }

    public void UpdatePanel()
    {
        _currentEnergy.text = Globals.GameGlobals.energyControl._currentEnergy.ToString();

        if (_inLevel)
        {
            _timeTill.gameObject.SetActive(false);
            _addMore.gameObject.SetActive(false);
        }

        else
        {
            _timeTill.gameObject.SetActive(true);
            _addMore.gameObject.SetActive(true);
            if (Globals.GameGlobals.energyControl._currentEnergy >= Globals.GameGlobals.energyControl._maxEnergy)
            {
                _timeTill.text = "Full";
                _addMore.gameObject.SetActive(false);
            }
            else
            {
                // TimeSpan.Minutes is the 0 to 59 component, so 3 min 7 s shows as 03:07, and
                // whole hours are not shown.
                string timer = string.Format("{0:00}:{1:00}", Globals.GameGlobals.energyControl._elapsedTime.Minutes, Globals.GameGlobals.energyControl._elapsedTime.Seconds);
                _timeTill.text = timer;
                _addMore.gameObject.SetActive(true);
            }
           
        }

    }

    public void AddMorePressed()
    {     
        if (Globals.GameGlobals.energyControl._currentEnergy >= Globals.GameGlobals.energyControl._maxEnergy) return;

        // The price is appended to the message text; for example, a ChargeLives of 50 gives
        // confirmMessage followed by "50 ?".
        string _confirmMessage = confirmMessage + Globals.GameGlobals.gameplayData.ChargeLives + " ?";

        // Stored in the field so the cancel lambda closes this same panel.
        _confirmPanel = Singleton<UI_Confirm>.Instance;

        EventButton _confirmButtom = new EventButton
        {
            buttonTitle = "Refill!",
            action = () => ConfirmedUnlockLives_Menu()
        };

        EventButton _cancelButtom = new EventButton
        {
            buttonTitle = "Cancel",
            action = () => _confirmPanel.ClosePanel()
        };

        _confirmPanel.Confirm(_confirmMessage, _confirmButtom, _cancelButtom, confirmMessageHeader,Globals.GameGlobals._energyIcon);
    }

    public void ConfirmedUnlockLives_Menu()
    {
        // If the player cannot afford ChargeLives, this falls back to the character-info shop
        // prompt.
        if(Globals.GameGlobals.ui_perm.ui_currency.CanPaySoftcurrency(Globals.GameGlobals.gameplayData.ChargeLives))
        {
            BuyEnergy();
        }      
        else
        {
            Globals.GameGlobals.ui_managerMenu.ui_characterInfo.OpenGoToShop();
        }
            
    }

    public void RetryPressed_NoEnergy()
    {
        if (Globals.GameGlobals.energyControl._currentEnergy >= Globals.GameGlobals.energyControl._maxEnergy) return;

        // A time scale of 0.01 runs the game at one hundredth speed rather than stopping it while
        // the dialog is open.
        Time.timeScale = .01f;
        GameManager.gameManager.localCharacter.SetFlightState(FlightControlled.Flight_States.DisabledNotKinematic);
        // A C# event keeps one entry for each +=, and each -= removes one entry; the handler stays
        // attached until it runs or a cancel button removes it.
        Globals.GameGlobals.energyControl.energyRecharged += RefilledEnergy_InGame;

        string _confirmMessage = confirmMessage + Globals.GameGlobals.gameplayData.ChargeLives + " ?";

        UI_Confirm _confirmPanel = Singleton<UI_Confirm>.Instance;

        EventButton _confirmButtom = new EventButton
        {
            buttonTitle = "Refill!",
            action = () => ConfirmUnlock_InGame()
        };

        EventButton _cancelButtom = new EventButton
        {
            buttonTitle = "Cancel",
            action = () => {
                Globals.GameGlobals.energyControl.energyRecharged -= RefilledEnergy_InGame;
                _confirmPanel.ClosePanel();
                GameManager.gameManager.PauseGame();
            }
            
        };

        _confirmPanel.Confirm(_confirmMessage, _confirmButtom, _cancelButtom, confirmMessageHeader, Globals.GameGlobals._energyIcon);
    }

    public void ConfirmUnlock_InGame()
    {
        if (Globals.GameGlobals.ui_perm.ui_currency.CanPaySoftcurrency(Globals.GameGlobals.gameplayData.ChargeLives))
        {
            BuyEnergy();
            
        }  
        else
        {
            OpenGoToShop_InGame();
        }
    }

    /// <summary>
    /// Runs once when energyRecharged fires: it resets the level and then spends energy for the
    /// retry.
    /// </summary>
    public void RefilledEnergy_InGame()
    {
        Globals.GameGlobals.energyControl.energyRecharged -= RefilledEnergy_InGame;
        GameManager.gameManager.SetGameState(GameManager.GameStates.Reset);
        Globals.GameGlobals.energyControl.UseEnergy();
    }


    public void OpenGoToShop_InGame()
    {

        UI_Confirm _confirm_panel = Singleton<UI_Confirm>.Instance;

        EventButton _confirm = new EventButton
        {
            buttonTitle = "Get More!",
            action = () => {

                // Opening the shop leaves RefilledEnergy_InGame subscribed to energyRecharged;
                // only the cancel button below removes it.
                Globals.GameGlobals.ui_managerMenu.ui_shop.OpenShop();
                _confirm_panel.ClosePanel();
            }
        };

        EventButton _cancel = new EventButton
        {
            buttonTitle = "Cancel!",
            action = () => {
                Globals.GameGlobals.energyControl.energyRecharged -= RefilledEnergy_InGame;
                _confirm_panel.ClosePanel();
                GameManager.gameManager.BackToTown();
            }
        };

        _confirm_panel.Confirm(confirmMessage_MoreCurrency, _confirm, _cancel, confirmMessageHeader_MoreCurrency, Globals.GameGlobals._flowerIcon);
    }

    void BuyEnergy()
    {
        // Payment comes before RechargeAll; both confirm handlers that call this have already
        // checked ChargeLives with CanPaySoftcurrency.
        Globals.GameGlobals.ui_perm.ui_currency.PaySoftCurrency(Globals.GameGlobals.gameplayData.ChargeLives);
        Globals.GameGlobals.energyControl.RechargeAll();
        Singleton<UI_Confirm>.Instance.ClosePanel();
        Globals.GameGlobals.ui_perm.ui_particles.Play();
    }
}
