using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Names that pips can be given.
/// </summary>
[CreateAssetMenu]
public class PipNames : ScriptableObject
{
    public List<string> Names = new List<string>();
}
