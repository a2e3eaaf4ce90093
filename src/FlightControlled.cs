/*
 * Drives a player character that flies a jetpack in a 2D physics game, using touch or arrow-key
 * input. SetupCharacter caches the components and parks the body in DisabledAndKinematic.
 * SetFlightState then switches Rigidbody2D kinematics, the control lock, animations and jetpack
 * effects for each state. Each frame, Update reads input into shared flags, spends or recharges
 * energy, and moves between Landed, wait and flight. FixedUpdate starts the run from the Ready
 * game state and hands rotation and thrust to the IForce component. Collision callbacks pick
 * between a crash, dropping one carried item, or landing, and a coroutine started at takeoff turns
 * quick single-finger swipes into boosts.
 */
using UnityEngine;
using System.Collections;
using HedgehogTeam.EasyTouch;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

public class FlightControlled : MonoBehaviour
{
    /// <summary>
    /// Set through SetFlightState in this class and read by Update, FixedUpdate, the collision
    /// callbacks, InputPosition and the swipe coroutine.
    /// </summary>
    public Flight_States flightState;
    
    #region Variables
    [Header("Input")]
    
    public float Input_PressTime;
    /// <summary>
    /// Seconds without input; OnCollisionStay2D only lands the character after more than 0.25 s of
    /// release.
    /// </summary>
    public float Input_NoPressTime;
    
    /// <summary>
    /// Holds only Vector2.right or Vector2.left; both flip methods compare it by equality against
    /// those two values.
    /// </summary>
    Vector2 characterDirection = Vector2.right;
    
    public bool IsCrashed = false;
    public bool IsSwiped = false;
    /// <summary>
    /// InputPosition clears and rebuilds this at the start of every Update, so a value set through
    /// IsTouchedTrue or the IsTouched setter lasts only until then.
    /// </summary>
    bool touched = false;
    
    /// <summary>
    /// Set when input falls left or right of the character's screen x; both together set UpForce,
    /// which suppresses turning.
    /// </summary>
    public bool touchedLeftofChar;
    public bool touchedRightofChar;
    
    /// <summary>
    /// While true, observer setters are ignored, held input spends no energy and turns nothing, and
    /// the Ready state does not launch.
    /// </summary>
    public bool DisableControl = false;
    
    [Header("Character Model")]
    public GameObject Model;
    public CharacterInfo characterInfo;
    
    [HideInInspector]
    public Rigidbody2D RB2d;

    [HideInInspector] public FlightAnimations flightAnimations;
    
    Transform myTransform; 

    public FlightSettings flightSettings;
    
    public IForce force;
    
    [Header("Add-Ons")]
    public UI_InGame ui_ingame;
    public StickyTape _stickyTape;
    public ISpecial characterSpecial;
    
    public GameObject InvincibleBubble;
    /// <summary>
    /// Counted down by CheckInvincible only while in the flight state; SetInvincible(true) starts
    /// it at 5 seconds.
    /// </summary>
    [HideInInspector] public float invincibleTimer;
    
    [HideInInspector] public float NewRotation;
    
    public Rigidbody2D CollectableBag;
    public bool isInvincible = false;
    
    public RayInformation rayInfo;
    public RayInformation rayInfoBottom;

    [Header("Jetpack Trails")]
    public UnityEngine.ParticleSystem jetpackParticles;
    public UnityEngine.ParticleSystem jetpackParticles_TouchEffect;
    public TrailRenderer trail;
    public UnityEngine.ParticleSystem darkSmokeParticles;
    /// <summary>
    /// Emission module handle taken from jetpackParticles in SetupCharacter; properties written
    /// here act on that particle system.
    /// </summary>
    ParticleSystem.EmissionModule JetpackEmission;
    
    public PickupBackpack pickupBackpack;
    /// <summary>
    /// When true, LoseItem returns without dropping anything.
    /// </summary>
    public bool ProtectedPickups = false;
    
    [Header("Stats")]
    public bool WallHit = false;
    public bool InTunnel = false;

    public float WallAngle;
    public float WallDistance;

    /// <summary>
    /// Read as a height threshold: below 0.6 it returns Landed or wait to flight, and below 2 it
    /// allows landing on contact.
    /// </summary>
    public float GroundDistance;
    
    public Vector2 CounterForce_Top = Vector2.zero;
    public Vector2 CounterForce_Bottom = Vector2.zero;
    public Vector2 WallHitVector = Vector2.zero;
    
    float Boost_CountTimer = 0;
    /// <summary>
    /// Re-armed on every Update frame in the flight state and cleared by Swipeboost, so the gate
    /// reopens on the next flight frame after a boost.
    /// </summary>
    bool Boost_Available = false;
    
    public bool IsLanded = false;
    public bool IsDoingSalto = false;
    
