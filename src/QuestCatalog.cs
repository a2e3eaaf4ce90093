using UnityEngine;

/// <summary>
/// A robot's quest line.
/// </summary>
[CreateAssetMenu]
public class QuestCatalog : ScriptableObject
{
}
