using System;
using UnityEngine;

/// <summary>
/// Lives for playing levels. A missing life comes back every MinutesPerEnergy minutes of real
/// time, counted from the saved moment, so lives also come back while the game is closed.
/// </summary>
public class EnergyControl : MonoBehaviour
{
    public int _maxEnergy = 5;
    public float MinutesPerEnergy = 20f;

    public int _currentEnergy;
    /// <summary>Time left until the next life comes back; zero when full.</summary>
    public TimeSpan _elapsedTime;

    public delegate void EnergyRecharged();
    public event EnergyRecharged energyRecharged;

    // The moment the next missing life started to recharge.
    DateTime _rechargeStart;

    /// <summary>
    /// Reads the lives SaveLoad.LoadEnergy loaded; a player with no saved lives starts full.
    /// </summary>
    public void Init()
    {
        if (SaveLoad.Energy == -1)
        {
            _currentEnergy = _maxEnergy;
            _rechargeStart = DateTime.Now;
        }
        else
        {
            _currentEnergy = SaveLoad.Energy;
            _rechargeStart = SaveLoad.EnergyTime;
        }
        Recharge();
    }

    void Update()
    {
        Recharge();
        Globals.GameGlobals.ui_perm.ui_Energy.UpdatePanel();
    }

    void Recharge()
    {
        if (_currentEnergy >= _maxEnergy)
        {
            _elapsedTime = TimeSpan.Zero;
            return;
        }

        TimeSpan _perEnergy = TimeSpan.FromMinutes(MinutesPerEnergy);
        long _gained = (DateTime.Now - _rechargeStart).Ticks / _perEnergy.Ticks;

        if (_gained > 0)
        {
            // The start moves on by whole lives only, so the part of the next one already waited
            // for is kept.
            _rechargeStart = _rechargeStart.AddTicks(_perEnergy.Ticks * _gained);
            _currentEnergy = (int)Math.Min(_currentEnergy + _gained, _maxEnergy);
            SaveLoad.SaveEnergy(_currentEnergy, _rechargeStart);

            if (energyRecharged != null)
            {
                energyRecharged();
            }
        }

        if (_currentEnergy >= _maxEnergy)
            _elapsedTime = TimeSpan.Zero;
        else
            _elapsedTime = _rechargeStart.Add(_perEnergy) - DateTime.Now;
    }

    /// <summary>
    /// Spends one life; nothing happens without lives or when the game does not use them.
    /// </summary>
    public void UseEnergy()
    {
        if (!SaveLoad.UseEnergy || _currentEnergy <= 0)
            return;

        // A full meter starts recharging now; otherwise the running recharge goes on.
        if (_currentEnergy >= _maxEnergy)
            _rechargeStart = DateTime.Now;

        _currentEnergy--;
        SaveLoad.SaveEnergy(_currentEnergy, _rechargeStart);
        Recharge();
    }

    /// <summary>
    /// A play costs a life; without one the refill offer opens instead and the play does not start.
    /// </summary>
    public bool SpendLifeToPlay()
    {
        if (SaveLoad.UseEnergy && _currentEnergy <= 0)
        {
            Globals.GameGlobals.ui_perm.ui_Energy.AddMorePressed();
            return false;
        }

        UseEnergy();
        return true;
    }

    public void RechargeAll()
    {
        _currentEnergy = _maxEnergy;
        _rechargeStart = DateTime.Now;
        _elapsedTime = TimeSpan.Zero;
        SaveLoad.SaveEnergy(_currentEnergy, _rechargeStart);

        if (energyRecharged != null)
        {
            energyRecharged();
        }
    }
}
