/*
 * Drives the in-game HUD: a backpack row of up to five slot sprites, an energy bar and a gameplay
 * bar. Start empties every slot and hides the backpack and the gameplay bar. Callers then choose
 * how many slots show with SetBackpackActive and how many look full with SetBackpackFilledAmount.
 * Both bars are filled by writing a ratio between 0 and 1 into their material's "_Cutoff" float,
 * and both adjust methods do nothing while GameManager.gameManager.FirstRun is true.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class UI_InGame : MonoBehaviour
{
    public GameObject ui_Backpack;
    public SpriteRenderer Slot1, Slot2, Slot3, Slot4, Slot5;
    public Sprite Full, Empty;
    public SpriteRenderer IconSlot;
    public SpriteRenderer _energyBar;
    public bool useEnergyBar = false;
    public SpriteRenderer _gameplayBar;

    float _startScale = 0.75f;

    void Start()
    {
        _startScale = Slot1.transform.localScale.x;
        Slot1.sprite = Empty;
        Slot2.sprite = Empty;
        Slot3.sprite = Empty;
        Slot4.sprite = Empty;
        Slot5.sprite = Empty;

        SetBackpackActive(false);
        _gameplayBar.gameObject.SetActive(false);

        // The energy bar follows useEnergyBar only after the first run; on the first run it starts
        // hidden.
        if (!GameManager.gameManager.FirstRun)
        {
            _energyBar.gameObject.SetActive(useEnergyBar);
        }
        else { _energyBar.gameObject.SetActive(false); }
    }

    /// <summary>
    /// Slots are enabled in order up to the count: 3 shows Slot1 to Slot3, 0 or less shows none,
    /// and anything above 5 shows all five. The slot objects are toggled this way even when _on is
    /// false.
    /// </summary>
    public void SetBackpackActive(bool _on, int _backpackSlots = 3)
    {
        ui_Backpack.SetActive(_on);
        Slot1.gameObject.SetActive(false);
        Slot2.gameObject.SetActive(false);
        Slot3.gameObject.SetActive(false);
        Slot4.gameObject.SetActive(false);
        Slot5.gameObject.SetActive(false);

        if (_backpackSlots > 0)
        {
            Slot1.gameObject.SetActive(true);
        }
        if (_backpackSlots > 1)
        {
            Slot2.gameObject.SetActive(true);
        }
        if (_backpackSlots > 2)
        {
            Slot3.gameObject.SetActive(true);
        }
        if (_backpackSlots > 3)
        {
            Slot4.gameObject.SetActive(true);
        }
        if (_backpackSlots > 4)
        {
            Slot5.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Every slot is reset to Empty, then the first _count slots get Full, fade to full opacity and
    /// scale down from 2 to their current scale, while the rest fade to 0.35 alpha. For example,
    /// _count 2 fills Slot1 and Slot2 and dims Slot3 to Slot5. DOKill(true) completes any running
    /// tween first, so repeated calls do not stack animations.
    /// </summary>
    public void SetBackpackFilledAmount(int _count)
    {
        Slot1.sprite = Empty;
        Slot2.sprite = Empty;
        Slot3.sprite = Empty;
        Slot4.sprite = Empty;
        Slot5.sprite = Empty;

        if (_count > 0)
        {
            Slot1.DOKill(true);
            Slot1.DOFade(1, 0.25f);
            Slot1.transform.DOKill(true);
            Slot1.transform.DOScale(2, 0.5f).From();
            Slot1.sprite = Full;
        }
        else
        {
            Slot1.DOKill(true);
            Slot1.DOFade(0.35f, 0.25f);
        }

        if (_count > 1)
        {
            Slot2.DOKill(true);
            Slot2.DOFade(1, 0.25f);
            Slot2.transform.DOKill(true);
            Slot2.transform.DOScale(2, 0.5f).From();
            Slot2.sprite = Full;
        }
        else
        {
            Slot2.DOKill(true);
            Slot2.DOFade(0.35f, 0.25f);
        }

        if (_count > 2)
        {
            Slot3.DOKill(true);
            Slot3.DOFade(1, 0.25f);
            Slot3.transform.DOKill(true);
            Slot3.transform.DOScale(2, 0.5f).From();
            Slot3.sprite = Full;
        }
        else
        {
            Slot3.DOKill(true);
            Slot3.DOFade(0.35f, 0.25f);
        }

        if (_count > 3)
        {
            Slot4.DOKill(true);
            Slot4.DOFade(1, 0.25f);
            Slot4.transform.DOKill(true);
            Slot4.transform.DOScale(2, 0.5f).From();
            Slot4.sprite = Full;
        }
        else
        {
            Slot4.DOKill(true);
            Slot4.DOFade(0.35f, 0.25f);
        }

        if (_count > 4)
        {
            Slot5.DOKill(true);
            Slot5.DOFade(1, 0.25f);
            Slot5.transform.DOKill(true);
            Slot5.transform.DOScale(2, 0.5f).From();
            Slot5.sprite = Full;
        }
        else
        {
            Slot5.DOKill(true);
            Slot5.DOFade(0.35f, 0.25f);
        }
    }

    public void AdjustEnergyBar(float _value, float _max)
    {
        if (GameManager.gameManager.FirstRun)
        {
            return;
        }
        _energyBar.gameObject.SetActive(true);
        // The cutoff is the inverse of the fill ratio: _value 30 with _max 120 gives 0.25, so 0.75
        // is written. The clamp keeps it strictly inside 0 to 1, so a full bar writes 0.005.
        float _calcValue = 1.0f / _max * _value;
        _value = Mathf.Clamp(1.0f - _calcValue, 0.005f, 0.995f);
        _energyBar.material.SetFloat("_Cutoff", _value);
    }

    public void AdjustGameplayBar(float _value, float _max)
    {
        if (GameManager.gameManager.FirstRun)
        {
            return;
        }
        // Unlike the energy bar, the ratio itself is written, so 30 of 120 gives 0.25. This method
        // does not activate the bar, which Start hides.
        float _calcValue = 1.0f / _max * _value;
        _value = Mathf.Clamp(_calcValue, 0.005f, 0.995f);
        _gameplayBar.material.SetFloat("_Cutoff", _value);
    }
}
