/*
 * Configures one entry in a character or skin picker: LoadButton binds it to a character and
 * LoadSkin to one of that character's skins, and each then works out whether the entry is
 * unlocked. Unlock status comes from the data's default flag or from the existence of a save tag.
 * SaveCharacterUnlock and SaveSkinUnlock write that tag and switch the button to Unlocked. Every
 * change goes through SwitchState, which sets the frame sprites and then calls SetText and
 * SetModel, so the name, cost and preview follow the current state and unlock flag. Select and
 * DeSelect highlight the button or return it to rest.
 */
using DG.Tweening;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class UI_PipSelectButton : MonoBehaviour
{
    [Header("Frames")]
    public Sprite blueFrame;
    public Sprite yellowFrame;
    public Sprite whiteFrame;
    public Sprite lightBlueFrame;
    public Sprite lightYellowFrame;

    [Header("Colors")]
    public Color lightBlueColor;
    public Color yellowColor;
    public Color blueColor;

    public Material graphicHidden;
    public Material graphicShown;


    [Header("Button references")]
    public SkeletonGraphic skeletonGraphic;
    public Image InnerFrame, OuterFrame;
    public TextMeshProUGUI textfield_Name_locked, textfield_Name_Unlocked, textfield_Costs;
    public Image Cost_Graphic;
    public Image pipGraphic;
    public UI_ButtonState state;

    public CharacterInfo characterInfo;


    /// <summary>
    /// Only the Load and Save methods set this. SetText, SetModel and the Selected frames read it,
    /// while state holds the last argument passed to SwitchState.
    /// </summary>
    bool unlocked;
    int id, skinID;
    /// <summary>
    /// Set by LoadSkin. It picks the frame colours, the name text and whether the preview is a
    /// sprite or a skeleton.
    /// </summary>
    bool isSkinButton;


    public bool IsUnlocked { get { return unlocked; } }

    public void LoadSkin(CharacterInfo _info, int _id, int _skinID)
    {
        id = _id;
        skinID = _skinID;
        characterInfo = _info;
        isSkinButton = true;
        LoadCharacterSkinLock();
    }

    public void LoadButton(CharacterInfo _info, int _id)
    {
        id = _id;
        characterInfo = _info;

        LoadCharacterLock();
    }


    /// <summary>
    /// The save tag joins id and skinID as text; for example, id 2 and skinID 0 give
    /// CharacterSkinUnlocked_20. Only the tag's existence is checked, and its stored value is never
    /// read.
    /// </summary>
    void LoadCharacterSkinLock()
    {

        // Is skin available?
        if (characterInfo.skins[skinID].defaultUnlocked)
        {
            unlocked = true;
            SwitchState(UI_ButtonState.Unlocked);
        }
        else
        {
            // check save file for unlock progress
            string saveFileTag = SaveLoad.GetPath() + "?tag=CharacterSkinUnlocked_" + id + skinID;
            if (ES2.Exists(saveFileTag))
            {
                unlocked = true;
                SwitchState(UI_ButtonState.Unlocked);
            }
            else
            {
                unlocked = false;
                SwitchState(UI_ButtonState.Locked);
            }
        }
    }

    void LoadCharacterLock()
    {
        // Is character available?
        if (characterInfo.DefaultUnlocked)
        {
            unlocked = true;
            SwitchState(UI_ButtonState.Unlocked);
        }
        else
        {
            // check save file for unlock progress
            string saveFileTag = SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + id;
            if (ES2.Exists(saveFileTag))
            {
                unlocked = true;
                SwitchState(UI_ButtonState.Unlocked);
            }
            else
            {
                unlocked = false;
                SwitchState(UI_ButtonState.Locked);
            }
        }
    }



    /// <summary>
    /// Writes under the same tag LoadCharacterSkinLock checks, so the skin loads as unlocked on
    /// later visits.
    /// </summary>
    public void SaveSkinUnlock()
    {
        unlocked = true;
        string filePath = SaveLoad.GetPath() + "?tag=" + "CharacterSkinUnlocked_" + id + skinID;
        ES2.Save(unlocked, filePath);
        SwitchState(UI_ButtonState.Unlocked);

    }

    public void SaveCharacterUnlock()
    {
        unlocked = true;
        string filePath = SaveLoad.GetPath() + "?tag=" + "CharacterUnlocked_" + id;
        ES2.Save(unlocked, filePath);
        SwitchState(UI_ButtonState.Unlocked);
    }




    void SwitchState(UI_ButtonState _state)
    {
        state = _state;
        switch (_state)
        {
            // Changes no frames, but still refreshes the text and model below.
            case UI_ButtonState.PressableDisabled:
                break;

            case UI_ButtonState.Locked:
                InnerFrame.gameObject.SetActive(true);
                InnerFrame.sprite = blueFrame;
                OuterFrame.sprite = yellowFrame;
                break;

            case UI_ButtonState.Unlocked:
                if (isSkinButton)
                {
                    InnerFrame.gameObject.SetActive(false);
                    OuterFrame.sprite = yellowFrame;
                }
                else
                {
                    InnerFrame.gameObject.SetActive(false);
                    OuterFrame.sprite = blueFrame;
                }
                break;

            // An unlocked button lightens its outer frame (yellow for skins, blue for characters).
            // A locked one lightens only its inner frame and keeps the yellow outer frame.
            case UI_ButtonState.Selected:
                if (isSkinButton)
                {
                    if (unlocked)
                    {
                        OuterFrame.sprite = lightYellowFrame;
                        textfield_Name_Unlocked.color = blueColor;
                    }
                    else
                    {
                        InnerFrame.sprite = lightBlueFrame;
                    }
                }
                else
                {
                    if (unlocked)
                    {
                        OuterFrame.sprite = lightBlueFrame;
                        textfield_Name_Unlocked.color = blueColor;
                    }
                    else
                    {
                        InnerFrame.sprite = lightBlueFrame;
                    }
                }
                break;

            default:
                break;
        }
        SetText();


        SetModel();
    }

    /// <summary>
    /// Skin buttons show a static sprite. Character buttons copy the skeleton data from the first
    /// SkeletonAnimation under the model, using the first skin's name and the Wait animation frozen
    /// by timeScale 0. Locked characters get graphicHidden. If no SkeletonAnimation is found, the
    /// skeleton graphic is hidden and nothing else changes.
    /// </summary>
    void SetModel()
    {
        if (isSkinButton)
        {
            pipGraphic.gameObject.SetActive(true);
            pipGraphic.sprite = characterInfo.skins[skinID].image;

        }
        else
        {
            pipGraphic.gameObject.SetActive(false);
            SkeletonAnimation model = characterInfo._model.GetComponentInChildren<SkeletonAnimation>();
            if (model == null)
            {
                skeletonGraphic.gameObject.SetActive(false);
                return;
            }

            skeletonGraphic.gameObject.SetActive(true);
            skeletonGraphic.skeletonDataAsset = model.SkeletonDataAsset;
            skeletonGraphic.initialSkinName = characterInfo.skins[0].skin;
            skeletonGraphic.startingAnimation = "Wait";
            skeletonGraphic.timeScale = 0f;
            skeletonGraphic.startingLoop = true;

            if (unlocked)
            {
                skeletonGraphic.material = graphicShown;
            }
            else
            {
                skeletonGraphic.material = graphicHidden;
            }

            // Initialize(true) rebuilds the graphic so the new data asset, skin and animation take
            // effect.
            skeletonGraphic.Initialize(true);
        }
    }



    /// <summary>
    /// An unlocked button shows only its name, while a locked one shows the name plus the cost text
    /// and icon. The name colour changes only in Unlocked (blue for skins, yellow for characters)
    /// and Selected (blue); any other state keeps the previous colour.
    /// </summary>
    void SetText()
    {
        if (unlocked)
        {
            if (state == UI_ButtonState.Unlocked)
            {
                if (isSkinButton)
                    textfield_Name_Unlocked.color = blueColor;
                else
                    textfield_Name_Unlocked.color = yellowColor;
            }
            else if (state == UI_ButtonState.Selected)
            {
                textfield_Name_Unlocked.color = blueColor;
            }

            textfield_Name_Unlocked.gameObject.SetActive(true);
            Cost_Graphic.gameObject.SetActive(false);
            textfield_Name_locked.gameObject.SetActive(false);
            textfield_Costs.gameObject.SetActive(false);
            Cost_Graphic.gameObject.SetActive(false);


            if (isSkinButton)
                textfield_Name_Unlocked.text = characterInfo.skins[skinID].skin;
            else
                textfield_Name_Unlocked.text = characterInfo.CharacterName;
        }
        else
        {
            textfield_Name_Unlocked.gameObject.SetActive(false);
            Cost_Graphic.gameObject.SetActive(true);
            textfield_Name_locked.gameObject.SetActive(true);
            textfield_Costs.gameObject.SetActive(true);
            Cost_Graphic.gameObject.SetActive(true);

            if (isSkinButton)
            {
                textfield_Name_locked.text = characterInfo.skins[skinID].skin;
                textfield_Costs.text = characterInfo.skins[skinID].cost.ToString();
            }
            else
            {
                textfield_Name_locked.text = characterInfo.CharacterName;
                textfield_Costs.text = characterInfo.Cost.ToString();
            }
        }
    }

    public void Select()
    {
        SwitchState(UI_ButtonState.Selected);
    }

    /// <summary>
    /// Returns to the resting look that matches the unlock flag. Select, by contrast, enters
    /// Selected whether or not the button is unlocked.
    /// </summary>
    public void DeSelect()
    {
        if (unlocked)
        {
            SwitchState(UI_ButtonState.Unlocked);
        }
        else
        {
            SwitchState(UI_ButtonState.Locked);
        }
    }
}
