/*
 * Drives a pickup that is either a currency item or the root of a chain of them. Setup is guarded
 * so it runs once: it caches renderers and colliders, records the start scale and position, and
 * gathers the Collectable components below it sorted nearest first. A root with such children
 * hides them, then reveals them one per IntervalBetweenSpawn once the player flies through it.
 * Currency items add soft currency on contact during flight, switch off, and report their
 * CollectableID to their root, which counts in-order pickups toward ChainCompleted.
 * ReturnToStartPosition knocks an item loose, lets it flicker, then flies it back and resets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(CircleCollider2D))]
public class Collectable : MonoBehaviour

{
    /// <summary>
    /// Of these values only Currency gets its own handling in this class; Setup assigns Collection
    /// to chain roots.
    /// </summary>
    public enum CollectableType
    {
        All,
        Purple,
        Yellow,
        Blue,
        Collection,
        Currency
    }

    public CollectableType type;

    /// <summary>
    /// Delay in seconds between revealing one chain child and the next; with 0.025 a chain of 8
    /// children appears over about 0.2 s.
    /// </summary>
    public float                IntervalBetweenSpawn = 0.025f;
    
    /// <summary>
    /// A root copies this onto every child in SetAllCollectableChildren; when false, collected
    /// children don't report to their root.
    /// </summary>
    public bool IsChain = true;
    [Header("Collection")]
    public bool                 IsCollectionTrigger; // trigger spawning of connected items
    /// <summary>
    /// Index of this item in its root's distance-sorted child list, 0 for the nearest; assigned by
    /// the root.
    /// </summary>
    [HideInInspector] public int         CollectableID;
    [HideInInspector] public bool        IsPartOfCollection;
    [HideInInspector] public Collectable CollectionRoot;

    private GameObject thisObject;
    private Collectable tempCollectable;
    [HideInInspector] public bool isFinalCollected;
    
    public bool PlacedInStage; // Level Editor
    
    /// <summary>
    /// Base collider radius: used as is for the kinematic trigger, halved for physical currency and
    /// divided by five for other physical items.
    /// </summary>
    private float collRadius=5f;
    
    
    /// <summary>
    /// Seconds an item stays loose after pickup or knockback before PassedTimeSincePickup reports
    /// it or FlickerTime sends it home.
    /// </summary>
    private float LifeTimeBeforeReset=5f;
    public  bool        isCollected;
    private bool        targetReached;
    private Vector3     startScale;
    private Vector3 startPos;

    /// <summary>
    /// Reveal cursor into collectableChildren for EnableNext; DisableCollection rewinds it to 0.
    /// </summary>
    private int         childToEnable;
    /// <summary>
    /// ID the root expects next; children collected out of this order don't count toward chain
    /// completion.
    /// </summary>
    private int         nextChildInRange;

    private CircleCollider2D _coll;
    public Rigidbody2D      rb2d;
    private SpriteRenderer sp;
    private Sequence            collectSquence;
    private Sequence            moveNextTargetSequence;

    private Vector3             endRot;
    private List<Collectable>   collectableChildren;

    private Transform[]         children;
    private Transform           target; // target to fly towards

    private Color               originalColor;
    /// <summary>
    /// Copy of the start colour at alpha 0.25 that FlickerTime fades toward.
    /// </summary>
    private Color               blendableColor;

    /// <summary>
    /// Advanced by FlickerTime and PassedTimeSincePickup; cleared by Collect, ResetTimer and
    /// ResetCollectable.
    /// </summary>
    private float               timeSincePickup;
    public  GameObject          childGraphic;
    public  SpriteRenderer      sp_child;

    private bool                FinishedSetup;
    private bool                isFlickerOn;

    private Vector3             targetPosition; // a target to fly back to
    /// <summary>
    /// When true, PassedTimeSincePickup stops advancing the timer; FlickerTime doesn't check it.
    /// </summary>
    private bool                freezeTime = false;

    private void Start()
    {
        Setup();
    }

    public void Setup()
    {
        // Start, Disable and ResetCollectable all call Setup, so this guard keeps a second call
        // from rebuilding the child list or creating a second graphic child.
        if (FinishedSetup) return;
        sp = GetComponent<SpriteRenderer>();
        originalColor = sp.color;
        blendableColor = sp.color;
        sp.sortingLayerName = "GameAssets";
        sp.sortingOrder     = 10;
        blendableColor.a    = 0.25f;

        thisObject = sp.gameObject;
        SetupColliders();
        startScale   = transform.localScale;
        // World position captured once; every later reset and fly-back returns here.
        startPos = transform.position;
        isCollected  = false;

        collectableChildren = new List<Collectable>();

        FindCollectableChildren();
        // Any Collectable found below makes this item a chain root: SetAllCollectableChildren sets
        // IsCollectionTrigger, so the next block hides the children and retypes the root as
        // Collection.
        if (collectableChildren.Count > 0)
        {
            SetAllCollectableChildren();
        }

        if (IsCollectionTrigger)
        {
            DisableCollection();
            type = CollectableType.Collection;
        }

        // SetType runs before the animation check because for currency it is what creates
        // childGraphic.
        SetType();
        if (childGraphic != null) SetAnimation();

        if (type == CollectableType.Currency)
        {
            // Loose currency starts as a falling dynamic body; currency placed in the stage keeps
            // the kinematic form from SetupColliders.
            if (!PlacedInStage) SetPhysical(true);
        }
        FinishedSetup = true;
    }

    void SetAnimation()
    {
        // Random.Range with int arguments excludes the maximum, so one full spin takes 3 to 9
        // seconds and one swing to scale 1.2 takes 1 to 3 seconds, both looping forever.
        endRot = new Vector3(0, 0, 360);
        // Completing and killing running tweens first keeps a restart from stacking a second spin
        // on the first.
        childGraphic.transform.DOKill(true);
        childGraphic.transform.rotation = Quaternion.identity;
        childGraphic.transform.DOLocalRotate(endRot, UnityEngine.Random.Range(3,10), RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.InOutBack);
        childGraphic.transform.DOScale(1.2f, UnityEngine.Random.Range(1, 4)).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.InOutBack);
    }

    private void SetType()
    {
        switch (type)
        {
            case CollectableType.Currency:
            {
                sp.sprite        = GameManager.gameManager.Collectable_Currency;
                CreateGraphicChild();
                break;
            }
            default:
                break;
        }
    }

    /// <summary>
    /// Copies the root sprite onto a new child renderer drawn at order 100 and hides the root
    /// renderer, so the spin and scale tweens move only the picture while the root's collider and
    /// transform stay put.
    /// </summary>
    void CreateGraphicChild()
    {
        childGraphic                      = new GameObject();
        childGraphic.transform.parent     = transform;
        childGraphic.transform.localPosition        = Vector3.zero;
        sp_child                          = childGraphic.AddComponent<SpriteRenderer>();
        sp_child.sprite                   = sp.sprite;
        sp_child.material                 = sp.material;
        sp_child.sortingLayerName           = "GameAssets";
        sp_child.sortingOrder             = 100;

        sp.enabled = false;

    }

    public void SetupColliders()
    {
        if (_coll == null) _coll = GetComponent<CircleCollider2D>();
        if (_coll == null)
            _coll = gameObject.AddComponent<CircleCollider2D>();

        if (rb2d == null) rb2d = GetComponent<Rigidbody2D>();
        if (rb2d == null)
            rb2d = gameObject.AddComponent<Rigidbody2D>();

        // Every call puts the body back into kinematic form with the full radius; EnableNext and
        // Enable call it again on revealed children.
        _coll.radius     = collRadius;
        rb2d.isKinematic = true;
        rb2d.simulated   = true;
    }

    private void FindCollectableChildren()
    {
        // GetComponentsInChildren includes this transform itself, hence the check below, and
        // leaves out descendants that are inactive when Setup runs.
        children = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < children.Length; i++)
        {
            if (children[i] != transform)
            {
                tempCollectable = children[i].GetComponent<Collectable>();
                if (tempCollectable)
                {
                    collectableChildren.Add(children[i].GetComponent<Collectable>());
                }
            }
        }

        SortChildren();
    }

    //sort the children (closest to root first)
    private void SortChildren()
    {
        // Ascending 2D distance from the root, so ID 0 is the nearest child and reveal order runs
        // outward; distances are measured only at Setup.
        collectableChildren.Sort(delegate(Collectable a, Collectable b)
        {
            return Vector2.Distance((Vector2)transform.position, (Vector2)a.transform.position)
                .CompareTo(Vector2.Distance((Vector2)transform.position, (Vector2)b.transform.position));
        });
    }

    private void SetAllCollectableChildren()
    {
        IsCollectionTrigger = true;
        for (int i = 0; i < collectableChildren.Count; i++)
        {
            tempCollectable                  = collectableChildren[i];
            tempCollectable.IsPartOfCollection      = true;
            // IDs follow the sorted order, which is also the order the root expects them
            // collected.
            tempCollectable.CollectableID    = i;
            tempCollectable.CollectionRoot   = this;
            tempCollectable.IsChain = IsChain;
            tempCollectable.transform.DOKill();
        }

        nextChildInRange = 0;
    }

    public void EnableDisableCollectable(bool isOn)
    {
        // Velocity, spin and rotation are zeroed in both branches, so a re-enabled item starts
        // still.
        if (isOn)
        {
            _coll.enabled   = true;
            rb2d.simulated   = true;
            rb2d.angularVelocity = 0;
            rb2d.velocity = Vector2.zero;
            rb2d.rotation        = 0;
            if (type == CollectableType.Currency)
            {
                gameObject.SetActive(true); // inside a chain it has a root collider, so dont disable root
            }
        }
        else
        {
            rb2d.angularVelocity = 0;
            rb2d.velocity        = Vector2.zero;
            rb2d.rotation        = 0;
            _coll.enabled        = false;
            rb2d.simulated       = false;
            if (type == CollectableType.Currency)
            {
                gameObject.SetActive(false); // inside a chain it has a root collider, so dont disable root
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Reacts only to Player-tagged colliders and only while the local character's flightState
        // is flight; contact in any other state leaves the item in place.
        if (coll.CompareTag("Player") && !coll.CompareTag("FX_Dust"))
        {
            if (GameManager.gameManager.localCharacter.flightState == FlightControlled.Flight_States.flight)
            {
                CollectLogic();
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player") && !coll.gameObject.CompareTag("FX_Dust"))
        {
          if (GameManager.gameManager.localCharacter.flightState == FlightControlled.Flight_States.flight)
          {
                // Collision events arrive only while the collider is solid after
                // SetPhysical(true); turning it into a trigger lets the player pass through
                // instead of bouncing off.
                _coll.isTrigger = true;
                CollectLogic();
            }
        }
    }

    private void CollectLogic()
    {
        if (childGraphic != null) childGraphic.transform.DOKill();
        // isCollected is set first so repeated triggers on the root don't restart the reveal; the
        // root's collider stays enabled and only its sprite is hidden.
        if (IsCollectionTrigger && !isCollected) // STAR (trigger the chain)
        {
            isCollected = true;
            
            Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.chainStart);
            
            EnableCollection();
            var rootSprite = GetComponent<SpriteRenderer>(); // hide this item
            if (rootSprite) { rootSprite.enabled = false; }
        }
        else if (!isCollected && type == CollectableType.Currency)
        {
            // Currency branch: the !isCollected guard, plus Collect turning the collider off,
            // keeps one item from paying out twice before it is reset.
            Globals.GameGlobals.ui_perm.ui_currency.AddSoftCurrency(1);

            target = _coll.transform;
            Collect();
            GameManager.gameManager.fx_Manager.FX_Placement("FX_Pickup", transform.position);
            GameManager.gameManager.CollectedSoftCurrency(1);
            
          
        }
    }

    private void Collect()
    {
        Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.collectablePickup);
        Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.collectableEffect);
        isFlickerOn = false;
        // Stops a running knockback or flicker, so an item caught while flickering is collected at
        // full alpha instead of drifting home.
        StopAllCoroutines();
        originalColor.a = 1;
        sp_child.color  = originalColor;

        // Ends the spin and scale tweens and zeroes the graphic's rotation so it doesn't keep
        // turning while hidden.
        if (childGraphic != null)
        {
            childGraphic.transform.DOComplete();
            childGraphic.transform.DOKill();
            childGraphic.transform.rotation      = Quaternion.identity;
            childGraphic.transform.localRotation = Quaternion.identity; // reset rotation        
        }


        isCollected    = true;
        targetReached  = false;
        
        EnableDisableCollectable(false);
        // Only chain members with IsChain report; the root counts the ID only if it is the next
        // one in order.
        if (IsPartOfCollection && IsChain)
        {
            CollectionRoot.Collection_ItemCollected(CollectableID);
        }

        // The pickup timer restarts here, so PassedTimeSincePickup measures from this moment.
        timeSincePickup = 0;
    }

    private IEnumerator MoveToTarget()
    {
        targetReached = false;
        float t = 0;
         
        // Tweens the body toward target over 1 s; the loop ends once it is within 2 units or more
        // than 1 s has passed, whichever comes first.
        rb2d.DOMove(target.position, 1f);
        
        while (!targetReached)
        {
            t += Time.deltaTime;
            if (Vector3.Distance(transform.position, target.position) < 2)
            {
                targetReached = true;
            }
            if (!targetReached && t>1) targetReached = true;
            yield return 0;
        }
                                                                 
        if (childGraphic != null)
        {
            childGraphic.transform.Rotate(Vector3.zero);
            childGraphic.transform.localRotation = new Quaternion(0, 0, 0, 0); // reset rotation
        }
    }

    private IEnumerator MoveBackToStart(Vector2 force)
    {
        targetReached = false;
          SetPhysical(true);
          // Knockback is the reverse of the given force at a tenth of its size plus up to 5 units
          // of random velocity per axis; a force of (50, 0) gives about (-5, 0) before the jitter.
          rb2d.velocity = (force * -1 * 0.1f) + new Vector2(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f));
        
             yield return new WaitForSeconds(0.5f);

        // Flicker starts half a second after the knockback, while the body is still moving.
        StartCoroutine(FlickerTime());
        yield return new WaitForSeconds(1f);
    }

    private IEnumerator FlickerTime()
    {
        isFinalCollected = false;
        // Clearing isCollected makes the item collectable again while it flickers.
        isCollected          = false;
        float tProgress = 0;
        isFlickerOn     = true;
        // timeSincePickup is not reset here, so the flicker lasts only the rest of
        // LifeTimeBeforeReset counted from the last reset.
        while (timeSincePickup < LifeTimeBeforeReset)
        {
            timeSincePickup += Time.deltaTime;
            // With the default lifetime this is 5 / (5 - t): 1 at t = 0, 2 at t = 2.5, and it
            // climbs ever faster toward the end.
            tProgress = (LifeTimeBeforeReset / (LifeTimeBeforeReset - timeSincePickup));
            // The sine of that swings ever faster, which makes the flicker; at t = 0 it is sin(-2)
            // ≈ -0.91, which Color.Lerp clamps to full colour, and at t = 2.5 it is sin(-5) ≈
            // 0.96, nearly the faded colour.
            tProgress = Mathf.Sin(1 - (tProgress * 3));
            sp_child.color = Color.Lerp(originalColor, blendableColor, tProgress);
            yield return 0;
        }

        yield return new WaitForSeconds(0.1f);
        // fly to start pos
        rb2d.DOMove(targetPosition, 1f);
        // After the one-second fly-back, ResetCollectable snaps the item to startPos and makes it
        // a kinematic trigger again.
        yield return new WaitForSeconds(1);
        ResetCollectable();
    }

    #region Chain

    /// <summary>
    /// Counts progress strictly in order: with 3 children, IDs 0, 1, 2 give a counter of 3 and one
    /// ChainCompleted; collecting 1 first is ignored, so a later 0 then 2 stops the counter at 1
    /// and that chain never completes. Once the counter equals Count no ID can match again, so a
    /// chain adds at most one.
    /// </summary>
    public void Collection_ItemCollected(int _id)
    {
        if (_id == nextChildInRange)
        {
            nextChildInRange++;

            if (nextChildInRange == collectableChildren.Count)
            {
                GameManager.gameManager.activeFlightData.ChainCompleted++; // complete
            }
        }
    }

    
    #endregion

    #region Collection

    public void Disable()
    {
        // A chain root disables its children before their own Start has set them up.
        Setup();
        // Restores start scale and hides both the item and its graphic child.
        transform.localScale = startScale;
        rb2d.simulated = false;
        gameObject.SetActive(false);
        sp_child.gameObject.SetActive(false);
    }

    public void Enable()
    {
        // Reapplies collider setup and start scale before showing the item and its graphic child
        // again.
        SetupColliders();
        transform.localScale = startScale;
        rb2d.simulated = true;
        gameObject.SetActive(true);
        sp_child.gameObject.SetActive(true);
    }
    /// <summary>
    /// Hides every chain child and rewinds the reveal cursor, so the next EnableCollection starts
    /// from the nearest child.
    /// </summary>
    private void DisableCollection()
    {
        for (int i = 0; i < collectableChildren.Count; i++)
        {
            collectableChildren[i].Disable();
        }

        childToEnable = 0;
    }

    private void EnableCollection()
    {
      EnableNext();
    }
    
    private void SetSequence()
    { 
        // Pops the current child's graphic in from double scale over 0.05 s, then continues with
        // EnableNext; a child without a graphic gets no sequence.
        if (collectableChildren[childToEnable].childGraphic != null)
        {
            collectSquence = DOTween.Sequence();
            collectSquence.Append(collectableChildren[childToEnable].childGraphic.transform.DOScale(2, 0.05f).From());
            collectSquence.OnComplete(EnableNext);
        }
    }

    private void EnableNext()
    {
        // Each call shows one child, resets its graphic to unit scale and reapplies its collider,
        // then schedules itself again until every child is shown.
        if (childToEnable < collectableChildren.Count)
        {
            
            collectableChildren[childToEnable].thisObject.SetActive(true);
            if (collectableChildren[childToEnable].sp_child != null) collectableChildren[childToEnable].sp_child.gameObject.SetActive(true);
            if (collectableChildren[childToEnable].childGraphic != null) collectableChildren[childToEnable].childGraphic.transform.localScale       = new Vector3(1, 1, 1);
            collectableChildren[childToEnable].SetupColliders();
            childToEnable++;
            // Invoke finds the method by its name, so renaming EnableNext breaks the reveal.
            Invoke("EnableNext", IntervalBetweenSpawn);
        }
    }


    public void FreezeTime(bool on)
    {
        freezeTime = on;

    }

    #endregion

    #region Setters and Getters
    public void ResetTimer()
    {
        timeSincePickup = 0;
    }

    public bool PassedTimeSincePickup()
    {
        // Each call adds one frame's Time.deltaTime unless frozen, so it tracks real time only
        // when called once per frame; it turns true at LifeTimeBeforeReset unless Collected has
        // run.
        if (!freezeTime) timeSincePickup += Time.deltaTime;
        if (!isFinalCollected && timeSincePickup >= LifeTimeBeforeReset)
        {
                return true;  
        }

        return false;
    }

    public void Collected()
    {
        // After this, PassedTimeSincePickup stays false.
        isFinalCollected = true;
        Disable();
    }

    #endregion

    public void ReturnToStartPosition(Vector2 force)
    {
        // Currency is deactivated on pickup, so it must be reactivated before a coroutine can
        // start on it.
        gameObject.SetActive(true);
        StopAllCoroutines();
        Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.collectableFlyAway);
        target        = null;
        // The later fly-back in FlickerTime heads for the position recorded by Setup.
        targetPosition = startPos;

        StartCoroutine(MoveBackToStart(force));
    }

    public void ResetCollectable()
    {
        // Setup first lets this run on an item whose Start has not happened yet.
        Setup();
        isCollected          = false;
        isFinalCollected     = false;

        // Back to the kinematic trigger on layer 18 before the position is restored.
        SetPhysical(false);

        StopAllCoroutines();
        transform.position   = startPos;
        transform.localScale = startScale;
        transform.localRotation = UnityEngine.Quaternion.Euler(0,0,0);
        originalColor.a      = 1;
        sp_child.color       = originalColor;
        timeSincePickup      = 0;
        if (childGraphic != null)
        {
            SetAnimation();    
        }
        // Re-enables collider and physics last, and for currency reactivates the GameObject.
        EnableDisableCollectable(true);

    }

    public void SetPhysical(bool isPhysical)
    {
        
        if (isPhysical)
        {
            // Layer 0 is Unity's Default layer.
            gameObject.layer = 0;
            if (type == CollectableType.Currency)
            {
                // With the default collRadius of 5, physical currency gets radius 2.5 and half
                // gravity, and other items radius 1.
                _coll.radius = collRadius/2f;
                rb2d.gravityScale = .5f;
            }
            else
            {
                _coll.radius     = collRadius/5f; // smaller if ingame, bigger on stage to be pickt
            }
           

            _coll.enabled    = true;
            // A solid collider makes contacts arrive in OnCollisionEnter2D rather than
            // OnTriggerEnter2D.
            _coll.isTrigger  = false;
            rb2d.bodyType    = RigidbodyType2D.Dynamic;
            rb2d.simulated   = true;
            rb2d.isKinematic = false;
            rb2d.rotation    = 0;
            originalColor.a  = 1;
            sp_child.color   = originalColor;
        }
        else
        {
            gameObject.layer = 18; //  18 = ignore collisions in editor test
            _coll.isTrigger  = true;
            // The trigger form goes back to the full radius of 5.
            _coll.radius   = collRadius;     
            _coll.enabled  = true;
            rb2d.bodyType  = RigidbodyType2D.Kinematic;
            rb2d.isKinematic = true;

        }
        
    }
}
