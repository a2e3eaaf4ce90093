/*
 * Stores the given CharacterInfo as the selected character and shows its Icon sprite in the
 * Character_Icon image.
 */
using Doozy.Engine.UI;
using Doozy.Engine.UI.Animation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterBio : MonoBehaviour
{
    public Text CharacterName_Field;

    public Image Character_Icon;
    CharacterInfo _selectedCharacter;

    public void LoadCharacterBio(CharacterInfo _character)
    {
        _selectedCharacter = _character;

        Character_Icon.sprite = _character.Icon;

    }


}
