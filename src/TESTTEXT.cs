using UnityEngine;
using TMPro;

/// <summary>
/// Test component that holds a catalog, a text field and a string, with an empty Start.
/// </summary>
public class TESTTEXT : MonoBehaviour
{
    public QuestCatalog cat;
    TextMeshProUGUI testField;
    public string testString;
    // Start is called before the first frame update
    void Start()
    {
    }
}
