/*
 * Shows a town character's sheet and lets the player buy that character with soft currency.
 * InfoPanel stores the character and fills the name, cost, texts, a Spine preview and the backpack
 * slots. It enables the button only for a locked, affordable character. The button runs three
 * steps in order: check the cost, ask in a confirm modal, then pay, unlock, select and redraw the
 * sheet, all sharing the character fields set last.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.Events;
using TMPro;

public class UnlockPanel : MonoBehaviour
{

    CharacterInfo localCharacter;
    CharacterTown localCharacterTown;
    public GameObject PanelObject;
    public TextMeshProUGUI CharacterName;
    public TextMeshProUGUI CharacterCosts;
    public TextMeshProUGUI PlayerAmount;
    public TextMeshProUGUI CharacterDescription;
    public TextMeshProUGUI CharacterAttributes;
    public TextMeshProUGUI CharacterBackpackSpace;
    public Button ActivateButton;
    public SkeletonGraphic spineGraphic;
    public SkeletonDataAsset skeletonDataAsset;
    public GameObject backpackParent;
    public GameObject backpackSlot;
    public GameObject[] backpackIcons;

    [Header("Messages")]
    public string UnlockMessage = "Want to unlock for?";
    public string NotEnoughEnergy = "Not enough energy to unlock";

    void Start()
    {
        ClosePanel();
        // The lambda reads localCharacterTown when clicked, not now, so it unlocks whichever
        // character InfoPanel last showed.
        ActivateButton.onClick.AddListener(() => UnlockCharacter_Step1(localCharacterTown));
        // Ten hidden slots are built once; InfoPanel shows the first O_MaxPickupCarryAmount of
        // them, so that value must not exceed 10.
        backpackIcons = new GameObject[10];
        for (int i = 0; i < backpackIcons.Length; i++)
        {
            GameObject slot = Instantiate(backpackSlot);
            slot.transform.SetParent(backpackParent.transform,false);
            slot.transform.localScale = Vector3.one;
            slot.transform.localPosition = Vector3.zero;
            slot.SetActive(false);
            backpackIcons[i] = slot;
        }
    }

    public void OpenUnlockPanel()
    {
        Globals.GameGlobals.uiAnimation.OpenUIPanel(PanelObject, true);
    }

    public void ClosePanel()
    {
        // Slides down with blur off but leaves the panel active; an inactive PanelObject is
        // skipped entirely.
        Globals.GameGlobals.uiAnimation.CloseUIPanel(PanelObject, Vector2.down, true);
    }

    public void InfoPanel(CharacterTown _localCharacterTown)
    {
        // prepare
        for (int i = 0; i < backpackIcons.Length; i++)
        {
            // Hides every slot, so a character with fewer carry slots than the last one shown
            // keeps no extras.
            backpackIcons[i].SetActive(false);
        }

        localCharacterTown = _localCharacterTown;
        localCharacter = localCharacterTown.characterInfo;

        SkeletonAnimation spineModel = localCharacter._model.GetComponentInChildren<SkeletonAnimation>();

        // Copies the model's skeleton data and skin into the UI graphic; Initialize(true) rebuilds
        // it so the previous character's skeleton is replaced.
        spineGraphic.skeletonDataAsset = spineModel.skeletonDataAsset;
        spineGraphic.initialSkinName = spineModel.initialSkinName;
        spineGraphic.startingAnimation = "Wait";
        spineGraphic.Initialize(true);

        CharacterName.color = localCharacter.FavoriteColor;
        CharacterName.text = localCharacter.CharacterName;
        CharacterCosts.text = localCharacter.Cost.ToString();
        CharacterDescription.text = localCharacter.Description;
        CharacterAttributes.text = localCharacter.Attributes;

        for (int i = 0; i < localCharacter.FlightSettings.O_MaxPickupCarryAmount; i++)
        {
            backpackIcons[i].SetActive(true);
        }

        this.PlayerAmount.text = Globals.GameGlobals.softCurrency.Softcurreny_Amount.ToString();

        // An owned character, or one costing more than the player holds, leaves the button
        // disabled.
        if (!localCharacterTown.isUnlocked && Globals.GameGlobals.softCurrency.CanPaySoftcurrency(localCharacter.Cost))
        {
            this.ActivateButton.interactable = true;
        }
        else
        {
            this.ActivateButton.interactable = false;
        }

        Globals.GameGlobals.uiAnimation.OpenUIPanel(PanelObject,true);
    }

    public void UnlockCharacter_Step1(CharacterTown _localCharacterTown)
    {
        localCharacterTown = _localCharacterTown;
        localCharacter = localCharacterTown.characterInfo;
        // Affordability is checked again here; only an affordable character reaches the confirm
        // modal.
        if (Globals.GameGlobals.softCurrency.CanPaySoftcurrency(localCharacter.Cost))
        {
            UnlockCharacter_Step2();
        }
        else 
        {
            string _msg = NotEnoughEnergy + " \n Costs " + localCharacter.Cost;
        }
    }

    void UnlockCharacter_Step2()
    {
        ModalConfirmPanel confirmPanel = ModalConfirmPanel.Instance();
        EventButtonDetails okButton = new EventButtonDetails()
        {
            action = () =>
            {
                UnlockCharacter_Step3();
                confirmPanel.ClosePanel();
            },
            buttonTitle = "Unlock"
        };

        EventButtonDetails cancelButton = new EventButtonDetails()
        {
            action = () =>
            {
                confirmPanel.ClosePanel();
            },
            buttonTitle = "Back"
        };

        // The cost is appended straight after the message, e.g. "Want to unlock for?250"; only
        // Unlock runs step 3, and both buttons close the modal.
        confirmPanel.NewChoice(okButton, cancelButton, UnlockMessage + localCharacter.Cost);
    }

    void UnlockCharacter_Step3()
    {
        // Payment comes before unlocking, then the newly unlocked character is selected
        // immediately and the sheet shows it owned.
        Globals.GameGlobals.softCurrency.PaySoftCurrency(localCharacter.Cost);
        localCharacterTown.UnlockCharacter();
        localCharacterTown.SelectCharacter();
        // Redrawing refreshes the currency shown and disables the button now that the character is
        // unlocked; the open call returns early when the panel is already at rest.
        InfoPanel(localCharacterTown);
    }
}