    bool couldBeSwipe = false;
    public Vector2 inputPosition;
    Vector3 startPos;
    float swipeStartTime;
    /// <summary>
    /// A swipe must cover more than minSwipeDist screen pixels within maxSwipeTime seconds of the
    /// touch beginning.
    /// </summary>
    float maxSwipeTime = 0.75f;
    float minSwipeDist = 80.0f;
    public Vector3 TargetSwipeDirection;
    
    /// <summary>
    /// Captured on entering Landed; Update pins the transform here while Landed, and FixedUpdate
    /// does so in PhotoMode.
    /// </summary>
    Vector2 LandPosition;  
    
    public bool DontBounce = false; 
    float currentVelocity;
    /// <summary>
    /// Mirrors HaveCrashSpeed for the body's current velocity, recomputed each FixedUpdate in the
    /// Flight game state.
    /// </summary>
    bool hasCrashVelocity;
    
    public Gesture gesture;
    
    public AudioSource characterAudioSource;
    
    public AnimationAnticipation animationAnticipation;
    Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake _shake;
    #endregion
    
    /// <summary>
    /// Gravity scale saved when entering Landed.
    /// </summary>
    float OldGravityScale;
    
    /// <summary>
    /// After a hard hit sets _hitGround, further item drops are blocked until this timer passes 1 s
    /// of time spent out of contact. Example: hit, stay touching the wall 3 s, then leave; drops
    /// re-arm about 1 s later.
    /// </summary>
    float _hitGroundTimer = 0f;
    bool _hitGround = false;
    
    /// <summary>
    /// Functions for Observers
    /// </summary>
    public void IsTouchedTrue()
    {
        if(DisableControl)
        {
            return;
        }
        
        touched = true;
    }
    
    public void IsTouchedFaled()
    {
        if(DisableControl)
        {
            return;
        }
        
        touched = false;
    }

    /// <summary>
    /// Functions for Observers End
    /// </summary>

    #region PublicGets
    
    public Vector2 CharacterDirection
    {
        get { return characterDirection; }
        set { characterDirection = value; }
    }

    public bool IsTouched
    {
        get { return touched; }
        set { touched = value; }
    }

    #endregion PublicGets

    /// <summary>
    /// Copies mass and linear drag from flightSettings onto the body; SetupCharacter calls it, and
    /// the Landed state reapplies the drag on its own.
    /// </summary>
    public void SetValues()
    {
        RB2d.mass = flightSettings.P_Mass;
        RB2d.drag = flightSettings.P_LinearDrag;
    }

    public float currentEnergy;
    
    Vector3 characterScreenPos;
    Vector3 tempPos;

    Vector2 previousPosition;
    Vector2 deltaPosition;

    Vector2 inputPostion_B;

    public bool UpForce = false;

    /// <summary>
    /// Must run before the per-frame methods, since it assigns RB2d, force, flightAnimations and
    /// JetpackEmission, which they all use. It resets timeScale, hands the same Rigidbody2D to the
    /// IForce component, hides the trail and zeroes emission. It ends in DisabledAndKinematic,
    /// which also fills currentEnergy to E_energy.
    /// </summary>
    public void SetupCharacter()
    {
        animationAnticipation = GetComponent<AnimationAnticipation>();
        myTransform = transform;
        
        pickupBackpack = GetComponent<PickupBackpack>();
        RB2d = GetComponentInChildren<Rigidbody2D>();
        flightAnimations = GetComponentInChildren<FlightAnimations>();flightAnimations.Init();
        
        characterSpecial = GetComponent<ISpecial>();
        characterAudioSource = GetComponent<AudioSource>();
        
        Model.GetComponentInChildren<characterFX>().SetFx(this);

        ProtectedPickups = false;
        
        _shake = Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>();
        
        Time.timeScale = 1.0f;
        
        DisableInvincibleBubble();

        force = GetComponent<IForce>();
        force.rigidBody2D = RB2d;

        pickupBackpack.Init(this);

        SetValues();
        
        // Taken before EnableJetpackEffect(false) below, because that method writes through this
        // handle.
        JetpackEmission = jetpackParticles.emission;

        trail.sortingLayerName = "Characters";
        trail.sortingOrder = -10;

        trail.enabled = false;
        JetpackEmission.enabled = false;
        
        JetpackEmission.rateOverDistance = new ParticleSystem.MinMaxCurve(0f);
        JetpackEmission.rateOverTime = new ParticleSystem.MinMaxCurve(0f);
        
        EnableJetpackEffect(false);
        
        SetFlightState(Flight_States.DisabledAndKinematic);
    }
    
