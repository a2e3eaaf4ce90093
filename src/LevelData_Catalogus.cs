using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All levels in play order, area by area; a level's number is its index in this list.
/// </summary>
[CreateAssetMenu]
public class LevelData_Catalogus : ScriptableObject
{
    public List<LevelData> levelDataList = new List<LevelData>();

    public List<LevelData> GetLevelDataList()
    {
        return levelDataList;
    }

    public LevelData GetLevelData(int _level)
    {
        return levelDataList[_level];
    }

    public bool HaveLevel(int _level)
    {
        return _level >= 0 && _level < levelDataList.Count;
    }

    public bool HaveNextLevel(int _level)
    {
        return HaveLevel(_level + 1);
    }
}
