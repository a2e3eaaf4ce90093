/// <summary>
/// An amount of one resource element, by the element's index.
/// </summary>
[System.Serializable]
public class ElementCollection
{
    public int Index;
    public int Amount;
}
