/*
 * Shows one marker image per quest item, indexed by the active quest's Delivered count, which is
 * read from Pip_QuestController on every call. A pickup fills marker [Delivered] with the item's
 * sprite and _carryColor. Delivery and loss restyle marker [Delivered - 1], and ItemNone clears
 * marker [Delivered]. Awake hides the bar and all markers, ResetSlider shows every marker empty,
 * and RegisterSliderProgress fades the bar in.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_PickupCounterBar : MonoBehaviour
{
    PipQuest _activeQuest;


    public Image[] _ScoreMarkers;
    CanvasGroup _canvasGroup;

    public Color _emptyColor;
    public Sprite _empty;
    public Color _failedColor;
    public Sprite _failed;
    public Color _deliveredColor;
    public Color _carryColor;


    void Awake()
    {
        // The CanvasGroup must sit on this object; alpha 0 hides the whole bar until
        // RegisterSliderProgress fades it in over 0.5 s.
        _canvasGroup = GetComponent<CanvasGroup>();
        _canvasGroup.alpha = 0f;

        for (int i = 0; i < _ScoreMarkers.Length; i++)
        {
            _ScoreMarkers[i].color = _emptyColor;
            _ScoreMarkers[i].sprite = _empty;
            _ScoreMarkers[i].gameObject.SetActive(false);
        }
    }

    public void ResetSlider()
    {
        for (int i = 0; i < _ScoreMarkers.Length; i++)
        {

            // DOKill(true) completes any running tween first, so a half-finished punch cannot
            // leave the marker scaled after the instant zero-duration scale to one.
            _ScoreMarkers[i].DOKill(true);
            _ScoreMarkers[i].color = _emptyColor;
            _ScoreMarkers[i].gameObject.SetActive(true);
            _ScoreMarkers[i].sprite = _empty;
            _ScoreMarkers[i].rectTransform.DOKill(true);
            _ScoreMarkers[i].rectTransform.DOScale(Vector3.one, 0f);

        }
    }

    public void RegisterSliderProgress()
    {
        _canvasGroup.DOFade(1f, 0.5f);
        _activeQuest = Singleton<Pip_QuestController>.Instance.ActiveQuest;
    }

    int GetIndex()
    {
        return Singleton<Pip_QuestController>.Instance.ActiveQuest.Delivered;
    }

    /// <summary>
    /// Delivered must be below _ScoreMarkers.Length. A fragility other than the three listed keeps
    /// the marker's current sprite. Example: with Delivered = 2 and a HitOnce item, marker 2 gets
    /// the light bulb sprite and _carryColor, then punches by 2 over 0.5 s.
    /// </summary>
    public void ItemPickupup(Pickup_QuestItem _item)
    {
        if (_item.fragility == Pickup_QuestItem.ItemFragility.Instable)
        {
            _ScoreMarkers[GetIndex()].sprite = GameManager.gameManager.Pickup_CogWheel;
        }
        else if (_item.fragility == Pickup_QuestItem.ItemFragility.HitOnce)
        {
            _ScoreMarkers[GetIndex()].sprite = GameManager.gameManager.Pickup_LightBulb;
        }
        else if (_item.fragility == Pickup_QuestItem.ItemFragility.Breakable)
        {
            _ScoreMarkers[GetIndex()].sprite = GameManager.gameManager.Pickup_Drop;
        }

        _ScoreMarkers[GetIndex()].color = _carryColor;


        _ScoreMarkers[GetIndex()].DOKill(true);
        _ScoreMarkers[GetIndex()].rectTransform.DOPunchScale(new Vector3(2f, 2f, 2f), 0.5f, 1, 1f);


    }

    /// <summary>
    /// Targets the marker before the current count, so Delivered must be at least 1. With Delivered
    /// = 3, marker 2 switches to the failed sprite and colour and eases back to scale 1 over 0.15
    /// s.
    /// </summary>
    public void ItemLost(int _index)
    {
        _ScoreMarkers[GetIndex() - 1].sprite = _failed;
        _ScoreMarkers[GetIndex() - 1].color = _failedColor;

        _ScoreMarkers[GetIndex() - 1].DOKill(true);
        _ScoreMarkers[GetIndex() - 1].rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.15f);
    }

    /// <summary>
    /// Clears the slot a pickup would fill, restoring the empty sprite and colour.
    /// </summary>
    public void ItemNone()
    {
        _ScoreMarkers[GetIndex()].sprite = _empty;
        _ScoreMarkers[GetIndex()].color = _emptyColor;

        _ScoreMarkers[GetIndex()].DOKill(true);
        _ScoreMarkers[GetIndex()].rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.15f);
    }

    public void ItemDelivered(Pickup_QuestItem _item)
    {

        // Completes earlier tweens on the marker first, so the punch starts from its settled
        // state.
        _ScoreMarkers[GetIndex() - 1].DOKill(true);

        if (_item.fragility == Pickup_QuestItem.ItemFragility.Instable)
        {
            _ScoreMarkers[GetIndex() - 1].sprite = GameManager.gameManager.Pickup_CogWheel;
        }
        else if (_item.fragility == Pickup_QuestItem.ItemFragility.HitOnce)
        {
            _ScoreMarkers[GetIndex() - 1].sprite = GameManager.gameManager.Pickup_LightBulb;
        }
        else if (_item.fragility == Pickup_QuestItem.ItemFragility.Breakable)
        {
            _ScoreMarkers[GetIndex() - 1].sprite = GameManager.gameManager.Pickup_Drop;
        }
        _ScoreMarkers[GetIndex() - 1].color = _deliveredColor;

        _ScoreMarkers[GetIndex() - 1].rectTransform.DOPunchScale(new Vector3(2f, 2f, 2f), 0.5f, 1, 1f);
    }
}
