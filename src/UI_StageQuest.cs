using UnityEngine;

/// <summary>
/// One quest of a stage on the level map: its rating in stars, and a border while it is the chosen
/// one. A click chooses it through its UI_StageArea.
/// </summary>
public class UI_StageQuest : MonoBehaviour
{
    public QuestType type = QuestType.Pickup;
    public SpriteRenderer[] _stars;
    public SpriteRenderer _border;

    public Color _starColor = Color.white;
    public Color _emptyStarColor = new Color(1f, 1f, 1f, 0.25f);

    UI_StageArea _stageArea;

    void Awake()
    {
        _stageArea = GetComponentInParent<UI_StageArea>();
    }

    /// <summary>
    /// A rating below 0 (quest not done yet) leaves every star empty.
    /// </summary>
    public void SetRating(int _rating)
    {
        for (int i = 0; i < _stars.Length; i++)
        {
            _stars[i].color = i < _rating ? _starColor : _emptyStarColor;
        }
    }

    public void SetBorder(bool _on)
    {
        _border.gameObject.SetActive(_on);
    }

    /// <summary>
    /// Called by the quest's button. SelectStage clears every border first.
    /// </summary>
    public void Clicked()
    {
        _stageArea.SelectStage(type);
        SetBorder(true);
    }
}
