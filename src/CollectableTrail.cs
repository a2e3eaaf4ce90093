/*
 * Tracks the quest items the player is carrying and mirrors them in a row of backpack slot images.
 * Items enter through AddCollectable and leave through the Remove methods, which take from the end
 * of the list. Every add and remove ends in Backpack_UpdateContent, which redraws the slots and
 * calls CanCollect. CanCollect recolours the background, updates _isfull and raises
 * OnBackpackStateChanged. Init must run before use, because it drops all event subscribers and
 * starts a new empty list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class CollectableTrail : MonoBehaviour
{
  private int _activeCount;
  private int _previousBackpackCount;

  [Header("Backpack")]
  public Sprite ItemSlot;
  public Sprite EmptySlot;
  public Color emptyColor;
  public Color ui_darkBlue;
  public Color ui_yellow;
  [SerializeField] private Image ui_background;
  public Image[] Backpack_ContentList;
  private FlightControlled _flightcontrol;
  public bool _isfull = false;
  public UI_InGame ui_ingame;
  // Storage for collected Items in the backpack
  private List<Pip_QuestItem> _questItemStorage = new List<Pip_QuestItem>();

  public delegate void StatusChanged();
  public event StatusChanged OnBackpackStateChanged;

  public int questItems_Stored
  {
    get { return _questItemStorage.Count; }
  }

  public void Init(FlightControlled flightc)
  {
    OnBackpackStateChanged = null;
    _flightcontrol = flightc;
    _questItemStorage = new List<Pip_QuestItem>();
    ui_ingame.SetBackpackActive(true,flightc.flightSettings.O_MaxPickupCarryAmount);
  }

  void Start() {
    Backpack_UpdateContent();
  }

  public bool CanCollect()
  {

    // Collecting is allowed while the carry limit exceeds the stored count, or always when the
    // active quest ignores the limit. For example, a limit of 3 with 3 stored gives yellow,
    // _isfull true and a return of false. The limit comes from the GameManager's local character,
    // not from the stored _flightcontrol.
    if (GameManager.gameManager.localCharacter.flightSettings.O_MaxPickupCarryAmount > _questItemStorage.Count || !Singleton<Pip_QuestController>.Instance.ActiveQuest.UseCarryLimit)
    {
      ui_background.color = ui_darkBlue;
      _isfull = false;
      if (OnBackpackStateChanged != null) OnBackpackStateChanged();

    }

    else
    {
       
        ui_background.color = ui_yellow;
      _isfull = true;
      if (OnBackpackStateChanged != null) OnBackpackStateChanged();
    }
    

    return !_isfull;
  }

  public void AddCollectable(Pip_QuestItem collectable)
  {
      // Adding an item already in the list does nothing to the list, but the UI is still
      // refreshed.
      if (!_questItemStorage.Contains(collectable))
      {

        _questItemStorage.Add(collectable);
      }

     
      collectable.transform.Rotate(Vector3.zero);
      Backpack_UpdateContent();
  }

  public void Backpack_UpdateContent()
  {
        ui_ingame.SetBackpackActive(true,GameManager.gameManager.localCharacter.flightSettings.O_MaxPickupCarryAmount);
        ui_ingame.SetBackpackFilledAmount(_questItemStorage.Count);
        // Every slot is reset to empty first, so slots freed by a removal are cleared.
        for (int i = 0; i < Backpack_ContentList.Length; i++)
        {
            Backpack_ContentList[i].sprite = EmptySlot;
            Backpack_ContentList[i].color = emptyColor;
        }

    // Items past the last slot image, which a quest without a carry limit allows, get no slot.
    for (int ql = 0; ql < _questItemStorage.Count && ql < Backpack_ContentList.Length; ql++)
    {
        Backpack_ContentList[ql].color = Color.white;
        Backpack_ContentList[ql].sprite = ItemSlot;
        EnableAnimation(Backpack_ContentList[ql]);
    }

    RecalculateWeight();
    _previousBackpackCount = _questItemStorage.Count;
    // Refreshes the full state and fires OnBackpackStateChanged after every content change.
    CanCollect();
  }

  public Pip_QuestItem RemoveCollectableWithItem()
  {
    Pip_QuestItem item = null;
    // An empty backpack gives null.
    if (_questItemStorage.Count > 0 && _questItemStorage[_questItemStorage.Count - 1])
    {

        
        item = _questItemStorage[_questItemStorage.Count - 1];
       _questItemStorage.RemoveAt(_questItemStorage.Count - 1);
    }
    Backpack_UpdateContent();
    return item;
  }

  public void RemoveCollectable()
  {
    if (_questItemStorage.Count > 0 && _questItemStorage[_questItemStorage.Count - 1])
    {
      _questItemStorage.RemoveAt(_questItemStorage.Count - 1);
    }
    Backpack_UpdateContent();
  }

    public void RemoveCollectable(Pip_QuestItem collectable)
    {
        _questItemStorage.Remove(collectable);
        Backpack_UpdateContent();
    }

    public void RemoveAllCollectables()
    {
        if (_questItemStorage.Count > 0)
            Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.HitObstacle);
        else
            Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.HitObstacle_Empty);

        // Walks backwards so each removal leaves the indices still to visit unchanged; each
        // removal redraws the UI.
        for (int i=_questItemStorage.Count-1;i>=0;i--)
        {
            RemoveCollectable(_questItemStorage[i]);
        }
    }

    void EnableAnimation(Image img)
  {
      // Completing any running tween first resets the scale, so repeated punches do not stack.
      img.rectTransform.DOKill(true);
      img.rectTransform.DOPunchScale(Vector3.one * 1.15f, 0.25f, 10,1f);
  }

    void RecalculateWeight()
    {
    }

    void PlayCollectEffect()
    {
        // Plays the delivery sound only.
        Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.DeliverCollectable);
    }

}
