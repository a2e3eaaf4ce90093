using UnityEngine;

/// <summary>
/// Names that pips can be given.
/// </summary>
[CreateAssetMenu]
public class PipNames : ScriptableObject
{
}
