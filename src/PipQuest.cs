using UnityEngine;

/// <summary>
/// One quest: what to do (type, target), how far it is (progress, delivered), what it pays and how
/// it is shown. Listeners hear of every progress state change and every delivered amount.
/// </summary>
[CreateAssetMenu]
public class PipQuest : ScriptableObject
{
    [Header("Quest")]
    public QuestType type;
    public int Target;
    public int Reward;
    public bool UseCarryLimit;

    /// <summary>
    /// A format string: {0} is filled with the quest giver's name.
    /// </summary>
    [Header("Display")]
    [TextArea]
    public string Description;
    public Sprite Icon;

    [Header("Status")]
    public QuestProgress progress;
    public int Delivered;

    public delegate void StatusChanged();
    public event StatusChanged OnQuestStatusChanged;
    public event StatusChanged OnQuestStatusProgress;

    public void StartQuest()
    {
        Delivered = 0;
        SetQuestProgress(QuestProgress.Active);
    }

    /// <summary>
    /// A quest that is reset or no longer active loses what was delivered. Listeners hear only of
    /// a state that differs from the one before: the robot sets a ready quest ready again when a
    /// status change brings the player back to it.
    /// </summary>
    public void SetQuestProgress(QuestProgress _progress)
    {
        bool _changed = progress != _progress;
        progress = _progress;

        if (_progress == QuestProgress.Reset || _progress == QuestProgress.NotActive)
        {
            Delivered = 0;
        }

        if (_changed && OnQuestStatusChanged != null)
        {
            OnQuestStatusChanged();
        }
    }

    /// <summary>
    /// Reaching Target moves an active quest to ReadyToFinish.
    /// </summary>
    public void AddProgress(int _amount)
    {
        Delivered += _amount;

        if (OnQuestStatusProgress != null)
        {
            OnQuestStatusProgress();
        }

        if (progress == QuestProgress.Active && Delivered >= Target)
        {
            SetQuestProgress(QuestProgress.ReadyToFinish);
        }
    }
}
