using System;

/// <summary>
/// What a quest catalog keeps between runs: the last quest finished and when.
/// </summary>
public class QuestCatalogSave
{
    public int LastFinishedQuest;
    public DateTime TimeFinished;
}
