/*
 * One character stand in the town. LoadCharacter spawns the model at scale 4 and works out whether
 * it is locked. From that state it sets the waiting or locked animation and shows or hides the
 * cost text. UnlockCharacter saves the unlock as an ES2 tag and refreshes both, and selection is
 * passed on to the parent CharacterManagerTown.
 */
using UnityEngine;
using TMPro;

public class CharacterTown : MonoBehaviour {

    public CharacterInfo characterInfo;
    GameObject characterModel;
    public int id;
    private CharacterManagerTown cmt;
    public bool isUnlocked = false;
    FlightAnimations animations;
    public TextMeshPro CostText;
    public string UnlockMessage = "unlock";

    public void LoadCharacter(CharacterInfo _info, int _id)
    {
        characterInfo = _info;
        id = _id;
        characterModel = Instantiate(_info._model);
        // Assigning transform.parent below keeps world values, so these become the world position
        // and scale at the moment of parenting.
        characterModel.transform.localPosition = Vector3.zero;
        characterModel.transform.localScale = Vector3.one * 4;
        characterModel.transform.parent = transform;
        // Must run before SetCharacterState and SetCostText, which both read isUnlocked.
        LoadCharacterLock();
        cmt = GetComponentInParent<CharacterManagerTown>();
        animations = characterModel.GetComponentInChildren<FlightAnimations>();
        SetCharacterState();
        SetCostText();
    }

    void LoadCharacterLock()
    {
        if (characterInfo.DefaultUnlocked)
        {
            isUnlocked = true;
            return;
        }

        string _path = SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + id;
        // Only the tag's existence matters; the value saved by UnlockCharacter is never read.
        if (ES2.Exists(_path))
        {
            isUnlocked = true;
        }
        else
        {
            isUnlocked = false;
        }
    }

    private void SetCharacterState()
    {
        if (isUnlocked)
        {
            animations.SetAnimation(FlightAnimations.FlightAnimation.wait, 0.0f);
        }
        else
        {
            animations.SetAnimation(FlightAnimations.FlightAnimation.locked, 0.0f);
        }
    }

    private void SetCostText()
    {
        if (isUnlocked)
        {
            CostText.gameObject.SetActive(false);
            return;
        }
        else
        {
            CostText.gameObject.SetActive(true);
            CostText.text = characterInfo.Cost.ToString();
        }
    }

    public void UnlockCharacter()
    {
        isUnlocked = true;
        string _path = SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + id;
        ES2.Save(1, _path);


        SetCostText();
        SetCharacterState();
    }

    public void SelectCharacter()
    {
        cmt.SelectCharacter(this);
    }
}
