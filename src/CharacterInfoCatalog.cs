using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every playable character; a character's id is its index in CharacterInfos.
/// </summary>
[CreateAssetMenu]
public class CharacterInfoCatalog : ScriptableObject
{
    public List<CharacterInfo> CharacterInfos = new List<CharacterInfo>();
}
