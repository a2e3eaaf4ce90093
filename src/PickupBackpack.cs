/*
 * Holds the quest items a flying character carries in a list used like a stack: items are added at
 * the end, and the remove and peek methods work on the last entry. Every change runs
 * Backpack_UpdateContent, which shows the first item's sprite in the character's hand, toggles the
 * hold animation, checks fullness and raises OnBackpackStateChanged. Call Init before the other
 * methods, because the update needs the FlightControlled that Init stores.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class PickupBackpack : MonoBehaviour {

    public delegate void StatusChanged();
    public event StatusChanged OnBackpackStateChanged;

    public int questItems_Stored {get { return _questItemStorage.Count; }}
    private List<Pip_QuestItem> _questItemStorage = new List<Pip_QuestItem> ();
    private int _activeCount;
    private int _previousBackpackCount;

    [Header("Backpack")]
    public Sprite ItemSlot;
    public Sprite EmptySlot;
    public Color emptyColor;
    public Color ui_darkBlue;
    public Color ui_yellow;

    [SerializeField]
    private Image ui_background;
    private FlightControlled _flightcontrol;

    public bool _isfull = false;

    public UI_InGame ui_ingame;
    public SpriteRenderer _pickupGraphic;




    public void Init(FlightControlled flightc)
    {
        // Clears all subscribers, so listeners must subscribe after Init; OnDisable clears them
        // too.
        OnBackpackStateChanged = null;

        _flightcontrol = flightc;
        _questItemStorage = new List<Pip_QuestItem>();
        ui_ingame.SetBackpackActive(true, flightc.flightSettings.O_MaxPickupCarryAmount);
        Backpack_UpdateContent();
    }

    public bool CanCollect()
    {
        // Collecting is allowed below the character's carry limit, or at any count when the active
        // quest ignores that limit; with a limit of 3 and 3 items stored it returns false.
        if (GameManager.gameManager.localCharacter.flightSettings.O_MaxPickupCarryAmount > _questItemStorage.Count || !Singleton<Pip_QuestController>.Instance.ActiveQuest.UseCarryLimit)
        {
            _isfull = false;
            if (OnBackpackStateChanged != null)
            {
                OnBackpackStateChanged();
            }
        }
        else
        {
            _isfull = true;
            if (OnBackpackStateChanged != null)
            {
                OnBackpackStateChanged();
            }
        }
        return !_isfull;
    }

    public void AddCollectable(Pip_QuestItem collectable)
    {
        // A duplicate is not stored again, but the display and the pickup counter still update.
        if (!_questItemStorage.Contains(collectable))
        {
            _questItemStorage.Add(collectable);
        }

        collectable.transform.Rotate(Vector3.zero);
        Backpack_UpdateContent();

        GameManager.gameManager.gameUI.ui_pickupCounterBar.ItemPickupup(collectable.GetComponent<Pickup_QuestItem>());
    }

    public void Backpack_UpdateContent()
    {
        ui_ingame.SetBackpackActive(false, 3);
        


        if (_questItemStorage.Count > 0 && _pickupGraphic != null) {
            _pickupGraphic.gameObject.SetActive(true);
            // The hand shows the first stored item, while removals take the last one.
            _pickupGraphic.sprite = _questItemStorage[0]._sp.sprite;
            _flightcontrol.flightAnimations.HoldItem(true);
        } else if (_pickupGraphic != null) {
            _pickupGraphic.gameObject.SetActive(false);
            _flightcontrol.flightAnimations.HoldItem(false);
        }


        RecalculateWeight();
        _previousBackpackCount = _questItemStorage.Count;
        // CanCollect raises the event itself, so listeners are notified here and again just below.
        CanCollect();
        if (OnBackpackStateChanged != null)
        {
            OnBackpackStateChanged();
        }
    }

    private void OnDisable()
    {
        OnBackpackStateChanged = null;
    }



    public Pip_QuestItem RemoveCollectableWithItem()
    {
        Pip_QuestItem _item = null;
        // The second test uses Unity's object truthiness: if the last entry has been destroyed,
        // nothing is removed and null is returned, though the display still refreshes.
        if (_questItemStorage.Count > 0 && _questItemStorage[_questItemStorage.Count - 1])
        {

            _item = _questItemStorage[_questItemStorage.Count - 1];
            _questItemStorage.RemoveAt(_questItemStorage.Count - 1);
        }
        Backpack_UpdateContent();

        return _item;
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
        // Removing an item that is not in the list changes nothing but still refreshes the
        // display.
        _questItemStorage.Remove(collectable);
        Backpack_UpdateContent();
    }

    public void RemoveAllCollectables()
    {
        // The sound is chosen before clearing: one when items are dropped, another when the pack
        // was already empty.
        if (_questItemStorage.Count > 0)
        {
            AudioObject.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.HitObstacle);
        } else {
            AudioObject.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.HitObstacle_Empty);
        }
        // Walking backwards keeps the remaining indices valid as each removal shrinks the list;
        // every removal refreshes the display.
        for(int i = _questItemStorage.Count - 1; i >= 0; i --)
        {
            RemoveCollectable(_questItemStorage[i]);
        }
    }


    public Pip_QuestItem GetCollectableItem()
    {

        // Peeks at the last item without removing it.
        Pip_QuestItem _item = null;
        if (_questItemStorage.Count > 0 && _questItemStorage[_questItemStorage.Count - 1])
        {
            _item = _questItemStorage[_questItemStorage.Count - 1];
        }


        return _item;
    }

    void EnableAnimation(Image img)
    {
        img.rectTransform.DOKill(true);
        img.rectTransform.DOPunchScale(Vector3.one * 1.15f, 0.25f, 10, 1);
    }

    private void RecalculateWeight()
    {
    }

    void PlayCollectEffect()
    {
        AudioObject.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.DeliverCollectable);
    }


}
