/// <summary>
/// Serializable save record holding a character name, empty by default.
/// </summary>
[System.Serializable]
public class CharacterSave
{
	public string name;
	public CharacterSave()
	{
		name = string.Empty;
	}
}
