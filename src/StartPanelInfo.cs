/*
 * Fills the start panel's name, flight type and special text fields from a character's
 * characterInfo, and keeps that character.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StartPanelInfo : MonoBehaviour
{
    public Text nameField;
    public Text flightTypeField;
    public Text specialTypeField;
    public Text goal1Field;
    public Text goal2Field;
    public Text goal3Field;
    public GameObject BackBrush;

    private FlightControlled selectedCharacter;
    public void FillFields(FlightControlled _selectedCharacter)
    {
        selectedCharacter = _selectedCharacter;

        nameField.text = selectedCharacter.characterInfo.CharacterName;
        flightTypeField.text = selectedCharacter.characterInfo.Description;
        specialTypeField.text = selectedCharacter.characterInfo.Special;

    }

    void EnableBackground()
    {
      // From() makes each tween start at the given value and return to the current one, so the
      // backdrop slides in from 500 units right while growing from zero width.
      BackBrush.transform.DOLocalMoveX(500, 0.35f).From();  
      BackBrush.transform.DOScaleX(0, 0.15f).From();
    }
}
