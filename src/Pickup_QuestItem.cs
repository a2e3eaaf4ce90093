using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Quest item the player carries in the backpack to the quest giver. Its fragility picks its icon
/// on the pickup counter. Lost from the backpack, it is knocked away and flies back to where it lay
/// in the level, to be picked up again once it lands.
/// </summary>
public class Pickup_QuestItem : Pip_QuestItem
{
    public enum ItemFragility
    {
        Solid,
        Instable,
        HitOnce,
        Breakable
    }

    [Header("Pickup")]
    public ItemFragility fragility;

    private Vector3 _levelPosition;
    private Coroutine _return;

    public override void SetupItem(QuestItem_Holder _holder)
    {
        if (!_isSetup)
        {
            _levelPosition = transform.position;
        }

        base.SetupItem(_holder);
    }

    /// <summary>
    /// _returnTime is the seconds the flight back takes; the item stays dimmed and cannot be
    /// picked up until then.
    /// </summary>
    public void ReturnItemToLevel(Vector2 _velocity, float _returnTime)
    {
        if (_return != null)
        {
            StopCoroutine(_return);
        }

        _return = StartCoroutine(ReturnToLevel(_velocity, _returnTime));
    }

    IEnumerator ReturnToLevel(Vector2 _velocity, float _returnTime)
    {
        // Completing the pickup fade first keeps its end from hiding the sprite again.
        _sp.DOKill(true);
        _sp.enabled = true;
        _isCollected = false;
        SetActiveState(false);

        transform.DOKill();
        transform.DOMove(transform.position + (Vector3)(_velocity * -0.1f), 0.25f).SetEase(Ease.OutQuad);
        yield return new WaitForSeconds(0.25f);

        transform.DOMove(_levelPosition, _returnTime).SetEase(Ease.InOutQuad);
        yield return new WaitForSeconds(_returnTime);

        SetActiveState(true);
        _return = null;
    }
}
