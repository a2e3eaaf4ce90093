/*
 * Manages the character select buttons. Awake builds the list of unlocked button indices from
 * saved "CharacterUnlocked_" tags and default-unlocked characters. Start and Init then activate
 * and load every button, and hide the locked ones. SelectFirstCharacter restores a choice from
 * PersistantData, or else from the saved last character and skin. SelectCharacter moves the
 * highlight, hands the skin to the button and raises OnClicked. UnlockNewCharacter runs one
 * coroutine at a time, which pays soft currency, saves the unlock, waits on the town unlock
 * sequence and selects the new character.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using DG.Tweening;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine.Events;
using System.Collections;

public class UI_CharacterSelectManager : MonoBehaviour
{
    public CharacterInfoCatalog characterCatalog;
    public UI_CharacterButton[] LevelCharacter_buttons;
    public GameObject HighlightSprite;

    public float CharacterSelectOffset;

    /// <summary>
    /// Holds button indices, which double as character ids in save tags; Awake adds them in index
    /// order and unlocks append later.
    /// </summary>
    public List<int> _unlockedCharacters;

    /// <summary>
    /// -1 means no character is active; both selection methods compare against it before
    /// deselecting.
    /// </summary>
    private int activeCharacter = -1;
    private bool haveValidCharacterSelected = false;
    /// <summary>
    /// Set only in SelectFirstCharacter, from the saved skin tag or reset to 0.
    /// </summary>
    private int activeSkin;

    public delegate void ClickAction();
    public event ClickAction OnClicked;

    public ProCamera2DPanAndZoom pan;

    void Awake()
    {
        //Load unlocked characters from Memory
        _unlockedCharacters = new List<int>();
        // Awake runs before Start, so the list is complete when SetupCharacters first checks it.
        for (int i = 0; i < LevelCharacter_buttons.Length; i++)
        {
            string path = SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + i;
            bool unlocked = false;
            if (ES2.Exists(path))
            {
                unlocked = true;
            }
            else
            {
                unlocked = false;
            }
            // DefaultUnlocked wins over a missing save tag, so such a character is always in the
            // list.
            if (LevelCharacter_buttons[i].characterInfo.DefaultUnlocked)
            {
                unlocked = true;
            }

            if (unlocked)
            {
                _unlockedCharacters.Add(i);
            }
        }
    }

    void Start()
    {
        pan = ProCamera2D.Instance.GetComponent<ProCamera2DPanAndZoom>();
        SetupCharacters();
    }

    public void Init()
    {
        SetupCharacters();
    }

    private void SetupCharacters()
    {
        for (int i = 0; i < LevelCharacter_buttons.Length; i++)
        {
            if (LevelCharacter_buttons[i] != null)
            {
                LevelCharacter_buttons[i].gameObject.SetActive(true);
                LevelCharacter_buttons[i].LoadButton(i, this);
                LevelCharacter_buttons[i].DeSelect();
            }
            // Locked buttons are still loaded and deselected before being hidden, so they already
            // hold their index and manager when an unlock reloads them.
            if(!_unlockedCharacters.Contains(i))
            {
                LevelCharacter_buttons[i].gameObject.SetActive(false);
            }
        }
    }

    public void SelectFirstCharacter()
    {
        // A non-negative selectedPipID takes priority over the saved last character.
        if (PersistantData.selectedPipID > -1)
        {
            if (activeCharacter > -1 && activeCharacter < LevelCharacter_buttons.Length)
            {
                LevelCharacter_buttons[activeCharacter].DeSelect();
            }

            activeCharacter = PersistantData.selectedPipID;
            // The chosen skin goes with the chosen character, as SelectCharacter hands it over.
            LevelCharacter_buttons[activeCharacter].skinID = PersistantData.selectedPipSkinID;
            // Before tutorial step 5 activeCharacter changes but the button is not highlighted.
            if (SaveLoad.GetTutorialSteps() > 4)
            {
                LevelCharacter_buttons[PersistantData.selectedPipID].Select();
            }
        }
        else
        {
            //Get Last Character Played
            int lastCharacter = -1;
            // With no saved tag lastCharacter stays -1; SelectCharacter(-1) while nothing is
            // active skips the swap and only raises OnClicked.
            string path = SaveLoad.GetPath() + "?tag=CharacterLastUsed";
            if (ES2.Exists(path))
            {
                lastCharacter = ES2.Load<int>(path);
            }

            string skinPath = SaveLoad.GetPath() + "?tag=CharacterSkinLastUsed";
            if (ES2.Exists(skinPath))
            {
                activeSkin = ES2.Load<int>(skinPath);
            }

            // The saved skin is dropped to 0 when a character is already active and differs from
            // the last one; before any character is active the saved skin is the last one's.
            if(activeCharacter > -1 && lastCharacter != activeCharacter)
            {
                activeSkin = 0;
            }

            // Written before SelectCharacter, which copies PersistantData.selectedPipSkinID onto
            // the chosen button.
            PersistantData.selectedPipSkinID = activeSkin;

            //Select Last Character Played
            SelectCharacter(lastCharacter);
        }
    }

    public void SelectCharacter(int _id)
    {
        // Choosing the already active character changes nothing but still raises OnClicked below.
        if (_id != activeCharacter)
        {
            if (activeCharacter > -1)
            {
                LevelCharacter_buttons[activeCharacter].DeSelect();
            }
            activeCharacter = _id;
            LevelCharacter_buttons[_id].skinID = PersistantData.selectedPipSkinID;
            // Highlighting and re-enabling menu buttons happen past tutorial step 4, or at step 3
            // for character 1 only.
            if (SaveLoad.GetTutorialSteps() > 4 || (_id == 1 && SaveLoad.GetTutorialSteps() == 3) )
            {
                LevelCharacter_buttons[_id].Select();
                Globals.GameGlobals.ui_managerMenu.SetAllButtons(true);
            }
        }


        if (OnClicked != null)
        {
            OnClicked();
        }
    }

    public void UnlockNewCharacter(int _id = -1)
    {
        // The _unlockFlow check keeps a second unlock from starting while one runs; with every
        // character unlocked nothing starts.
        if (_unlockedCharacters.Count < LevelCharacter_buttons.Length)
        {
            if (_unlockFlow == null)
                _unlockFlow = StartCoroutine(UnlockCharacterFlow(_id));
        }
        else
        {
            print("unlocked them all");
        }
    }

    Coroutine _unlockFlow;
    IEnumerator UnlockCharacterFlow(int _id)
    {
        int _newCharacter = _id;
        // -1 means a random locked character: Random.Range on ints excludes the upper bound, so
        // locked {2, 5} picks index 0 or 1 and gives 2 or 5.
        if (_id == -1)
        {
            List<int> _lockedList = new List<int>();

            for (int i = 0; i < LevelCharacter_buttons.Length; i++)
            {
                if (!_unlockedCharacters.Contains(i))
                {
                    _lockedList.Add(i);
                }
            }

            if (_lockedList.Count <= 0)
                yield break;

            _newCharacter = _lockedList[Random.Range(0, _lockedList.Count)];
        }

        // The unlock is saved only after payment succeeds; if payment fails the coroutine clears
        // _unlockFlow a frame later, once StartCoroutine has handed it back, so a later unlock can
        // start.
        if (Globals.GameGlobals.ui_perm.ui_currency.PaySoftCurrency(Globals.GameGlobals.gameplayData.CharacterCost))
        {
            string path = SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + _newCharacter;
            ES2.Save(true, path);
        }
        else
        {
            yield return null;
            _unlockFlow = null;
            yield break;
        }

        // The shop closes and menu buttons stay disabled for the sequence; the two 0.25 s waits
        // give 0.5 s before the town coroutine, which this one waits to finish.
        Globals.GameGlobals.ui_managerMenu.ui_shop.CloseShop();
        Globals.GameGlobals.ui_managerMenu.SetAllButtons(false);

        yield return new WaitForSeconds(0.25f);

        yield return new WaitForSeconds(0.25f);

        yield return StartCoroutine(Globals.GameGlobals.ui_managerMenu._eddyTown.EddyUnlockCharacter(LevelCharacter_buttons[_newCharacter]));

        // The button is reloaded after the unlock tag was saved, and the id joins
        // _unlockedCharacters only after the town sequence has finished.
        LevelCharacter_buttons[_newCharacter].LoadButton(_newCharacter, this);

        LevelCharacter_buttons[_newCharacter].Purchase();

        _unlockedCharacters.Add(_newCharacter);

        // Shows the character name as header for about 5 s, until it is cleared at the end.
        Globals.GameGlobals.ui_managerMenu.ui_questInfo.CustomHeader(LevelCharacter_buttons[_newCharacter].characterInfo.CharacterName, false);

        yield return new WaitForSeconds(0.25f);
        
        // The dialog close and button re-enable follow the same tutorial step 5 threshold as
        // selection.
        if (SaveLoad.GetTutorialSteps() > 4)
        {
            UI_Dialog.Instance.CloseDialog();
        }

        yield return new WaitForSeconds(0.25f);

        if (SaveLoad.GetTutorialSteps() > 4)
        {
            Globals.GameGlobals.ui_managerMenu.SetAllButtons(true);
        }
        // Cleared before selecting the new character and the 5 s header wait, so a new unlock may
        // start once the buttons are back.
        _unlockFlow = null;

        LevelCharacter_buttons[_newCharacter].SelectThisCharacter();

        yield return new WaitForSeconds(5f);

        Globals.GameGlobals.ui_managerMenu.ui_questInfo.CustomHeader(string.Empty, false);
    }

    /// <summary>
    /// Reads only PersistantData: valid means neither the character id nor the skin id is -1.
    /// </summary>
    public bool HaveValidCharacterSelected()
    {
        if (PersistantData.selectedPipID == -1 || PersistantData.selectedPipSkinID == -1)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
