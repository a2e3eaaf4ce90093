using UnityEngine;
using TMPro;

/// <summary>
/// The player's purse and its display: soft currency (flowers) and hard currency (stars). Every
/// change saves both amounts; a click on it raises OnClicked.
/// </summary>
public class Currency : MonoBehaviour
{
    public TextMeshProUGUI softCurrencyText;
    public TextMeshProUGUI hardCurrencyText;

    private int _softCurrency;
    private int _hardCurrency;

    public delegate void ClickAction();
    public event ClickAction OnClicked;

    public int Softcurreny_Amount
    {
        get { return _softCurrency; }
    }

    public int Hardcurreny_Amount
    {
        get { return _hardCurrency; }
    }

    /// <summary>
    /// Takes the amounts SaveLoad.LoadCurrency read last.
    /// </summary>
    public void Init()
    {
        _softCurrency = SaveLoad.SoftCurrency;
        _hardCurrency = SaveLoad.HardCurrency;
        UpdateTexts();
    }

    public void AddSoftCurrency(int _amount)
    {
        _softCurrency += _amount;
        Save();
    }

    public void AddHardCurrency(int _amount)
    {
        _hardCurrency += _amount;
        Save();
    }

    public bool CanPaySoftcurrency(int _amount)
    {
        return _softCurrency >= _amount;
    }

    public bool CanPayHardcurrency(int _amount)
    {
        return _hardCurrency >= _amount;
    }

    /// <summary>
    /// Takes the amount only when there is enough; returns whether it was paid.
    /// </summary>
    public bool PaySoftCurrency(int _amount)
    {
        if (!CanPaySoftcurrency(_amount))
            return false;

        _softCurrency -= _amount;
        Save();
        return true;
    }

    /// <summary>
    /// Called by the button on the currency panel.
    /// </summary>
    public void Clicked()
    {
        if (OnClicked != null)
        {
            OnClicked();
        }
    }

    void Save()
    {
        // Both totals are written as they are, so an amount SaveLoad added to the save beforehand
        // is not counted twice.
        SaveLoad.SaveCurrency(_softCurrency, _hardCurrency);
        UpdateTexts();
    }

    void UpdateTexts()
    {
        softCurrencyText.text = _softCurrency.ToString();
        hardCurrencyText.text = _hardCurrency.ToString();
    }
}
