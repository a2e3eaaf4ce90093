using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The robots' lines: per robot its mood and what it says for each quest type and progress, and
/// per mood what a robot says when the player flies away. Where a key has several lines, one is
/// picked at random; where it has none, the text is empty.
/// </summary>
[CreateAssetMenu]
public class DialogDB : ScriptableObject
{
    [System.Serializable]
    public class QuestText
    {
        public QuestType type;
        public QuestProgress progress;
        [TextArea]
        public string[] texts;
    }

    [System.Serializable]
    public class RobotDialog
    {
        public RobotNames robot;
        public Mood mood = Mood.Nothing;
        public List<QuestText> questTexts = new List<QuestText>();
    }

    [System.Serializable]
    public class MoodDialog
    {
        public Mood mood;
        /// <summary>
        /// Said when the player flies off right after taking a quest.
        /// </summary>
        [TextArea]
        public string[] flyAwayStart;
        /// <summary>
        /// Said when the player flies off right after finishing a quest.
        /// </summary>
        [TextArea]
        public string[] flyAwayComplete;
    }

    [Header("Robots")]
    public List<RobotDialog> robots = new List<RobotDialog>();

    [Header("Moods")]
    public List<MoodDialog> moods = new List<MoodDialog>();

    public string GetText(RobotNames _robot, QuestType _type, QuestProgress _progress)
    {
        RobotDialog _dialog = GetRobot(_robot);
        if (_dialog == null)
        {
            return string.Empty;
        }

        for (int i = 0; i < _dialog.questTexts.Count; i++)
        {
            if (_dialog.questTexts[i].type == _type && _dialog.questTexts[i].progress == _progress)
            {
                return PickLine(_dialog.questTexts[i].texts);
            }
        }

        return string.Empty;
    }

    public string GetMoodFlyAwayStart(RobotNames _robot)
    {
        MoodDialog _mood = GetMood(_robot);
        return _mood != null ? PickLine(_mood.flyAwayStart) : string.Empty;
    }

    public string GetMoodFlyAwayComplete(RobotNames _robot)
    {
        MoodDialog _mood = GetMood(_robot);
        return _mood != null ? PickLine(_mood.flyAwayComplete) : string.Empty;
    }

    RobotDialog GetRobot(RobotNames _robot)
    {
        for (int i = 0; i < robots.Count; i++)
        {
            if (robots[i].robot == _robot)
            {
                return robots[i];
            }
        }

        return null;
    }

    /// <summary>
    /// A robot without an entry has the mood Nothing.
    /// </summary>
    MoodDialog GetMood(RobotNames _robot)
    {
        RobotDialog _dialog = GetRobot(_robot);
        Mood _robotMood = _dialog != null ? _dialog.mood : Mood.Nothing;

        for (int i = 0; i < moods.Count; i++)
        {
            if (moods[i].mood == _robotMood)
            {
                return moods[i];
            }
        }

        return null;
    }

    string PickLine(string[] _lines)
    {
        if (_lines == null || _lines.Length == 0)
        {
            return string.Empty;
        }

        return _lines[Random.Range(0, _lines.Length)];
    }
}
