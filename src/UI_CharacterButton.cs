/*
 * Drives one character button on the select screen: its lock state, its Spine waiting or disabled
 * loop, its scale and its skin. Awake reads the unlock state from an ES2 tag or the character's
 * default. LoadButton then gives the button its id and shows it locked or unlocked. Selecting it
 * opens the shared info panel and subscribes to that panel's skin and buy events. SwitchState
 * unsubscribes first on every change, so only the selected button reacts. Buying marks the
 * character unlocked, moves the tutorial on and reloads the button.
 */
using DG.Tweening;
using static Globals;
using UnityEngine;
using UnityEngine.Analytics.Experimental;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

using TMPro;

public class UI_CharacterButton : MonoBehaviour
{
    [Header("Info Panel")]
    public UI_CharacterInfo ui_characterInfo;

    public UIAnimation ui_animation;

    [Header("Button Elements")]
    public UI_ButtonState state;
    public TextMeshPro levelHeader;
    public GameObject ActiveCharacter_Graphics;

    public Color ActiveCharacterTextColor;
    public Color LockedCharacterTextColor;

    [Header("Button references")]
    public CharacterSkinLoader characterSkinLoader;
    public SkeletonAnimation skeletonGraphic;
    public CharacterInfo characterInfo;
  
    public Transform characterHolder;

    /// <summary>
    /// Skin shown on the model. It is passed to the info panel on selection and replaced by the
    /// panel's activeSkinID when its skin button fires.
    /// </summary>
    public int skinID;
    UI_CharacterSelectManager _uiCharSelect;
    bool unlocked;
    public int id;
    int oldSkin;

    [SerializeField, SpineAnimation]
    string waitAnimation;

    [SerializeField, SpineAnimation]
    string disableAnimation;

    CharacterReward _characterReward;

    public bool IsUnlocked
    {
        get
        {
            return unlocked;
        }
    }
    private void Awake()
    {
        LoadState();
        _uiCharSelect = GetComponentInParent<UI_CharacterSelectManager>();
        _characterReward = GetComponent<CharacterReward>();
       
    }

    public void SelectThisCharacter()
    {
        _uiCharSelect.SelectCharacter(id);
        _characterReward.Clicked();
    }

    public void LoadButton( int _id, UI_CharacterSelectManager _manager )
    {
        _uiCharSelect = _manager;


        id = _id;
        if (unlocked)
        {
            SwitchState(UI_ButtonState.Unlocked);
            _characterReward.LoadCharacterRewardState( _id );
        }
        else
        {
            SwitchState(UI_ButtonState.Locked);
        }
        // Once more than one character is unlocked, a tutorial step below 4 is moved on to 5.
        if(_uiCharSelect._unlockedCharacters.Count > 1 && SaveLoad.GetTutorialSteps() < 4)
        {
            SaveLoad.SaveTutorialStep(5);
        }
     
    }

    void SwitchState( UI_ButtonState _state)
    {
        state = _state;
        // Kills running tweens so an old scale tween does not fight the new one. Unsubscribing
        // before any resubscribe keeps the handlers from piling up when Selected is entered twice.
        characterHolder.DOKill(false);
        ui_characterInfo.OnSkinButtonClicked -= SetSkin;
        ui_characterInfo.OnCharacterBuyClicked -= Purchase;

        switch ( _state )
        {
            case (UI_ButtonState.Locked):
                
                characterHolder.DOScale(1, 0.25f);
                SetAnimation(false);
                break;

            case (UI_ButtonState.Unlocked):
                characterHolder.DOScale(1, 0.25f);
                SetAnimation(true);
                break;

            // Enlarges the model to 1.5, loads this character into the info panel, hooks the
            // panel's events and records the choice if the character is unlocked.
            case (UI_ButtonState.Selected):
                characterHolder.DOScale(1.5f, 0.25f);
                SetAnimation(true);
                ui_characterInfo.LoadCharacterInfo(characterInfo, id, IsUnlocked, skinID);
                ui_characterInfo.OnSkinButtonClicked += SetSkin;
                ui_characterInfo.OnCharacterBuyClicked += Purchase;
                CheckUnlockState();
                break;
            default:
                break;
        }
        // Every state ends by refreshing the model with the current skin.
        SetModel();
    }



    public void Select()
    {
        ui_animation.OpenUIPanel( ui_characterInfo.gameObject, 1000);
        SwitchState(UI_ButtonState.Selected);      
    }

    public void DeSelect()
    {
        ui_animation.CloseUIPanel(ui_characterInfo.gameObject, 1000);
        if(unlocked)
        {
            SwitchState(UI_ButtonState.Unlocked);
        }
        else
        {
            SwitchState(UI_ButtonState.Locked);
        }
    }

    /// <summary>
    /// The parameter hides the field of the same name. Callers pass the lock state to choose
    /// between the waiting loop and the disabled loop on track 0.
    /// </summary>
    public void SetAnimation( bool unlocked )
    {
        if (unlocked)
        {
            skeletonGraphic.state.SetAnimation(0, waitAnimation, true);
        }
        else
        {
            skeletonGraphic.state.SetAnimation(0, disableAnimation, true);
        }
    }

    void SetModel()
    {
        characterSkinLoader.SetModel(characterInfo, skinID);
    }

    public void SetSkin()
    {
        oldSkin = ui_characterInfo.previousSkin;
        skinID = ui_characterInfo.activeSkinID;
        SetModel();
    }
    public void Purchase()
    {
        print("GOT HERE!");
        AnalyticsEvent.ItemAcquired(AcquisitionType.Soft, "character", 1, characterInfo.name);
        // The tutorial only moves on when it sits exactly at step 3.
        if (SaveLoad.GetTutorialSteps() == 3)
        {
            SaveLoad.SaveTutorialStep(4);
        }

        GameGlobals.ui_managerMenu._eddyTown.CharacterBought();
        unlocked = true;
        // With unlocked now set, reloading switches the button to Unlocked. That leaves the
        // Selected state, drops the panel hooks and loads the reward state.
        LoadButton(id,_uiCharSelect);
    }

    // DATA
    void LoadState()
    {
        // Only the tag's existence is checked; its stored value is not read. A DefaultUnlocked
        // character counts as unlocked even without the tag.
        string pathCharacterUnlocked = SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + id;
        // Check if Character is  Unlocked
        if (ES2.Exists(pathCharacterUnlocked))
        {
            unlocked = true;
        }
        else
        {
            unlocked = false;
        }
        if (characterInfo.DefaultUnlocked)
        {
            unlocked = true;
           
        }
        
    }

    /// <summary>
    /// For an unlocked character, makes it the selected one in PersistantData and saves its id
    /// under CharacterLastUsed. A locked character changes nothing.
    /// </summary>
    public void CheckUnlockState()
    {
        if (unlocked)
        {
            PersistantData.selectedPipID = id;
            // Save choice
            string pathCharacterChoice = SaveLoad.GetPath() + "?tag=CharacterLastUsed";
            ES2.Save(id, pathCharacterChoice);
           
        }
        else
        {
        }
    }
}
