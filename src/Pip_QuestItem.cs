/*
 * A quest objective that the flying player triggers by entering, leaving, or staying inside its
 * collider for TimeBeforeTriggered seconds, depending on type. SetupItem must run first: it
 * records the start pose, the owning QuestItem_Holder and the collider, and moves the visible
 * sprite onto a new child renderer. A trigger asks the holder whether the item counts; if so, the
 * item is marked collected and its collider is disabled. Either way it plays a sound and fades
 * out. SetActiveState switches it between full and faded display.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Pip_QuestItem : MonoBehaviour
{
    [Header("Base Settings")]
    public TriggerType                             type;

    public bool                                    recolorSprite;

    public bool                                    _isActive;

    public SpriteRenderer                          _sp;

    public QuestItem_Holder                        _questItemHolder;

    public float                                   ItemScore;

    public int                                     SpriteNum;

    public float                                   TimeBeforeTriggered = 1f;

    [Header("On Interaction")]
    public float                                   AmountToAdd = 1;
    public GartenixAudioManager.SFX                   sfx_OnTriggered = GartenixAudioManager.SFX.collectablePickup;

    //Status
    public bool                                    _isCollected;
    private Vector3                                _startPos;
    private Quaternion                             _startRot;

    private bool                                   _playerIsInTrigger;
    

    private float                                  timer;

    public                                         Collider2D _coll;

    private Coroutine                              _onStay;
    private SpriteRenderer                         _oldSprite;

    public   bool                                   _isSetup;

    /// <summary>
    /// Copies the sprite and material of the object's own renderer onto a child at the local origin
    /// and hides the original, so later fades and tints act on _sp. Needs _oldSprite set first.
    /// </summary>
    private void CreateChildSprite()
    {
        GameObject spriteObject = new GameObject();
        spriteObject.transform.parent = transform;
        spriteObject.transform.localPosition = Vector3.zero;
        spriteObject.transform.localScale = Vector3.one;
        _sp = spriteObject.AddComponent<SpriteRenderer>();
        _sp.sprite = _oldSprite.sprite;
        _sp.material = _oldSprite.material;
        _oldSprite.enabled = false;
                   
    }

    /// <summary>
    /// Runs once; start pose is stored for Reset. ColorSprite runs once the child _sp exists.
    /// </summary>
    public virtual void SetupItem(QuestItem_Holder _holder)
    {
        if(_isSetup)
        {
            return;
        }

        // Pose that Reset restores.
        _startPos          = transform.position;
        _startRot          = transform.rotation;

        _questItemHolder   = _holder;
        _oldSprite         = GetComponent<SpriteRenderer>();


        _coll = GetComponent<Collider2D>();
        _oldSprite = GetComponent<SpriteRenderer>();
        CreateChildSprite();
        ColorSprite();
        
        _isSetup = true;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && GameManager.gameManager.localCharacter.flightState == FlightControlled.Flight_States.flight)
        {
            _playerIsInTrigger = true;
            if (type == TriggerType.Enter)
            {
                TriggeredByPlayer();
            }
            else if (type == TriggerType.Stay)
            {
                // Restarting the coroutine gives a fresh wait on each entry.
                if (_onStay != null)
                {
                    StopCoroutine(_onStay);
                }

                _onStay = StartCoroutine(OnStay(collision));
            }
        }
    }
    
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            _playerIsInTrigger = false;

            if (type == TriggerType.Exit && GameManager.gameManager.localCharacter.flightState == FlightControlled.Flight_States.flight)
            {
                TriggeredByPlayer();
            }
        }
    }
  
    void OnTriggerStay2D(Collider2D collision)
    {
        // Catches a player who entered while not flying: the enter handler ignored them, so the
        // flag is still false when flight starts inside.
        if (collision.CompareTag("Player") && !_playerIsInTrigger && type == TriggerType.Stay && GameManager.gameManager.localCharacter.flightState == FlightControlled.Flight_States.flight)
        {
            _playerIsInTrigger = true;
            _onStay = StartCoroutine(OnStay(collision));
        }
    }

    /// <summary>
    /// Counts up to TimeBeforeTriggered, 1 second by default, then triggers once and ends. Leaving
    /// first clears _playerIsInTrigger and ends the loop without triggering.
    /// </summary>
    IEnumerator OnStay(Collider2D collision)
    {
        timer = 0;
        while (_playerIsInTrigger)
        {
            if (timer < TimeBeforeTriggered)
            {
                timer += Time.deltaTime;
            }
            else
            {
                if(_playerIsInTrigger)
                {
                    TriggeredByPlayer();
                    yield break; 
                }
            }
            yield return null;
        }
        yield break;
    }

    public virtual void Reset()
    {
        transform.position = _startPos;
        transform.rotation = _startRot;
    }

    public virtual void SetActiveState(bool _active)
    {
        // Collected items ignore state changes. Inactive items stay visible at 0.25 alpha but
        // cannot be triggered. Needs SetupItem to have set _sp and _coll.
        if (_isCollected)
        {
            return;
        }

        if(_active)
        {
            _isActive         = true;
            _sp.enabled       = true;
            _sp.DOFade(1, 0.5f);
            _coll.enabled     = true;

        }
        else
        {
           _isActive          = false;
           _sp.DOFade(0.25f   , 0.5f);
           _coll.enabled      = false;
        }
    }

    public virtual void TriggeredByPlayer()
    {
        if (_isActive == false || _isCollected)
        {
            return;
        }

        // The holder decides whether this trigger counts. An accepted item stops all its
        // coroutines, including OnStay, and turns off its collider. Feedback plays whether or not
        // the item was accepted.
        if (_questItemHolder.QuestItemTriggered(this))
        {
          _isCollected = true;
           _playerIsInTrigger = false;
           _isActive = false;
           StopAllCoroutines();
           _coll.enabled = false;
        } 

        TriggeredFeedback();
    }

    public virtual void TriggeredFeedback(float targetScore = 0)
    {
        Singleton<AudioObject>.Instance.Audio.Play_SFX(sfx_OnTriggered);
        // Completes running tweens on _sp first so a fade from SetActiveState stops. The renderer
        // is disabled once the fade reaches 0.
        _sp.DOKill(true);
        _sp.DOFade(0f, 0.25f).OnComplete(() => {
            _sp.enabled = false;
        });

      
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    void ColorSprite()
    {
        // Tints with the holder's catalog colour only when recolorSprite is set and the renderer,
        // holder and catalog all exist.
        if(recolorSprite)
        {
            if (_sp != null)
            {
                if (_questItemHolder != null)
                {
                    if (_questItemHolder._catalog != null)
                    {
                        _sp.color = _questItemHolder._catalog.QuestCatalog_Color;
                    }
                }
            }
        }
    }

    public void SetCollider(bool _on)
    {
        _coll.enabled = _on;
    }
}