    /// <summary>
    /// Entering flight is refused in PhotoMode. Animations are re-fetched if the cached component
    /// is missing or inactive. flightState is assigned before the switch, so the nested call made
    /// by takeoff overwrites it with flight.
    /// </summary>
    public void SetFlightState(Flight_States state)
    {
        if(state == Flight_States.flight && GameManager.gameManager.getGameState == GameManager.GameStates.PhotoMode)
        {
            return;
        }
        
        if(flightAnimations == null || !flightAnimations.isActiveAndEnabled)
        {
            flightAnimations = GetComponentInChildren<FlightAnimations>();
            flightAnimations.Init();
        }
        
        flightState = state;
        
        switch (state)
        {
            case Flight_States.DisabledAndKinematic:

                DisableControl = true;
                RB2d.isKinematic = true;
                RB2d.velocity = Vector2.zero;
                RB2d.angularVelocity = 0;
                
                EnableJetpackEffect(false);
                
                flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.wait,0.0f);
                darkSmokeParticles.enableEmission = false; 
                
                // This state refills energy to the configured maximum; the other states leave
                // currentEnergy as it is.
                currentEnergy = flightSettings.E_energy;
                
            break;
            
            case Flight_States.DisabledNotKinematic:

                DisableControl = true;
                RB2d.isKinematic = false;
                RB2d.velocity = Vector2.zero;
                RB2d.angularVelocity = 0;
                
                EnableJetpackEffect(false);
                                
            break;
            
            // Keeps the current linear velocity but stops spin, and makes the body dynamic.
            case Flight_States.DisabledKeepVelocity:
            
                DisableControl = true;
                RB2d.isKinematic = false;
                RB2d.angularVelocity = 0;
            
                EnableJetpackEffect(false);
            
            break;

            case Flight_States.wait:
                DisableControl = false;
                RB2d.isKinematic = true;
                flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.wait,0.0f);

                RB2d.velocity = Vector2.zero;
                RB2d.angularVelocity = 0;
                EnableJetpackEffect(false);
            break;

            // The nested SetFlightState below moves straight on to flight, so takeoff is never the
            // resting state. StartQuest and the swipe coroutine run after flight's changes have
            // been applied.
            case Flight_States.takeoff:
                DisableControl = false;
                
                flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.takeoff, 0.0f);

                RB2d.isKinematic = false;

                EnableJetpackEffect(false);
                
                SetFlightState(Flight_States.flight);
                
                Singleton<Pip_QuestController>.Instance.StartQuest();

                // Each takeoff starts another swipe-watching loop; flightEnded and flightFinished
                // end it through StopAllCoroutines.
                StartCoroutine(checkHorizontalSwipes());
            break;

            case Flight_States.flight:
                DisableControl = false;
                
                flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.fly, 0.0f);
                
                RB2d.isKinematic = false;
                GameManager.gameManager.gameUI.SetCamera(false);
            break;
            // Rotation and velocity are zeroed but the body stays dynamic; Update rewrites the
            // position to LandPosition every frame, which holds it in place.
            case Flight_States.Landed:
                
                LandPosition = transform.position;
                RB2d.rotation = 0f;
                
                DisableControl = false;

                OldGravityScale = RB2d.gravityScale;

                RB2d.isKinematic = false;
                
                RB2d.velocity = Vector2.zero;
                RB2d.angularVelocity = 0;
                RB2d.drag = flightSettings.P_LinearDrag;
                
                Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.Landing);
                
                flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.wait,0.0f);
                
                GameManager.gameManager.gameUI.SetCamera(true);
            break;
            case Flight_States.flightEnded:
                DisableControl = true;
                StopAllCoroutines();
                GameManager.gameManager.gameUI.SetCamera(false);
            break;
            // Only records the state; nothing else is changed.
            case Flight_States.freeFlight:
                
            break;
            
            // When FirstRun is false, the method returns before velocity and animation are reset,
            // so the body keeps its motion. Update and FixedUpdate both stop processing in this
            // state.
            case Flight_States.flightFinished:
                DisableControl = true;
                StopAllCoroutines();
                if(!GameManager.gameManager.FirstRun)
                {
                    return;
                }
                RB2d.velocity = Vector2.zero;
                flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.wait,0.0f);
            break;
        }

    }
    
    void BlastOff()
    {
        
    }
    
    public void FlyToLocation(Vector3 location)
    {
        force.FlyToLocation(location);
    }

    /// <summary>
    /// InputPosition runs first so the touch flags used below reflect this frame; gameplay logic
    /// runs only in the Flight game state.
    /// </summary>
    void Update()
    {
        InputPosition();

        switch (GameManager.gameManager.getGameState)
        {
            case GameManager.GameStates.PreGame:

                break;
            case GameManager.GameStates.Ready:
                break;
            case GameManager.GameStates.Flight:
                
                if(flightState == Flight_States.flightFinished)
                {
                    return;
                }
                
                // Cooldown after a hard hit: time only accrues while not touching a collider, and
                // the block lifts once it exceeds one second.
                if(_hitGround)
                {
                    if(!WallHit)
                    {
                        _hitGroundTimer += Time.deltaTime;    
                    }
                    if(_hitGroundTimer > 1.0f)
                    {
                        _hitGround = false;
                        _hitGroundTimer = 0f;
                    }
                }
                
                // Held input spends energy (skipped once the quest is finished) and may turn the
                // character. Example: on the first held frame Input_PressTime is 0, so the
                // jetpack-on sound and fly animation play, and PressTime becomes deltaTime; later
                // frames skip them.
                if (!DisableControl && (touched || GameManager.gameManager.IsTouched))
                {
                    if(!GameManager.gameManager.QuestFinished)
                    {
                        UseEnergy();
                    }
                    CheckCharacterDirection();

                    if (Input_PressTime == 0)
                    {
                        EnableJetpack();
                        flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.fly, 0.0f);
                    }
                    
                    Input_NoPressTime = 0;
                    Input_PressTime += Time.deltaTime;
                }
                else
                {
                    // Released input recharges energy, and on the first released frame plays the
                    // jetpack-off sound and the unpowered animation.
                    RechargeEnergy();
                    previousPosition = Vector2.zero;
                    if (Input_NoPressTime == 0)
                    {
                        DisableJetpack();
                        flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.flyNoPower, 0.0f);
                    }

                    Input_NoPressTime += Time.deltaTime;
                    Input_PressTime = 0;
                }

                // A touch, or being within 0.6 of the ground, lifts a landed or waiting character
                // back into flight.
                if (flightState == Flight_States.Landed || flightState == Flight_States.wait)
                {
                    if (touched || GameManager.gameManager.IsTouched || GroundDistance < 0.6f)
                    {
                        if (GameManager.gameManager.getGameState != GameManager.GameStates.PhotoMode && !DisableControl )
                        {
                            SetFlightState(Flight_States.flight);
                        }
                    }
                }
                
                
                if (flightState == Flight_States.Landed)
                {
                    transform.position = LandPosition;
                }
                else if (flightState == Flight_States.flight)
                {
                    // Invincibility time only counts down while in the flight state.
                    CheckInvincible();
                    
                    Boost_Available = true;
                    
                    // At crash speed while carrying quest items in a Pickup or Tutorial quest, the
                    // danger warning is shown and the frame ends early, which skips StopDanger
                    // below; otherwise the warning is cleared every frame.
                    if(HaveCrashSpeed(RB2d.velocity))
                    {
                        if(Singleton<Pip_QuestController>.Instance.activeQuestType == QuestType.Pickup || Singleton<Pip_QuestController>.Instance.activeQuestType == QuestType.Tutorial)
                        {
                            if(pickupBackpack.questItems_Stored > 0)
                            {
                                GameManager.gameManager.gameUI.ui_Danger.ShowDanger();
                                return;       
                            }
                        }
                    }
                    
                    if(Singleton<Pip_QuestController>.Instance.activeQuestType == QuestType.Pickup || Singleton<Pip_QuestController>.Instance.activeQuestType == QuestType.Tutorial)
                    {
                        GameManager.gameManager.gameUI.ui_Danger.StopDanger();      
                    }
                }

                break;
            case GameManager.GameStates.Crashed:

                break;
            
            case GameManager.GameStates.GameEnd:
            
            break;

            case GameManager.GameStates.Pause:

                break;
        }
    }

    /// <summary>
    /// In Ready, the first touch launches: takeoff if RunnerStart is false, otherwise straight to
    /// flight, then the game state becomes Flight. In Flight, distance is recorded as world x, an
    /// active special is updated, and jetpack visuals follow input only in the flight state. IForce
    /// rotation and thrust run in every flight sub-state that is not flightFinished.
    /// </summary>
    void FixedUpdate()
    {
        switch (GameManager.gameManager.getGameState)
        {
            case GameManager.GameStates.PreGame:

                break;
            case GameManager.GameStates.Ready:
                if (!DisableControl)
                {
                    if (touched || GameManager.gameManager.IsTouched)
                    {
                        if (!GameManager.gameManager.RunnerStart)
                        {
                            SetFlightState(Flight_States.takeoff);
                        }
                        else
                        {
                            SetFlightState(Flight_States.flight);
                        }
                        GameManager.gameManager.SetGameState(GameManager.GameStates.Flight);
                    }
                }
                break;
            case GameManager.GameStates.Flight:
                
                if(flightState == Flight_States.flightFinished)
                {
                    return;
                }
                
                GameManager.gameManager.DistanceReached = transform.position.x;
                
                if(characterSpecial.IsOn)
                {
                    characterSpecial.UpdateSpecial();
                }
                
                if(flightState == Flight_States.flight)
                {
                    if (touched || GameManager.gameManager.IsTouched)
                    {
                        EnableJetpackEffect(true);
                    }
                    else
                    {
                        EnableJetpackEffect(false);
                    }
                }

                force.Rotate();
                force.AddForce();
                
                // Stores the squared speed and compares it directly with O_LosePickupVelocity, so
                // that setting is in squared units: a value of 400 is reached at a speed of 20.
                currentVelocity = RB2d.velocity.sqrMagnitude;

                if(currentVelocity >= flightSettings.O_LosePickupVelocity)
                {
                    hasCrashVelocity = true;
                }
                else
                {
                    hasCrashVelocity = false;
                }
                
                break;
            case GameManager.GameStates.Crashed:

                break;
            
            case GameManager.GameStates.GameEnd:
            
            break;
            
            case GameManager.GameStates.Pause:
                
                break;
                
            // Holds the character at its landing point while in photo mode.
            case GameManager.GameStates.PhotoMode:
            
                transform.position = LandPosition;
                
                break;
        }
    }

    /// <summary>
    /// Reacts only in the Flight game state and flight sub-state, and only when not invincible. An
    /// Obstacle stores death type, scores and duration, then crashes; Crash makes the body dynamic
    /// before CollisionCrash applies its push. Bounceable objects only shake the camera, and
    /// Collectables are turned into triggers. Any other contact at crash speed plays hit FX at the
    /// first contact point and drops one item once per _hitGround cooldown.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        if(GameManager.gameManager.getGameState == GameManager.GameStates.Flight && !isInvincible && flightState == Flight_States.flight)
        {
            if(!IsCrashed && coll.gameObject.CompareTag("Obstacle"))
            {
                SaveLoad.data_level.deathType = DeathType.DeathEnv;
                
                SaveLoad.data_level.StarScore = Mathf.FloorToInt(Singleton<Pip_QuestController>.Instance.GetStarScore());
                SaveLoad.data_level.Score = Singleton<Pip_QuestController>.Instance.GetQuestScore();
                SaveLoad.data_level.QuestDuration = GameManager.gameManager.activeFlightData.Duration;

                _shake.Shake("LargeExplosion");
                
                Crash(coll.collider);
                CollisionCrash(coll.relativeVelocity);
            }
            else if(!IsCrashed && coll.gameObject.CompareTag("Gameplay_Bounceable"))
            {
                _shake.Shake("SmallExplosion");
            }
            else if(!IsCrashed && coll.gameObject.CompareTag("Collectable"))
            {
                coll.collider.isTrigger = true;
            }
            else
            {
                if (HaveCrashSpeed(coll.relativeVelocity))
                {
                    if(!_hitGround)
                    {
                        GameManager.gameManager.FX_Hitwall.transform.position = coll.contacts[0].point;
                        GameManager.gameManager.FX_Hitwall.Emit(50);

                        _hitGround = true;
                        LoseItem(coll.relativeVelocity);
                        _shake.Shake("SmallExplosion");
                    }
                }
                WallHit = true;
            }
        }
    }

    /// <summary>
    /// Landing needs more than 0.25 s without input, GroundDistance below 2, the flight state and a
    /// squared speed under 20 (about 4.47 units per second).
    /// </summary>
    void OnCollisionStay2D(Collision2D coll)
    {
        WallHit = true;
        if(Input_NoPressTime > 0.25f && GroundDistance < 2 && flightState == Flight_States.flight)
        {
            
            if(RB2d.velocity.sqrMagnitude < 20)
            {
                SetFlightState(Flight_States.Landed);
            }
        }
    }
    
    void OnCollisionExit2D(Collision2D coll)
    {
        WallHit = false;
    }

    /// <summary>
    /// Obstacle triggers crash like collisions, but there is no relative velocity. Instead the
    /// direction from the character to the obstacle is scaled to length 100. CollisionCrash negates
    /// it, giving an impulse of 5000 pointing away from the obstacle.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {

        if (coll.CompareTag("LevelEnd"))
        {
        }
        else if(!IsCrashed && coll.gameObject.CompareTag("Obstacle") && flightState == Flight_States.flight)
        {
            Vector2 exitVelocity = coll.transform.position - transform.position;
            exitVelocity = exitVelocity.normalized * 100;
            
            Crash(coll);

            CollisionCrash(exitVelocity);
        }
    }

    /// <summary>
    /// Compares squared speed with the threshold, inclusive. Example: threshold 100 and velocity
    /// (6,8) give a sqrMagnitude of 100, which returns true.
    /// </summary>
    public bool HaveCrashSpeed(Vector2 _vel)
    {
        if(_vel.sqrMagnitude >= flightSettings.O_LosePickupVelocity)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Removes at most one item from the backpack; if none comes back, nothing happens. Otherwise
    /// the item is placed at the character, reactivated and thrown back into the level with the hit
    /// velocity.
    /// </summary>
    void LoseItem(Vector2 _vel)
    {
        if(ProtectedPickups)
        {
            return;
        }
        
        Pip_QuestItem tempItem = pickupBackpack.RemoveCollectableWithItem();
        if(tempItem != null)
        {
            tempItem.transform.position = this.transform.position;
            tempItem.gameObject.SetActive(true);
            tempItem.GetComponent<Pickup_QuestItem>().ReturnItemToLevel(_vel,1);
        }
    }
    
    /// <summary>
    /// Clears the crash, restores time scale, stops the smoke and enters wait, from which Update
    /// returns to flight on a touch or near the ground.
    /// </summary>
    public void ContinueFlight()
    {
        IsCrashed = false;
        Time.timeScale = 1.0f;
        darkSmokeParticles.enableEmission = false; 

        SetFlightState(Flight_States.wait);
    }

    /// <summary>
    /// Shakes the camera, pops the bubble for 0.25 s, and replaces the velocity with an impulse
    /// opposite _vel times 50. Example: _vel (10,0) gives an impulse of (-500,0).
    /// </summary>
    void CollisionCrash(Vector2 _vel)
    {
        ProCamera2DShake.Instance.Shake(0.5f, _vel, 10, 0.1f, -1, Vector3.zero, 0.1f);
        SetInvincibleBubble();
        Invoke("DisableInvincibleBubble", 0.25f);
        
        RB2d.velocity = Vector2.zero;
        RB2d.AddForce(-_vel * 50, ForceMode2D.Impulse);
    }

    /// <summary>
    /// Enters DisabledNotKinematic and the Crashed game state, which stops the flight logic in
    /// Update and FixedUpdate, and turns on dark smoke.
    /// </summary>
    void Crash(Collider2D coll = null)
    {
        IsCrashed = true;
        Time.timeScale = 1.0f;
        
        SetFlightState(Flight_States.DisabledNotKinematic);
        
        GameManager.gameManager.SetGameState(GameManager.GameStates.Crashed);
        darkSmokeParticles.enableEmission = true; 
    }

    public void DoSpecial()
    {
        characterSpecial.StartSpecial(this);
    }

    public void DoBounce(Vector2 _force, float _multiplyer)
    {
        force.BounceForce(_force * _multiplyer);
    }

    /// <summary>
    /// Example: from 5 s, the bubble shrinks once under 0.75 s remain, and invincibility ends when
    /// the timer reaches zero.
    /// </summary>
    void CheckInvincible()
    {
        if (isInvincible)
        {
            invincibleTimer -= Time.deltaTime;

            if (invincibleTimer <= 0.0f)
            {
                SetDestructable();
            }

            if (invincibleTimer < 0.75f)
            {
                DisableInvincibleBubble();
            }
        }
    }

    void DisableCharacterPhysics()
    {
        RB2d.isKinematic = true;
    }
    
    /// <summary>
    /// Turning on sets the 5 s timer, shows the bubble and sets isInvincible; turning off reverses
    /// both at once.
    /// </summary>
    public void SetInvincible(bool _on)
    {
        if(_on)
        {
            
            invincibleTimer = 5;
            SetInvincibleBubble();
            SetInDestructable();
        }
        else
        {
            DisableInvincibleBubble();
            SetDestructable();
        }
    }

    void SetInvincibleBubble()
    {
        InvincibleBubble.transform.DOScale(3, 0.1f).SetEase(Ease.OutBounce);
    }
    
    public void DisableInvincibleBubble()
    {
        InvincibleBubble.transform.DOScale(0, 0.1f).SetEase(Ease.OutBounce);
    }

    void SetInDestructable()
    {
        isInvincible = true;
    }

    public void SetDestructable()
    {
        isInvincible = false;
        // Snaps the bubble scale to zero at once, without the tween used by
        // DisableInvincibleBubble.
        InvincibleBubble.transform.localScale = new Vector3(0,0,0);
    }

    float SmoothCurve(float _x)
    {
        float _out = Mathf.Tan(_x / 1.5f);

        return _out;
    }

    void EnableJetpackEffectDelayed()
    {
        EnableJetpackEffect(true);
    }

    /// <summary>
    /// On enable, the trail is cleared only if it was disabled, so it does not draw a streak from
    /// stale points, and particles emit at 75 per second. On disable, emission and both rates are
    /// zeroed and the trail's points are cleared while the renderer stays enabled.
    /// </summary>
    void EnableJetpackEffect(bool _isOn)
    {
        if (_isOn)
        {
            if(!trail.enabled)
            {
                trail.Clear();
            }
            trail.enabled = true;

            JetpackEmission.rateOverTime = new ParticleSystem.MinMaxCurve(75f);
            JetpackEmission.enabled = true;
        }
        else
        {
            JetpackEmission.enabled = false;
            JetpackEmission.rateOverDistance = new ParticleSystem.MinMaxCurve(0f);
            JetpackEmission.rateOverTime = new ParticleSystem.MinMaxCurve(0f);

            trail.Clear();
        }
    }

    /// <summary>
    /// Inverts the flag: a crash effect turns the jetpack effect and the trail off, and clearing
    /// the crash effect turns them on.
    /// </summary>
    void EnableJetpackCrashEffect(bool _isOn)
    {
        EnableJetpackEffect(!_isOn);
        trail.enabled = !_isOn;
    }

    /// <summary>
    /// Clamps the relative velocity to length 50 and pushes back with 100 times that, removes every
    /// collectable and resets gravity and mass. Example: an exit velocity of (30,40) has
    /// sqrMagnitude 2500, so the shake's z rotation is about 3.57.
    /// </summary>
    void LosePickups(Collision2D coll)
    {
        
        SetInvincibleBubble();
        Invoke("DisableInvincibleBubble", 0.25f);
        
        RB2d.velocity = Vector2.zero;
        RB2d.gravityScale = 1;
        RB2d.mass = flightSettings.P_Mass;
        Vector2 _exitVel = Vector2.ClampMagnitude(coll.relativeVelocity, 50);
        RB2d.AddForce(-_exitVel * 100,ForceMode2D.Impulse);
        pickupBackpack.RemoveAllCollectables();
        

        ProCamera2DShake.Instance.Shake(0.5f, _exitVel * 0.1f, 2, 0.1f, -1,new Vector3(0f,0f,_exitVel.sqrMagnitude/700), 0.1f);
        
        GameManager.gameManager.fx_Manager.FX_Placement("FX_HitWall",coll.contacts[0].point);
    }

    /// <summary>
    /// Starts the character special, clears the boost gate and counter, and plays the special
    /// animation; callers set TargetSwipeDirection first.
    /// </summary>
    public void Swipeboost()
    {
        IsSwiped = true;

        Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.dash);
        
        characterSpecial.StartSpecial(this);
        Boost_Available = false;
        Boost_CountTimer = 0;
        
        flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.special, 0);
    }
    
    void EnableJetpack()
    {
        if(jetpackParticles_TouchEffect != null)
        {
            jetpackParticles_TouchEffect.Emit(60);
        }

        Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.JetpackOn);
    }

    void DisableJetpack()
    {
        Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.JetpackOff);
    }

    /// <summary>
    /// Drains one unit per second of held input, clamped at zero, so E_energy 3 allows 3 s of hold.
    /// An empty tank crashes the character only when recharge is off; with recharge on it just
    /// stays at zero. Skipped entirely on FirstRun.
    /// </summary>
    void UseEnergy()
    {
        if(GameManager.gameManager.FirstRun)
        {
            return;
        }
        
        if(flightSettings.E_useEnergy)
        {
            currentEnergy -= Time.deltaTime;

            if (currentEnergy < 0)
            {
                currentEnergy = 0;
            }

            if (currentEnergy <= 0 && !flightSettings.E_useRecharge)
            {
                Crash();
            }
            
            ui_ingame.AdjustEnergyBar(currentEnergy, flightSettings.E_energy);
        }
    }

    /// <summary>
    /// Adds E_energyRechargeSpeed per second while below E_energy. The check comes before the add,
    /// so the last step can carry currentEnergy a little past E_energy.
    /// </summary>
    void RechargeEnergy()
    {
        if(GameManager.gameManager.FirstRun)
        {
            return;
        }

        if(flightSettings.E_useEnergy)
        {
            if (flightSettings.E_useRecharge)
            {
                if (currentEnergy < 0)
                {
                    currentEnergy = 0;
                }

                if (currentEnergy < flightSettings.E_energy)
                {
                    currentEnergy += flightSettings.E_energyRechargeSpeed * Time.deltaTime;
                }
                
                ui_ingame.AdjustEnergyBar(currentEnergy, flightSettings.E_energy);
            }
        }
    }

    
    /// <summary>
    /// Rebuilds the input flags every frame and only reads input in the flight, wait, Landed and
    /// takeoff states. Touches over UI are ignored. A touch exactly at the character's screen x
    /// counts for neither side. Two fingers on opposite sides, or both arrow keys, set UpForce. The
    /// result is published to GameManager.
    /// </summary>
    void InputPosition()
    {
        touchedLeftofChar = false;
        touchedRightofChar = false;
        touched = false;

        if (flightState != Flight_States.flight && flightState != Flight_States.wait && flightState != Flight_States.Landed && flightState != Flight_States.takeoff)
        {
            return;
        }

        tempPos.x = transform.position.x;
        tempPos.y = transform.position.y;
        tempPos.z = -Camera.main.transform.position.z;
        
        characterScreenPos = Camera.main.WorldToScreenPoint(transform.position);
        
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touches[i].fingerId))
            {
                if (Input.touches[i].position.x < characterScreenPos.x)
                {
                    touchedLeftofChar = true;
                    touched = true;
                }
            }
            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touches[i].fingerId))
            {
                if (Input.touches[i].position.x > characterScreenPos.x)
                {
                    touchedRightofChar = true;
                    touched = true;
                }
            }
        }
        
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            touchedLeftofChar = true;
            touched = true;
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            touchedRightofChar = true;
            touched = true;
        }

        if (touchedRightofChar && touchedLeftofChar)
        {
            UpForce = true;
        }
        else
        {
            UpForce = false;
        }

        GameManager.gameManager.IsTouched = touched;
    }

    /// <summary>
    /// With normal controls, input on the side opposite the facing direction turns the character;
    /// with Reverse_Controls, input on the same side does. UpForce blocks turning. The in-game UI
    /// is mirrored with an x scale of -1 while facing left.
    /// </summary>
    void CheckCharacterDirection()
    {
        if(!touched)
        {
            return;
        }

        if(UpForce)
        {
            return;
        }

        if(!GameManager.gameManager.Reverse_Controls)
        {
            if (touchedLeftofChar && characterDirection == Vector2.right)
            {
                characterDirection = Vector2.left;
                
                ui_ingame.transform.localScale = new Vector3(-1,1,1);
                
                FlipOrientation();
            }
            else if (touchedRightofChar && characterDirection == Vector2.left)
            {
                characterDirection = Vector2.right;
                ui_ingame.transform.localScale = new Vector3(1,1,1);
                
                FlipOrientation();
            }
        }
        else
        {
            if (touchedLeftofChar && characterDirection == Vector2.left)
            {
                characterDirection = Vector2.right;
                ui_ingame.transform.localScale = new Vector3(1,1,1); 
                FlipOrientation();
            }
            else if (touchedRightofChar && characterDirection == Vector2.right)
            {
                characterDirection = Vector2.left;
                ui_ingame.transform.localScale = new Vector3(-1,1,1);
                
                FlipOrientation();
            }
        }
    }

    /// <summary>
    /// Faces the character along its horizontal velocity, leaving it unchanged when x is zero.
    /// force.FlipDirection is called even when no turn happened.
    /// </summary>
    public void CheckFlipDirectionOnVelocity()
    {
        Vector2 _dir = RB2d.velocity.normalized;
        
        if (_dir.x < 0 && characterDirection == Vector2.right)
        {
            flightAnimations.Flip(false);
            characterDirection = Vector2.left;
        }
        else if (_dir.x > 0 && characterDirection == Vector2.left)
        {
            characterDirection = Vector2.right;
            flightAnimations.Flip(true);
        }

        force.FlipDirection();
    }

    public void FlipOrientation()
    {
        force.FlipDirection();
    }

    #region Swipe Boost

    /// <summary>
    /// Runs once per frame until stopped. LeftShift boosts along the current velocity. Touch swipes
    /// count only with a single finger in the flight state. Distance is the straight-line screen
    /// distance from the Began position. Example: Began at (100,200) and at (190,200) 0.3 s later
    /// gives a distance of 90, which is over 80, so it boosts with direction (1,0).
    /// </summary>
    IEnumerator checkHorizontalSwipes()
    {
        while (true)
        {
            #region Dev Controls
            
            if (Boost_Available)
            {
                if (flightState == Flight_States.flight)
                {
                    if (Input.GetKeyDown(KeyCode.LeftShift))
                    {
                        TargetSwipeDirection = RB2d.velocity.normalized;
                        couldBeSwipe = false;
                        Swipeboost();
                    }
                }
            }
            
            #endregion Dev Controls
            
            foreach (Touch touch in Input.touches)
            {
                if (!Boost_Available)
                {
                    couldBeSwipe = false;
                    continue;
                }
                
                if(Input.touches.Length > 1)
                {
                    couldBeSwipe = false;
                    continue;
                }

                if (flightState == Flight_States.flight)
                {
                    
                    switch (touch.phase)
                    {
                        case UnityEngine.TouchPhase.Began:
                            TargetSwipeDirection = Vector3.zero;
                            couldBeSwipe = true;
                            startPos = touch.position;
                            swipeStartTime = Time.time;
                            break;

                        case UnityEngine.TouchPhase.Stationary:
                            break;

                        case UnityEngine.TouchPhase.Canceled:
                            TargetSwipeDirection = Vector3.zero;
                            couldBeSwipe = false;
                            break;

                        case UnityEngine.TouchPhase.Ended:
                            TargetSwipeDirection = Vector3.zero;
                            couldBeSwipe = false;
                            break;
                    }


                    float swipeTime = Time.time - swipeStartTime;
                    float swipeDist = Mathf.Abs(touch.position.x - startPos.x);
                    TargetSwipeDirection = touch.position - (Vector2)startPos;
                    TargetSwipeDirection = TargetSwipeDirection.normalized;
                    
                    float _diff = Vector3.Distance(touch.position, startPos);
                    _diff = Mathf.Abs(_diff);


                    // On the Began frame the distance is zero, so a boost can only fire on a later
                    // frame of the same touch; Ended and Canceled clear couldBeSwipe first.
                    if (couldBeSwipe && swipeTime < maxSwipeTime && _diff > minSwipeDist)
                    {
                        couldBeSwipe = false;
                        Swipeboost();
                    }
                }
            }
            
            yield return null;
        }
    }

    #endregion Swipe Boost

    /// <summary>
    /// SetFlightState has no case for None, Launch or Inactive, so setting them only records the
    /// state.
    /// </summary>
    public enum Flight_States
    {
        DisabledAndKinematic,
        DisabledNotKinematic,
        wait,
        takeoff,
        flight,
        Landed,
        flightEnded,
        freeFlight,
        flightFinished,
        DisabledKeepVelocity,
        None,
        Launch,
        Inactive
    }
}
