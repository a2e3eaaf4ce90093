/*
 * Shows a slide-in info bar for a chosen CharacterTown. Start builds a pool of ten hidden backpack
 * slots. OpenInfoBar animates the bar in from the left, fills the name and bio, lights as many
 * slots as the character's carry amount, and shows the activation button only for locked
 * characters. The character is kept so OpenCharacterInfoSheet can pass it to the UnlockPanel found
 * in the scene.
 */
using Doozy.Engine.UI;
using Doozy.Engine.UI.Animation;
using Spine;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterInfoPanel : MonoBehaviour {

    CharacterTown _selectedCharacter;

    bool MenuActive;

    [Header("Character Quick Panel")]
    public SkeletonGraphic skeletonGraphicInfoPanel;
    public GameObject CharacterInfoBar;

    public TextMeshProUGUI PipName;    
    public Button StartFlight;

  

    [Header("BioTab")]
    public GameObject BioTab;
    public CharacterBio characterBio;

   

    public GameObject backpackParent, backpackSlot;

    public GameObject[] backpackIcons;

    void Start () {
        CreateBackpackSlots();
    }

    /// <summary>
    /// SetBackpack indexes this array, so OpenInfoBar needs Start to have run first.
    /// </summary>
    void CreateBackpackSlots()
    {
        backpackIcons = new GameObject[10];
        for (int i = 0; i < backpackIcons.Length; i++)
        {
            GameObject slot = Instantiate(backpackSlot);
            // The slot is parented without keeping world values, then placed at the parent's
            // origin at unit scale.
            slot.transform.SetParent(backpackParent.transform, false);
            slot.transform.localScale = Vector3.one;
            slot.transform.localPosition = Vector3.zero;
            slot.gameObject.SetActive(false);
            backpackIcons[i] = slot;
        }

    }

    void SetBackpack(int amount)
    {
        for (int i = 0; i < backpackIcons.Length; i++)
        {
            backpackIcons[i].SetActive(false);
        }

        // An amount of 12 still shows only the 10 slots; zero or less leaves all of them hidden.
        for (int i = 0; i < amount && i < backpackIcons.Length; i++)
        {
            backpackIcons[i].SetActive(true);
        }
    }

    public void OpenInfoBar(CharacterTown _character)
    {
        Globals.GameGlobals.uiAnimation.OpenUIPanel(CharacterInfoBar, false, Vector2.left);

        _selectedCharacter = _character;
        MenuActive = true;
        PipName.text = _character.characterInfo.CharacterName;
        characterBio.LoadCharacterBio(_selectedCharacter.characterInfo);

        SetBackpack(_selectedCharacter.characterInfo.FlightSettings.O_MaxPickupCarryAmount);

        if(_character.isUnlocked == true)
        {
            Btn_ActiveCharacter.gameObject.SetActive(false);
        }
        else
        {
            Btn_ActiveCharacter.gameObject.SetActive(true);
        }
    }



    public void CloseMenu()
    {
        // With no bar the animation is skipped, but MenuActive is still cleared.
        if (CharacterInfoBar)
        {
            Globals.GameGlobals.uiAnimation.CloseUIPanel(CharacterInfoBar, Vector2.left, 2000f);
        }
        MenuActive = false;

    }

    #region CharacterInfoPanel

    public Button Btn_ActiveCharacter;
    
    public void OpenCharacterInfoSheet()
    {
        FindObjectOfType<UnlockPanel>().InfoPanel(_selectedCharacter);
    }

    #endregion

}
