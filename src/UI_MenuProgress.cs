/*
 * Drives a menu bar in which the Bank, Home, level select and pip select buttons each call
 * ActivateButton with a menu state. The button that matches currentActiveState is tweened larger
 * and gets opaque text and Activecolor. The previously active button shrinks, its text fades out
 * and it is tinted Passivecolor. currentActiveState is the only shared state, and both
 * EnableButton and DisableButton read it, so ActivateButton must disable before it assigns the new
 * state and enable after. Several states share a button: Start, MainMenu and Settings all
 * highlight Home, while CharacterSelect and Workshop both highlight pip select.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using UnityEngine.Events;

public class UI_MenuProgress : MonoBehaviour
{
    /// <summary>
    /// EnableButton tweens the highlighted button's graphic to Activecolor, and DisableButton
    /// tweens the others to Passivecolor.
    /// </summary>
    public Color Activecolor;
    public Color Passivecolor;
    public Color DisabledColor;
    public Button Btn_Bank;
    public TMPro.TextMeshProUGUI BankText;
    public Button Btn_Home;
    public TMPro.TextMeshProUGUI HomeText;
    public Button Btn_LevelSelect;
    public TMPro.TextMeshProUGUI LevelSelectText;
    public Button Btn_PipSelect;
    public TMPro.TextMeshProUGUI PipSelectText;
    public Button Btn_Play;
    public TMPro.TextMeshProUGUI PlayText;
    public UI_ManagerMenu ui_managerMenu;
    /// <summary>
    /// EnableButton and DisableButton act on whatever this holds at the moment they are called.
    /// </summary>
    UI_MenuStates currentActiveState;

    void Start()
    {
        SetupButtons();

        // Steps currentActiveState through five states and calls DisableButton for each, so every
        // bar button starts at scale 0.75 with faded text. It ends on Play, and EnableButton has
        // no effect for Play, so no button starts highlighted and any first click other than Play
        // counts as a change.
        currentActiveState = UI_MenuStates.Start;
        DisableButton();
        currentActiveState = UI_MenuStates.LevelSelect;
        DisableButton();
        currentActiveState = UI_MenuStates.CharacterSelect;
        DisableButton();
        currentActiveState = UI_MenuStates.Shop;
        DisableButton();
        currentActiveState = UI_MenuStates.Play;
        DisableButton();
    }


    /// <summary>
    /// Each RemoveAllListeners call comes before its AddListener, so running this more than once
    /// still leaves a single script delegate per button.
    /// </summary>
    void SetupButtons()
    {
        Btn_Bank.onClick.RemoveAllListeners();
        Btn_Bank.onClick.AddListener(delegate
        {
            ActivateButton(UI_MenuStates.Shop);
        });

        Btn_Home.onClick.RemoveAllListeners();
        Btn_Home.onClick.AddListener(delegate
       {
           ActivateButton(UI_MenuStates.MainMenu);
       });

        Btn_LevelSelect.onClick.RemoveAllListeners();
        Btn_LevelSelect.onClick.AddListener(delegate
        {
            ActivateButton(UI_MenuStates.LevelSelect);
        });

        Btn_PipSelect.onClick.RemoveAllListeners();
        Btn_PipSelect.onClick.AddListener(delegate
        {
            ActivateButton(UI_MenuStates.CharacterSelect);
        });

        // No listener is added back to Btn_Play, so this class never routes its clicks to
        // ActivateButton. Its graphic fades to 25% alpha over 0.25 s instead.
        Btn_Play.onClick.RemoveAllListeners();

        Btn_Play.targetGraphic.DOFade(0.25f, 0.25f);
    }

    /// <summary>
    /// Re-selecting the current state does nothing, and SetUIState is not called again. Example:
    /// with Home active, clicking Bank shrinks Home to 0.75 and fades its text, then grows Bank to
    /// 1.25 with opaque text, and finally sets the menu to Shop.
    /// </summary>
    public void ActivateButton(UI_MenuStates state)
    {

        if (state != currentActiveState)
        {
            DisableButton();
            currentActiveState = state;
            EnableButton();
            ui_managerMenu.SetUIState(state, false);
        }
    }

    /// <summary>
    /// The button for currentActiveState fades its text to full alpha, scales to 1.25 and tweens to
    /// Activecolor, each over 0.25 s. Play and unlisted states leave every button unchanged.
    /// </summary>
    void EnableButton()
    {
        switch (currentActiveState)
        {
            case UI_MenuStates.Start:
                HomeText.DOFade(1f, 0.25f);
                Btn_Home.transform.DOScale(1.25f, 0.25f);
                Btn_Home.targetGraphic.DOColor(Activecolor, 0.25f);
                break;

            case UI_MenuStates.MainMenu:
                HomeText.DOFade(1f, 0.25f);
                Btn_Home.transform.DOScale(1.25f, 0.25f);
                Btn_Home.targetGraphic.DOColor(Activecolor, 0.25f);
                break;

            case UI_MenuStates.LevelSelect:

                LevelSelectText.DOFade(1f, 0.25f);
                Btn_LevelSelect.transform.DOScale(1.25f, 0.25f);
                Btn_LevelSelect.targetGraphic.DOColor(Activecolor, 0.25f);
                break;

            case UI_MenuStates.CharacterSelect:

                PipSelectText.DOFade(1f, 0.25f);
                Btn_PipSelect.transform.DOScale(1.25f, 0.25f);
                Btn_PipSelect.targetGraphic.DOColor(Activecolor, 0.25f);
                break;

            case UI_MenuStates.Shop:

                BankText.DOFade(1f, 0.25f);
                Btn_Bank.transform.DOScale(1.25f, 0.25f);
                Btn_Bank.targetGraphic.DOColor(Activecolor, 0.25f);
                break;
            case UI_MenuStates.Workshop:

                PipSelectText.DOFade(1f, 0.25f);
                Btn_PipSelect.transform.DOScale(1.25f, 0.25f);
                Btn_PipSelect.targetGraphic.DOColor(Activecolor, 0.25f);
                break;

            case UI_MenuStates.Settings:
                HomeText.DOFade(1f, 0.25f);
                Btn_Home.transform.DOScale(1.25f, 0.25f);
                Btn_Home.targetGraphic.DOColor(Activecolor, 0.25f);
                break;

            case UI_MenuStates.Play:

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Mirrors EnableButton, tweening text to alpha 0, scale to 0.75 and colour to Passivecolor.
    /// Play has a case here, so the Play button can be shrunk but is never grown by this class.
    /// </summary>
    void DisableButton()
    {
        switch (currentActiveState)
        {
            case UI_MenuStates.Start:
                HomeText.DOFade(0f, 0.25f);
                Btn_Home.transform.DOScale(0.75f, 0.25f);
                Btn_Home.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;

            case UI_MenuStates.MainMenu:
                HomeText.DOFade(0f, 0.25f);
                Btn_Home.transform.DOScale(0.75f, 0.25f);
                Btn_Home.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;

            case UI_MenuStates.LevelSelect:

                LevelSelectText.DOFade(0f, 0.25f);
                Btn_LevelSelect.transform.DOScale(0.75f, 0.25f);
                Btn_LevelSelect.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;

            case UI_MenuStates.CharacterSelect:

                PipSelectText.DOFade(0f, 0.25f);
                Btn_PipSelect.transform.DOScale(0.75f, 0.25f);
                Btn_PipSelect.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;

            case UI_MenuStates.Shop:

                BankText.DOFade(0f, 0.25f);
                Btn_Bank.transform.DOScale(0.75f, 0.25f);
                Btn_Bank.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;
            case UI_MenuStates.Workshop:

                PipSelectText.DOFade(0f, 0.25f);
                Btn_PipSelect.transform.DOScale(0.75f, 0.25f);
                Btn_PipSelect.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;

            case UI_MenuStates.Settings:
                HomeText.DOFade(0f, 0.25f);
                Btn_Home.transform.DOScale(0.75f, 0.25f);
                Btn_Home.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;

            case UI_MenuStates.Play:

                PlayText.DOFade(0f, 0.25f);
                Btn_Play.transform.DOScale(0.75f, 0.25f);
                Btn_Play.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;

            default:
                break;
        }
    }
}
