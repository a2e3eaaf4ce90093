using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A robot's quest line: first its activation quest, then its quests in order, starting over at the
/// first quest after the last. After each finished quest the next one waits MinutesBeforeNextQuest.
/// Which quest was finished last, and when, is saved under the robot's name.
/// </summary>
[CreateAssetMenu]
public class QuestCatalog : ScriptableObject
{
    [Header("Robot")]
    public RobotNames RobotName_ID;
    public string RobotName_Fancy;
    public Sprite QuestGiver_Icon;
    public Color QuestCatalog_Color = Color.white;

    [Header("Quests")]
    public PipQuest pip_ActivationQuest;
    public List<PipQuest> pip_Quests = new List<PipQuest>();
    public float MinutesBeforeNextQuest = 60f;

    /// <summary>
    /// LastFinishedQuest is -1 before the activation quest is finished, 0 after it, and n after
    /// pip_Quests[n - 1]. Null until LoadData.
    /// </summary>
    public QuestCatalogSave save;

    public delegate void CatalogStatusChanged();
    public event CatalogStatusChanged OnCatalogStatusChanged;

    QuestCatalogSave Data
    {
        get
        {
            if (save == null)
            {
                LoadData();
            }

            return save;
        }
    }

    string SavePath()
    {
        return SaveLoad.GetPath() + "?tag=QuestCatalog_" + RobotName_ID;
    }

    /// <summary>
    /// Without a save the line starts at the activation quest, or activated when there is none.
    /// </summary>
    public void LoadData()
    {
        if (ES2.Exists(SavePath()))
        {
            save = ES2.Load<QuestCatalogSave>(SavePath());
        }
        else
        {
            save = new QuestCatalogSave();
            save.LastFinishedQuest = pip_ActivationQuest != null ? -1 : 0;
            save.TimeFinished = DateTime.MinValue;
        }
    }

    void SaveData()
    {
        if (!SaveLoad.ignoreSave)
        {
            ES2.Save(save, SavePath());
        }
    }

    int NextQuestIndex()
    {
        int _next = Data.LastFinishedQuest + 1;
        if (_next > pip_Quests.Count)
        {
            _next = 1;
        }

        return _next;
    }

    PipQuest GetQuest(int _index)
    {
        return _index == 0 ? pip_ActivationQuest : pip_Quests[_index - 1];
    }

    public bool IsActivated()
    {
        return Data.LastFinishedQuest >= 0;
    }

    /// <summary>
    /// Positive while the next quest still waits; zero or negative once it can be taken.
    /// </summary>
    public TimeSpan TimeBeforeActive()
    {
        return Data.TimeFinished.AddMinutes(MinutesBeforeNextQuest) - DateTime.Now;
    }

    public bool CanGetQuest()
    {
        return TimeBeforeActive().TotalSeconds <= 0;
    }

    /// <summary>
    /// The quest the robot hands out now: the activation quest until that is finished, then the
    /// next quest of the line.
    /// </summary>
    public PipQuest GetNewPipQuest()
    {
        return GetQuest(NextQuestIndex());
    }

    /// <summary>
    /// Ends the wait for the next quest now.
    /// </summary>
    public void UnlockNew()
    {
        Data.TimeFinished = DateTime.Now.AddMinutes(-MinutesBeforeNextQuest);
        SaveData();

        if (OnCatalogStatusChanged != null)
        {
            OnCatalogStatusChanged();
        }
    }

    /// <summary>
    /// Puts every quest of the line in the Reset state and listens to them from then on, so a
    /// status change of one of them is passed on as a catalog status change.
    /// </summary>
    public void ResetQuests()
    {
        ResetQuest(pip_ActivationQuest);
        for (int i = 0; i < pip_Quests.Count; i++)
        {
            ResetQuest(pip_Quests[i]);
        }
    }

    void ResetQuest(PipQuest _quest)
    {
        if (_quest == null)
        {
            return;
        }

        _quest.OnQuestStatusChanged -= QuestStatusChanged;
        _quest.SetQuestProgress(QuestProgress.Reset);
        _quest.OnQuestStatusChanged += QuestStatusChanged;
    }

    /// <summary>
    /// When the quest handed out now is finished, it is saved as the last finished quest, which
    /// starts the wait for the next one. While that wait runs no quest is handed out, so nothing
    /// is saved then.
    /// </summary>
    void QuestStatusChanged()
    {
        if (CanGetQuest() && GetNewPipQuest().progress == QuestProgress.Finish)
        {
            Data.LastFinishedQuest = NextQuestIndex();
            Data.TimeFinished = DateTime.Now;
            SaveData();
        }

        if (OnCatalogStatusChanged != null)
        {
            OnCatalogStatusChanged();
        }
    }
}
