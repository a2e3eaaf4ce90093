/*
 * Runs the character select screen. Awake creates one select button per catalog character and a
 * fixed pool of ten skin buttons. Start, which runs after every Awake, wires their clicks and
 * hides the panels. Clicks go SelectCharacter → LoadSkinButtons → SelectSkin → SetUnlockButton.
 * SetUnlockButton shows an Unlock Now button while the chosen character or skin is locked, and
 * otherwise writes the choice to PersistantData; it raises OnButtonPressed each time it runs.
 * Unlock checks affordability and opens a confirm dialog, whose button calls UnlockItem to pay and
 * save the unlock.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class UI_CharacterSelect : MonoBehaviour
{
    [Header("Ref")]
    public LevelData_Catalogus levelCat;
    public UIAnimation UI_Animation;
    public UI_CharacterInfo UI_CharacterInfo;
    public GameObject UI_CharacterSelectPanel;
    public GameObject UI_PipSelectbutton;
    public GameObject UI_PipSelectSkinbutton;
    public CharacterInfoCatalog CharacterCatalog;
    public TextMeshProUGUI UI_Header;
    public GameObject PipSelectButtonsPanel;
    public GameObject PipSelectSkinsButtonsPanel;
    public Button Btn_UnlockNow;

    public List<UI_PipSelectButton> ui_pipSelectButtons;
    public List<UI_PipSelectButton> ui_pipSkinSelectButtons;
    GameObject _tempObject;
    Button _tempButton;
    /// <summary>
    /// Index into ui_pipSelectButtons and into CharacterCatalog.CharacterInfos alike, since both
    /// lists are built in the same order.
    /// </summary>
    public int activeButton;
    public int activeSkinButton;

    /// <summary>
    /// True only while the current character and skin are both unlocked, or when SetUnlockButton is
    /// forced to hide the button.
    /// </summary>
    public bool ValidCharacterSelected;
    public string UnlockMsg;

    [Header("Messages")]
    public string UnlockSkinTitle = "Unlock {0}";
    public string UnlockCharacterTitle = "Unlock {0}";

    public string UnlockSkin = "Unlock skin for {0} moneys?";
    public string UnlockCharacter = "Unlock character for {0} moneys?";
    public string NotEnoughCurrency = "You don't have enough to buy \n Get more?";

    public event OnClick OnButtonPressed;
    public event BuyMoreCurrency OnBuyMoreCurrency;

    void Awake()
    {
        // Lists are recreated, so any entries assigned in the Inspector are replaced by the
        // instantiated buttons.
        ui_pipSelectButtons = new List<UI_PipSelectButton>();
        SetupPipButtons();

        ui_pipSkinSelectButtons = new List<UI_PipSelectButton>();
        SetupSkinButtons();
    }

    void SetupPipButtons()
    {
        for (int i = 0; i < CharacterCatalog.CharacterInfos.Count; i++)
        {
            _tempObject = Instantiate(UI_PipSelectbutton, PipSelectButtonsPanel.transform, false);
            UI_PipSelectButton newButton = _tempObject.GetComponent<UI_PipSelectButton>();
            ui_pipSelectButtons.Add(newButton);
        }
    }

    void SetupSkinButtons()
    {
        // Ten skin buttons are built once and reused for every character; LoadSkinButtons
        // activates as many as the chosen character has skins.
        for (int i = 0; i < 10; i++)
        {
            _tempObject = Instantiate(UI_PipSelectSkinbutton, PipSelectSkinsButtonsPanel.transform, false);
            UI_PipSelectButton newButton = _tempObject.GetComponent<UI_PipSelectButton>();
            ui_pipSkinSelectButtons.Add(newButton);
        }
        // Hidden until a character is chosen.
        DisableSkinButtons();
    }

    void Start()
    {
        SetPipButtonActions();
        SetPipSkinButtonActions();
        ui_SetStartState();
    }

    void SetPipButtonActions()
    {
        for (int i = 0; i < ui_pipSelectButtons.Count; i++)
        {
            // Button i gets catalog entry i and its index, matching the order the buttons were
            // created in.
            ui_pipSelectButtons[i].LoadButton(CharacterCatalog.CharacterInfos[i], i);

            // Copy captured so each listener keeps its own index rather than the loop's final
            // value.
            int _tempID = i;
            Button _btn = ui_pipSelectButtons[i].GetComponent<Button>();

            _btn.onClick.AddListener(() => SelectCharacter(_tempID));
        }
    }

    void SetPipSkinButtonActions()
    {
        for (int i = 0; i < ui_pipSkinSelectButtons.Count; i++)
        {
            int _tempID = i;
            Button _btn = ui_pipSkinSelectButtons[i].GetComponent<Button>();
            _btn.onClick.AddListener(() => SelectSkin(_tempID));
        }
    }


    void ui_SetStartState()
    {
        // Forced hiding also marks the selection valid and stores the current indices (0 and 0 at
        // start) in PersistantData.
        SetUnlockButton(true);
        UI_Animation.CloseUIPanel(UI_CharacterSelectPanel, 2000);
        UI_Animation.CloseUIPanel(UI_CharacterInfo.gameObject, 2000);
    }

    public void ui_LoadCharacterSelect()
    {
        // Level numbers show one-based, e.g. LevelToPlay 2 gives "3. " plus that level's name; a
        // negative value shows "Workshop".
        if(PersistantData.LevelToPlay > -1)
            UI_Header.text = (PersistantData.LevelToPlay + 1) + ". " + levelCat.GetLevelData(PersistantData.LevelToPlay).Name;
        else
            UI_Header.text = "Workshop";

        UI_Animation.OpenUIPanel(UI_CharacterSelectPanel, 2000);
        UI_Animation.OpenUIPanel(UI_CharacterInfo.gameObject, 2000);

        // Opening always starts on the first character.
        SelectCharacter(0);
    }


    public void SelectCharacter(int _i)
    {
        // Switching characters resets the skin to 0, moves the highlight, reloads skin buttons and
        // selects skin 0. The else branch handles reselecting the same character while it isn't
        // highlighted, as on first opening.
        if (_i != activeButton)
        {
            activeSkinButton = 0;
            ui_pipSelectButtons[activeButton].DeSelect();
            ui_pipSelectButtons[_i].Select();
            activeButton = _i;
            LoadSkinButtons();
            SelectSkin(activeSkinButton);
        }
        else if (ui_pipSelectButtons[activeButton].state != UI_ButtonState.Selected)
        {
            activeSkinButton = 0;
            ui_pipSelectButtons[activeButton].Select();
            LoadSkinButtons();
            SelectSkin(0);
        }

        // Runs on every call, so OnButtonPressed fires a second time when a branch above already
        // went through SelectSkin.
        SetUnlockButton();
    }

    public void SelectSkin(int _i)
    {
        // Same pattern as SelectCharacter: move the highlight on a change, or restore it on the
        // current skin if it isn't Selected.
        if (_i != activeSkinButton)
        {
            ui_pipSkinSelectButtons[activeSkinButton].DeSelect();
            ui_pipSkinSelectButtons[_i].Select();
            activeSkinButton = _i;
        }
        else if (ui_pipSkinSelectButtons[activeSkinButton].state != UI_ButtonState.Selected)
        {
            ui_pipSkinSelectButtons[activeSkinButton].Select();
        }

        SetUnlockButton();
    }

    void LoadSkinButtons()
    {
        DisableSkinButtons();

        // Each active skin button is given the character info, its character index and its skin
        // index.
        for (int i = 0; i < ui_pipSelectButtons[activeButton].characterInfo.skins.Length; i++)
        {
            ui_pipSkinSelectButtons[i].gameObject.SetActive(true);
            ui_pipSkinSelectButtons[i].LoadSkin(ui_pipSelectButtons[activeButton].characterInfo, activeButton, i);
        }
    }

    void DisableSkinButtons()
    {
        for (int i = 0; i < ui_pipSkinSelectButtons.Count; i++)
        {
            ui_pipSkinSelectButtons[i].gameObject.SetActive(false);
        }
    }

    void SetUnlockButton(bool _disable = false)
    {
        // The button shows if either the character or the skin is locked, unless _disable forces
        // it hidden.
        bool _openButton = true;

        if( ui_pipSelectButtons[activeButton].IsUnlocked == true &&
            ui_pipSkinSelectButtons[activeSkinButton].IsUnlocked == true)
        {
            _openButton = false;
        }

        if (_disable == true)
            _openButton = false;

        // Completes any running punch first so the next one starts from normal scale.
        Btn_UnlockNow.transform.DOKill(true);

        if (_openButton == true)
        {
            Btn_UnlockNow.gameObject.SetActive(true);
            Btn_UnlockNow.transform.DOPunchScale(Vector3.one * 1.2f, 0.25f, 2, 0.5f);
            ValidCharacterSelected = false;
            // Listeners are replaced so a click calls Unlock once.
            Btn_UnlockNow.onClick.RemoveAllListeners();
            Btn_UnlockNow.onClick.AddListener(() => Unlock());
        }
        else
        {
            Btn_UnlockNow.gameObject.SetActive(false);
            ValidCharacterSelected = true;

            // Indices are stored only for a fully unlocked pair, so selecting a locked item leaves
            // the last valid pair in PersistantData.
            PersistantData.selectedPipID = activeButton;
            PersistantData.selectedPipSkinID = activeSkinButton;
        }

        if (OnButtonPressed != null)
            OnButtonPressed();
    }
    public void Unlock()
    {
        // The character is checked first; the skin is offered only once the character is unlocked.
        // CanPaySoftcurrency only checks the balance, and payment happens later in UnlockItem
        // after confirmation.
        if(ui_pipSelectButtons[activeButton].IsUnlocked == false)
        {
            if(Globals.GameGlobals.ui_perm.ui_currency.CanPaySoftcurrency(CharacterCatalog.CharacterInfos[activeButton].Cost))
                UnlockStep_Character(UnlockMsg);
            else
                UnlockNotEnough(NotEnoughCurrency);
        }
        else if(ui_pipSkinSelectButtons[activeSkinButton].IsUnlocked == false)
        { 
            if(Globals.GameGlobals.ui_perm.ui_currency.CanPaySoftcurrency(CharacterCatalog.CharacterInfos[activeButton].skins[activeSkinButton].cost))
                UnlockStep_Skin(UnlockMsg);
            else
                UnlockNotEnough(NotEnoughCurrency);
        }
    }

    public void UnlockStep_Character(string msg)
    {
        EventButton confirmButton = new EventButton
        {
            buttonTitle = "Unlock!",
            action = () =>
            {
                UnlockItem();
            }
        };

        // The message gets the cost as {0}, and the header gets the character name.
        string message = string.Format(msg, CharacterCatalog.CharacterInfos[activeButton].Cost);
        string header = string.Format(UnlockCharacterTitle, CharacterCatalog.CharacterInfos[activeButton].CharacterName);

        // Passing null as the second button leaves the dialog with only the Unlock button.
        UI_Confirm.Instance.Confirm(message, confirmButton, null, header);
    }

    public void UnlockStep_Skin(string msg)
    {
        EventButton confirmButton = new EventButton
        {
            buttonTitle = "Unlock!",
            action = () =>
            {
                UnlockItem();
            }
        };

        string message = string.Format(msg, CharacterCatalog.CharacterInfos[activeButton].skins[activeSkinButton].cost);
        string header = string.Format(UnlockCharacterTitle, CharacterCatalog.CharacterInfos[activeButton].skins[activeSkinButton].skin);

        UI_Confirm.Instance.Confirm(message, confirmButton, null, header);
    }

    public void UnlockNotEnough(string msg)
    {
        EventButton confirmButton = new EventButton
        {
            buttonTitle = "Get More!",
            action = () =>
            {
                // Only raises the event; the listeners decide what to do next.
                if (OnBuyMoreCurrency != null)
                {
                    OnBuyMoreCurrency();
                }
            }
        };
        UI_Confirm.Instance.Confirm(msg, confirmButton, null, "Not Enough");
    }

    void UnlockItem()
    {
        // Checks which item is locked in the same order as Unlock, pays its cost, saves the
        // unlock, then SetUnlockButton(false) re-evaluates and hides the button once both are
        // unlocked.
        if (ui_pipSelectButtons[activeButton].IsUnlocked == false)
        {
            if(Globals.GameGlobals.ui_perm.ui_currency.PaySoftCurrency(CharacterCatalog.CharacterInfos[activeButton].Cost))
            {
                ui_pipSelectButtons[activeButton].SaveCharacterUnlock();
                SetUnlockButton(false);
            }
            else
            {
                print("wooops, that went wrong.");
            }
        }
        else
        {
            if(Globals.GameGlobals.ui_perm.ui_currency.PaySoftCurrency(CharacterCatalog.CharacterInfos[activeButton].skins[activeSkinButton].cost))
                {
                    ui_pipSkinSelectButtons[activeSkinButton].SaveSkinUnlock();
                    SetUnlockButton(false);
                }
            else
            {
                print("wooops, that went wrong.");
            }
        }
    }

    public delegate void OnClick();
    public delegate void BuyMoreCurrency();
}
