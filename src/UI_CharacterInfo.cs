/*
 * Shows one character's stats and skin buttons, and switches between an unlocked look (skin
 * buttons visible) and a locked look (purchase confirm panel visible). LoadCharacterInfo is the
 * entry point: it stores the character, its id and the stored skin id, fills the stat sliders,
 * then either lays out skin buttons (which reselect the stored skin) or applies the locked look
 * with the character's name and cost. SelectSkin is the hub after that. It records the skin Cancel
 * returns to, saves any unlocked choice to PersistantData and ES2, restyles the panel and raises
 * OnSkinButtonClicked. Continue sends a purchase either to a soft-currency skin payment or to
 * BuyActiveCharacter, depending on isSkinSelected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using TMPro;

using UnityEngine.UI;

public class UI_CharacterInfo : MonoBehaviour
{
    [Header("References")]
    public GameObject mainPanel;
    public TextMeshProUGUI characterName;

    public Image LockIcon;
    public Slider speed;
    public Slider agility;
    public Slider weight;
    public Image SliderBg1;
    public Image SliderBg2;
    public Image SliderBg3;
    public Image MainBG;
    public Image Spacer;
    public Image SpeedIcon;
    public TextMeshProUGUI SpeedText;
    public Image AgilityIcon;
    public TextMeshProUGUI AgilityText;
    public Image WeightIcon;
    public TextMeshProUGUI WeightText;

    [Header("Panels")]
    public Button CharaterInfoPanelButton;
    public TextMeshProUGUI CharacterInfoPanelText;
    public GameObject StatPanel;
    public GameObject SkinButtonsPanel;
    public GameObject ConfirmPanel;
    public Button ConfirmButton;
    public TextMeshProUGUI BuyCostText;
    public Button CancelButton;
    public TextMeshProUGUI confirmTextField;
    public string confirmBuyMessage;

    [TextArea]
    public string BuyMoreMessage = "Not enough!";
    public string BuyMoreHeader = "Oh no!";
    /// <summary>
    /// Whether the currently shown item (the character, or the selected skin once one is chosen) is
    /// unlocked; SetMenuStyle reads it to pick the look.
    /// </summary>
    public bool IsUnlocked = true;

    [Header("Style Unlocked")]
    public Sprite Sprite_BGUnlocked;
    public Color C_HeaderText_Unlocked;
    public Color C_StatsText_Unlocked;
    public Color C_UnlockedBG;

    [Header("Style Locked")]
    public Sprite Sprite_BGLocked;
    public Color Color_LockedMain;
    public Color C_HeaderText_Locked;
    public Color C_StatsText_Locked;
    public Color C_LockedBG;
    /// <summary>
    /// The look last applied, so the punch animation plays only when the look flips; starting at
    /// true means the first locked load punches and the first unlocked load does not.
    /// </summary>
    bool unlockedStyle = true;
    Vector3 puncScale = new Vector3(0.1F, -1F, 0.1f);

    [Header("Settings")]
    public List<UI_CharacterSkinButton> ui_pipSkinSelectButtons;
    public CharacterInfo activeCharacter;
    public int activeSkinID;
    public int activeCharacterID;
    GameObject _tempObject;
    /// <summary>
    /// Skin index that Cancel reselects, set in SelectSkin.
    /// </summary>
    public int previousSkin;
    /// <summary>
    /// Picks the purchase path in Continue: true after loading an unlocked character (skin
    /// purchase), false for a locked one (character purchase).
    /// </summary>
    bool isSkinSelected;

    public event ClickAction OnSkinButtonClicked;
    public event ClickBuyAction OnCharacterBuyClicked;

    Vector3 _mainPanelStartPosition;

    void Awake()
    {
        _mainPanelStartPosition = mainPanel.transform.position;
    }

    void Start()
    {
        // Hides all skin buttons and starts the close tween, so the panel begins hidden and
        // deactivated.
        DisableSkinButtons();
        ClosePanel();
    }

    public void LoadCharacterInfo(CharacterInfo _info, int _id, bool _isUnlocked, int _skinID)
    {
        IsUnlocked = _isUnlocked;
        activeSkinID = _skinID;
        activeCharacterID = _id;
        activeCharacter = _info;
        characterName.text = _info.CharacterName;
        CharacterInfoPanelText.text = _info.CharacterName;

        SetStats(_info);
        // Clears the previous character's skin buttons before this character's are shown.
        DisableSkinButtons();

        if (IsUnlocked)
        {
            isSkinSelected = true;
            // SetupSkinButtons ends by selecting activeSkinID, and SelectSkin applies the look, so
            // no separate SetMenuStyle call is needed here.
            SetupSkinButtons();
            CancelButton.gameObject.SetActive(true);
        }
        else
        {
            isSkinSelected = false;
            // No skin gets selected on this path, so the locked look is applied directly; Cancel
            // is hidden because no skin of this character has been chosen to return to.
            SetMenuStyle();
            CancelButton.gameObject.SetActive(false);
            SetConfirmButton(_info.CharacterName, _info.Cost);
        }
    }

    private void SetStats(CharacterInfo _info)
    {
        // Maps a stat on a 0–5 scale to a slider fraction, e.g. Speed 3 gives 0.6.
        speed.value = _info.Speed / 5f;
        agility.value = _info.Agility / 5f;
        weight.value = _info.Weight / 5f;
    }

    public void SetupSkinButtons()
    {
        DisableSkinButtons();

        // Only skins that have a button slot get one; a character with more skins than buttons
        // shows just the first Count of them.
        for (int i = 0; i < activeCharacter.skins.Length; i++)
        {
            if (i < ui_pipSkinSelectButtons.Count)
            {
                ui_pipSkinSelectButtons[i].gameObject.SetActive(true);
                ui_pipSkinSelectButtons[i].LoadButton(activeCharacter, activeCharacterID, i);

                Button _btn = ui_pipSkinSelectButtons[i].GetComponent<Button>();

                // A per-iteration copy is captured, because a lambda capturing the loop variable i
                // would see its final value on every button.
                int _tempID = i;
                // Listeners are cleared first so repeated setups don't stack several SelectSkin
                // calls on one button.
                _btn.onClick.RemoveAllListeners();
                _btn.onClick.AddListener(() => SelectSkin(_tempID));
            }
        }

        if (IsUnlocked)
            SelectSkin(activeSkinID);
        else
            print("not unlocked yet");
    }

    private void DisableSkinButtons()
    {
        for (int i = 0; i < ui_pipSkinSelectButtons.Count; i++)
        {
            // Resetting isSelected lets SelectSkin's same-id branch highlight the button again
            // after a rebuild.
            ui_pipSkinSelectButtons[i].isSelected = false;
            ui_pipSkinSelectButtons[i].gameObject.SetActive(false);
        }

    }

    public void SelectSkin(int _i)
    {
        CancelButton.gameObject.SetActive(true);

        // Out-of-range ids fall back to skin 0 so the indexing below cannot throw; a skin id
        // carried over from another character counts as out of range when this one has fewer.
        if (_i >= ui_pipSkinSelectButtons.Count || _i >= activeCharacter.skins.Length)
            _i = 0;

        // activeSkinID is checked only against the button count, not against this character's skin
        // count.
        if (activeSkinID >= ui_pipSkinSelectButtons.Count)
            activeSkinID = 0;

        // Leaving an unlocked skin for a locked one keeps the unlocked skin as the Cancel target.
        // Any other move makes the new skin the target. Example: skin 0 unlocked, click locked
        // skin 2, previousSkin becomes 0, and Cancel calls SelectSkin(0).
        if (_i != activeSkinID)
        {
            if (ui_pipSkinSelectButtons[activeSkinID].skinState == SkinState.Unlocked)
            {
                if (ui_pipSkinSelectButtons[_i].skinState == SkinState.Locked)
                {
                    previousSkin = activeSkinID;
                }

                else
                {
                    previousSkin = _i;
                }
            }
            else
            {
                previousSkin = _i;
            }

            // Moves the highlight from the old button to the new one.
            ui_pipSkinSelectButtons[activeSkinID].SelectButton(false);
            ui_pipSkinSelectButtons[_i].SelectButton(true);

        }
        else if (ui_pipSkinSelectButtons[activeSkinID].isSelected == false)
        {
            // Same id clicked again but not highlighted, as after DisableSkinButtons reset
            // isSelected, so only the highlight is restored.
            ui_pipSkinSelectButtons[activeSkinID].SelectButton(true);
        }

        activeSkinID = _i;

        // A locked skin fills the confirm panel with the skin's name and cost. An unlocked one
        // becomes the stored choice in PersistantData and in ES2 under the CharacterSkinLastUsed
        // tag.
        if (ui_pipSkinSelectButtons[_i].skinState == SkinState.Locked)
        {
            IsUnlocked = false;
            SetConfirmButton(ui_pipSkinSelectButtons[_i]._skin.skin, ui_pipSkinSelectButtons[_i]._skin.cost);
        }
        else
        {
            IsUnlocked = true;
            PersistantData.selectedPipSkinID = activeSkinID;

            string path = SaveLoad.GetPath() + "?tag=CharacterSkinLastUsed";
            ES2.Save(activeSkinID, path);
        }

        SetMenuStyle();

        // Raised after every selection, locked or not.
        if (OnSkinButtonClicked != null)
            OnSkinButtonClicked();
    }

    private void SetMenuStyle()
    {
        Vector3 scale = new Vector3(-1, 0.1F, 0.1f);

        if (IsUnlocked)
        {
            if (unlockedStyle == false)
            {
                // DOKill(true) completes any running tween first, so punches don't compound on a
                // half-scaled panel.
                mainPanel.transform.DOKill(true);
                mainPanel.transform.DOPunchScale(scale, 0.25f, 1, 0.25f).SetEase(Ease.InOutBack);
                unlockedStyle = true;
            }

            LockIcon.gameObject.SetActive(false);
            MainBG.color = C_UnlockedBG;
            Spacer.color = C_HeaderText_Unlocked;
            characterName.color = C_HeaderText_Unlocked;

            SpeedIcon.color = C_StatsText_Unlocked;
            AgilityIcon.color = C_StatsText_Unlocked;
            WeightIcon.color = C_StatsText_Unlocked;

            SpeedText.color = C_StatsText_Unlocked;
            AgilityText.color = C_StatsText_Unlocked;
            WeightText.color = C_StatsText_Unlocked;

            // The unlocked look shows skin buttons and hides the confirm panel; the locked branch
            // below does the reverse.
            SkinButtonsPanel.SetActive(true);
            ConfirmPanel.SetActive(false);


            SliderBg1.color = C_HeaderText_Unlocked;
            SliderBg2.color = C_HeaderText_Unlocked;
            SliderBg3.color = C_HeaderText_Unlocked;
        }
        else
        {
            if (unlockedStyle == true)
            {
                mainPanel.transform.DOKill(true);
                mainPanel.transform.DOPunchScale(scale, 0.25f, 1, 0.25f).SetEase(Ease.InOutBack);
                unlockedStyle = false;
            }

            LockIcon.gameObject.SetActive(true);

            MainBG.color = C_LockedBG;
            Spacer.color = C_HeaderText_Locked;
            characterName.color = C_HeaderText_Locked;

            SpeedIcon.color = C_StatsText_Locked;
            AgilityIcon.color = C_StatsText_Locked;
            WeightIcon.color = C_StatsText_Locked;

            SpeedText.color = C_StatsText_Locked;
            AgilityText.color = C_StatsText_Locked;
            WeightText.color = C_StatsText_Locked;

            SkinButtonsPanel.SetActive(false);
            ConfirmPanel.SetActive(true);

            SliderBg1.color = C_HeaderText_Locked;
            SliderBg2.color = C_HeaderText_Locked;
            SliderBg3.color = C_HeaderText_Locked;
        }
    }

    void SetConfirmButton(string name, int costs)
    {
        // confirmBuyMessage is a format string whose {0} receives the character or skin name.
        string confirmMsg = string.Format(confirmBuyMessage, name);
        confirmTextField.text = confirmMsg;

        confirmTextField.gameObject.SetActive(false);
        BuyCostText.text = "" + costs;

        // Listeners are replaced so one click runs Continue exactly once.
        ConfirmButton.onClick.RemoveAllListeners();
        ConfirmButton.onClick.AddListener(() => Continue());
    }

    public void Cancel()
    {
        SelectSkin(previousSkin);
    }

    public void Continue()
    {
        if(isSkinSelected == true)
        {
            // PaySoftCurrency returns whether the cost was paid. On success the skin unlock is
            // saved and the buttons rebuilt, and the rebuild reselects activeSkinID, now unlocked,
            // so the choice is persisted through SelectSkin.
            if(Globals.GameGlobals.ui_perm.ui_currency.PaySoftCurrency(ui_pipSkinSelectButtons[activeSkinID]._skin.cost))
            {
                IsUnlocked = true;
                ui_pipSkinSelectButtons[activeSkinID].SaveSkinUnlock();
                SetMenuStyle();
                DisableSkinButtons();
                SetupSkinButtons();
            }
            else{
                // On a failed payment a dialog offers the shop instead.
                OpenGoToShop();
            }
        }
        else
        {
            BuyActiveCharacter();
        }
    }

    public void BuyActiveCharacter()
    {
        IsUnlocked = true;
        // Saves the character unlock under its id, then rebuilds skin buttons, which selects
        // activeSkinID and applies the unlocked look before OnCharacterBuyClicked fires.
        SaveCharacterUnlock();
        SetMenuStyle();
        SetupSkinButtons();
        if (OnCharacterBuyClicked != null)
            OnCharacterBuyClicked();
    }

    public void OpenGoToShop()
    {
        UI_Confirm confirm = UI_Confirm.Instance;
        print("not enough cash money!");
        // Both dialog buttons close the confirm panel; only this one also opens the shop.
        EventButton confirmButton = new EventButton
        {
            buttonTitle = "Get More!",
            action = () =>
            {
                Globals.GameGlobals.ui_managerMenu.ui_shop.OpenShop();
                confirm.ClosePanel();
            }
        };

        EventButton closeButton = new EventButton
        {
            buttonTitle = "Cancel!",
            action = () =>
            {
                confirm.ClosePanel();
            }
        };

        confirm.Confirm(BuyMoreMessage, confirmButton, closeButton, BuyMoreHeader, Globals.GameGlobals._flowerIcon);
    }

    // Buy Character
    public void SaveCharacterUnlock()
    {
        IsUnlocked = true;
        // One save entry per character, keyed by activeCharacterID, e.g. tag CharacterUnlocked_3
        // for id 3.
        string path = SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + activeCharacterID;
        ES2.Save(IsUnlocked, path);
    }
    public void OpenPanel()
    {
        // A running close completes first, so its hide comes before the panel is shown.
        mainPanel.transform.DOKill(true);
        mainPanel.SetActive(true);
        // Opening and closing tween only the Y scale, between 0 and 1 over 0.25 s.
        mainPanel.transform.DOScaleY(1, .25f).SetEase(Ease.InOutSine);
    }
    public void ClosePanel()
    {
        mainPanel.transform.DOKill(true);
        // The panel is deactivated only once the shrink completes, so it stays visible while it
        // collapses.
        mainPanel.transform.DOScaleY(0, .25f).SetEase(Ease.InOutSine).OnComplete(()=> { mainPanel.SetActive(false); });
    }
    /// <summary>
    /// Flipped only by OpenClose; direct calls to OpenPanel or ClosePanel leave it as it was.
    /// </summary>
    bool _isOpen;

    public void OpenClose()
    {
        if (_isOpen == true)
        {
            ClosePanel();
        }
        else
        {
            OpenPanel();
        }

        _isOpen = !_isOpen;
    }

    public delegate void ClickAction();
    public delegate void ClickBuyAction();
}
