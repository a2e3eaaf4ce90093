using UnityEngine;

/// <summary>
/// The town's selection: one character at a time is selected. Selecting and deselecting tell the
/// character's components through IsSelected, as CharacterAnimation listens for.
/// </summary>
public static class HexGridInteraction
{
	static GameObject selectedCharacter;

	public static void SelectCharacter(GameObject _character)
	{
		DeselectAll();
		selectedCharacter = _character;
		selectedCharacter.SendMessage("IsSelected", true, SendMessageOptions.DontRequireReceiver);
	}

	public static void DeselectAll()
	{
		// A character destroyed since it was selected compares equal to null and is skipped.
		if (selectedCharacter != null) {
			selectedCharacter.SendMessage("IsSelected", false, SendMessageOptions.DontRequireReceiver);
		}
		selectedCharacter = null;
	}
}
