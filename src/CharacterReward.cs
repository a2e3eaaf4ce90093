using System;
using UnityEngine;

/// <summary>
/// A gift of flowers that an unlocked character holds every few hours; selecting the character
/// collects it. The moment of the last gift is saved per character id.
/// </summary>
public class CharacterReward : MonoBehaviour
{
    public int rewardAmount = 10;
    public float hoursBetweenRewards = 4f;
    public GameObject rewardIcon;

    int _id = -1;
    DateTime _lastReward;

    string RewardPath
    {
        get { return SaveLoad.GetPath() + "?tag=CharacterReward_" + _id; }
    }

    /// <summary>
    /// Called for unlocked characters only. A character that never gave a gift has one ready.
    /// </summary>
    public void LoadCharacterRewardState(int _characterID)
    {
        _id = _characterID;
        _lastReward = DateTime.MinValue;

        if (ES2.Exists(RewardPath))
        {
            _lastReward = new DateTime(ES2.Load<long>(RewardPath));
        }

        rewardIcon.SetActive(RewardReady());
    }

    bool RewardReady()
    {
        return _id > -1 && DateTime.Now >= _lastReward.AddHours(hoursBetweenRewards);
    }

    void Update()
    {
        // Shows the gift again once it has grown back.
        if (!rewardIcon.activeSelf && RewardReady())
        {
            rewardIcon.SetActive(true);
        }
    }

    public void Clicked()
    {
        if (!RewardReady())
            return;

        _lastReward = DateTime.Now;
        ES2.Save(_lastReward.Ticks, RewardPath);
        rewardIcon.SetActive(false);
        Globals.GameGlobals.ui_perm.ui_currency.AddSoftCurrency(rewardAmount);
    }
}
