/*
 * Runs a 2D trigger that, when a flying player touches it, steps through tweened states idle, down
 * and activated, then returns to idle according to its reset mode, and passes each change on to
 * the other triggers and listeners of its group. InitAll finds the group members by scanning the
 * scene, caches the children, collider, sprite, graphic and material, and applies the colour. In
 * play mode it runs once; in edit mode it runs on every editor update. State changes only through
 * the StateChange coroutine, which records the previous state and calls StateBehavior. There
 * HitByPlayer picks the branch: the touched object drives its group and listeners, while group
 * members reached through SetState take the other branch, which only tells listeners when leaving
 * a non-idle state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[ExecuteInEditMode]
[SelectionBase]

public class TriggerObject : MonoBehaviour
{

	/// <summary>
	/// Set after the first play-mode InitAll so later Awake calls skip it; edit mode ignores it.
	/// </summary>
	[HideInInspector] public bool _Init;

	/// <summary>
	/// RegisterGroupBuddies collects every trigger and listener whose group equals this one.
	/// </summary>
	public enum MyTriggerGroup
	{
		Alpha,
		Beta,
		Gamma,
		Omega

	}

	/// <summary>
	/// Button reacts to the player and animates its graphic, Invisible destroys its graphic and
	/// sprite renderer, and NoTrigger ignores collisions and takes its colour from the first group
	/// trigger.
	/// </summary>
	public enum MyTriggerType
	{
		Button,
		Invisible,
		NoTrigger

	}

	/// <summary>
	/// reset only passes straight on to idle; down is the short punch step between idle and
	/// activated, or between activated and idle in Switch mode.
	/// </summary>
	public enum TriState
	{
		reset,
		idle,
		down,
		activated
	}

	/// <summary>
	/// Chooses where InitCollider looks for the Collider2D: on this object, in its hierarchy, or on
	/// _GameObjectCollider.
	/// </summary>
	[HideInInspector]
	public enum MyCollider
	{
		Own,
		Child,
		Other
	}

	/// <summary>
	/// Sets what follows activation: Timed returns to idle after _ResetTime, NoReset stays
	/// activated, and Switch stays until the player touches it again.
	/// </summary>
	public enum MyListenerReset
	{
		NoReset,
		Timed,
		Switch

	}

	/// <summary>
	/// Seconds a Timed trigger stays activated before it returns to idle; its whole part times four
	/// is also the blink loop count.
	/// </summary>
	[HideInInspector]
	public float _ResetTime = 0.1f; //set to higher to change reset time
	
	public MyTriggerGroup _Group = new MyTriggerGroup ();

	[HideInInspector]
	public MyTriggerType _Type = new MyTriggerType ();

	[HideInInspector]
	public GameObject _Graphic;

	[HideInInspector]
	public MyCollider _UseCollider = new MyCollider();

	[HideInInspector]
	public GameObject _GameObjectCollider;
	
	[HideInInspector]
	public Collider2D _MyCollider;
	
	[HideInInspector]
	public MyListenerReset _ResetMode = new MyListenerReset ();


	private SpriteRenderer _Sprite;

	[HideInInspector]
	public bool _IsTrigger = true;

	[HideInInspector]
	public TriState NewState = new TriState ();

	[HideInInspector]
	public SpriteRenderer _Material;

	bool HitByPlayer;

	/// <summary>
	/// This list and the next are rebuilt by RegisterGroupBuddies on every InitAll and never
	/// contain this object.
	/// </summary>
	public List<TriggerObjectListener> _MyGroupListeners = new List<TriggerObjectListener>();

	public List<TriggerObject> _MyGroupTriggers = new List<TriggerObject>();

	public List <GameObject> _MyChildren = new List<GameObject>();

	[SerializeField]
	public Color m_Color = Color.black;

	/// <summary>
	/// Punch vector for DOPunchScale on entering down.
	/// </summary>
	[HideInInspector]
	Vector3 ScaleToSize = new Vector3(10f, 10f, 10f);
	
	public Color _Color
	{
		get {return m_Color;}
		set {m_Color = value;}
		
	}

	[HideInInspector]
	public TriState _CurrentState = TriState.idle;

	/// <summary>
	/// Written by StateChange; the idle branches compare it with idle to decide whether listeners
	/// get IsDeActivated.
	/// </summary>
	TriState _LastState = TriState.idle;

	/// <summary>
	/// The state queued after down: activated when starting from idle, idle when a Switch is
	/// touched while activated.
	/// </summary>
	TriState NextState = TriState.activated;

	/// <summary>
	/// Cleared on a player hit and set again two seconds after an exit, so one pass through the
	/// collider fires only once.
	/// </summary>
	bool CanTrigger = true;

	/// <summary>
	/// RegisterGroupBuddies comes first so SetColor can read the first group trigger, and
	/// InitGraphic comes before InitMaterial because the material is read from the graphic.
	/// </summary>
	void InitAll (MyTriggerGroup _group, MyTriggerType _type)
	{
			RegisterGroupBuddies (_group);
			RegisterChildren ();
			InitCollider (_type, _UseCollider);
			InitSprite (_type);
			InitGraphic (_type);
			InitMaterial (_type);
			SetColor ();			
	}

	void InitCollider (MyTriggerType _type, MyCollider _useCollider)
	{
		switch(_useCollider)
		{
		case MyCollider.Own:
			_MyCollider = transform.GetComponent<Collider2D>();
			break;
		case MyCollider.Child:
			// GetComponentInChildren checks this object first, then its children.
			_MyCollider = transform.GetComponentInChildren<Collider2D>();
			break;
		case MyCollider.Other:
			// With no object assigned, only a warning is logged and _MyCollider keeps its previous
			// value.
			if (_GameObjectCollider == null)
			{
				Debug.LogWarning("NO Collider for" + this +"of Type"+ _Type);
			}
			else
			_MyCollider = _GameObjectCollider.GetComponent<Collider2D>();
			break;
		}

	}

	public virtual void Awake()
	{
		// Edit mode reinitialises on every Awake so inspector changes show up; play mode is
		// guarded by _Init.
		if (!Application.isPlaying)
		{
				InitAll (_Group, _Type);
		}
		else if (!_Init)
		{
           		InitAll (_Group, _Type);
				_Init = true;
		}

	}


	#region TriState

	// Update is called once per frame
	public virtual void Update ()
	{
	 // to make sure things are updated when something is changed in inspector
	 if (!Application.isPlaying)
	 {
			InitAll (_Group, _Type);	
	 }
			
	}

	public virtual void Start ()
	{
		// bij start van game altijd idle (iets wat uitstaat)
        if (Application.isPlaying)
        {
			// Runs the behaviour of the serialized starting state once, which for idle starts the
			// pulsing fade.
			StateBehavior (_CurrentState);
        }
        
	}

	public void InitGraphic(MyTriggerType _type)
	{
		switch(_type)
		{
		case MyTriggerType.Invisible:
			if(_Graphic)
				{
				// DestroyImmediate also works in edit mode, where this runs too.
				DestroyImmediate(_Graphic);
				}
		    	break;
		case MyTriggerType.Button:
		if (_Graphic == null && _Graphic != gameObject.transform.GetChild(0).gameObject)
			{ 
				// The first child becomes the graphic; a graphic that is already assigned is kept.
				_Graphic = gameObject.transform.GetChild(0).gameObject;
				Debug.Log("Button _Graphic: " + _Graphic);
			}
			break;
		case MyTriggerType.NoTrigger:
			if (_Graphic == null && _Graphic != gameObject.transform.GetChild(0).gameObject)
			{ 
				_Graphic = gameObject.transform.GetChild(0).gameObject;
				Debug.Log("Listener _Graphic: " + _Graphic);
			}
			break;
		}
	}

	public void InitMaterial (MyTriggerType _type)
	{
		// For Invisible, InitGraphic has just destroyed the graphic, so there is no material.
		_Material = _Graphic ? _Graphic.GetComponent<SpriteRenderer>() : null;
		switch(_type)
		{
		case MyTriggerType.Invisible:
		{
			
		}
			break;
		case MyTriggerType.Button:
			_Material.color = _Color;
			_Graphic.GetComponent<SpriteRenderer>().color = _Color;
			break;
		case MyTriggerType.NoTrigger:
		{
			
		}
			break;
		}

	}


	public void InitSprite (MyTriggerType _type)
	{
		if(_type == MyTriggerType.Invisible)
		{
			if(_Sprite)
			{
		    DestroyImmediate(_Sprite);
			}
		}
	    else
		{
		  _Sprite = gameObject.transform.GetComponent<SpriteRenderer>();
		}

	}

    public void SetColor ()
	{
		// A NoTrigger copies the colour of the first trigger in its group before the material is
		// tinted.
		if (_MyGroupTriggers.Count > 0 && _Type==MyTriggerType.NoTrigger && _Color != _MyGroupTriggers[0]._Color)
		{
			_Color = _MyGroupTriggers [0]._Color;
		} 

		if (_Material) _Material.color = _Color;
	
	}


	#endregion


	#region GroupBuddies

	void RegisterGroupBuddies(MyTriggerGroup _group)
	{
		_MyGroupTriggers.Clear (); 
		_MyGroupListeners.Clear ();
		// Scans every loaded active TriggerObject; in edit mode this repeats on each Update
		// through InitAll.
		TriggerObject[] _allTriggerObjects = FindObjectsOfType(typeof(TriggerObject)) as TriggerObject[];

		if (_allTriggerObjects.Length == 0)
		{
			Debug.Log ("No Group Buddies in group " + _group + " for:" + gameObject);
		}
		else
		for (int i = 0; i < _allTriggerObjects.Length; i++)
		{
		
			// This object is left out by comparing transforms, and only objects with _IsTrigger
			// set count as triggers.
			if (_allTriggerObjects[i]._Group == _group && _allTriggerObjects[i].transform != transform && _allTriggerObjects[i]._IsTrigger)
			{
					_MyGroupTriggers.Add (_allTriggerObjects[i]);
			}
		}

		TriggerObjectListener[] _allObjectListener = FindObjectsOfType(typeof(TriggerObjectListener)) as TriggerObjectListener[];

		if (_allObjectListener.Length == 0)
		{
			Debug.Log ("No Group Buddies in group " + _group + " for:" + gameObject);
		}
		else
		for (int i = 0; i < _allObjectListener.Length; i++)
		{

			// Listeners must have _IsTrigger cleared to be collected.
			if (_allObjectListener[i]._Group == _group && _allObjectListener[i].transform != transform && !_allObjectListener[i]._IsTrigger)
			{
				_MyGroupListeners.Add (_allObjectListener[i]);
			}
		}
	}

	public void RegisterChildren()
	{
		// Cleared and refilled so the list matches the current hierarchy.
		if (_MyChildren.Count > 0)
		{
			_MyChildren.Clear();
		}

		for(int i = 0; i < transform.childCount; i++)
		{
			_MyChildren.Add(transform.GetChild(i).transform.gameObject);
		}

	}





	#endregion


	#region Triggers En States.
	
	public virtual void StateBehavior (TriState _newState)
	{
		// True only on the touched object, which then leads its group; group members run the else
		// branch.
		if (HitByPlayer)
        {
			switch (_newState)
			{

			case TriState.idle: //UIT
				if (_Type == MyTriggerType.Button)
                {
					   // Only leaving a non-idle state notifies listeners and the group, and
					   // clears HitByPlayer so later behaviour takes the follower branch.
					   if (_LastState != TriState.idle)
						{
						   for (int i = 0; i < _MyGroupListeners.Count; i++)
						   {
							_MyGroupListeners[i].IsDeActivated();
						   }
						   SetGroupTriggerState (_newState, _LastState, 0.1f);
						   HitByPlayer = false;
						}
		
					_Graphic.transform.DOScale (Vector3.one, 0.5f);
					// DOKill(false) stops running fades where they are, and DOKill(true) completes
					// the new 0.1 s fade at once, so alpha is 1 before the endless 1-to-0.6 yoyo
					// starts.
					_Material.DOKill (false);
					_Material.DOFade (1f, 0.1f);
					_Material.DOKill (true);
					_Material.DOFade (0.6f, 1f).SetLoops(-1, LoopType.Yoyo);

                }
			
				break;

				
			case TriState.down: //ON
			    if (_Type == MyTriggerType.Button)
			    {
				
				_Material.DOKill(false);
				_Graphic.transform.DOPunchScale(
				ScaleToSize,
				0.5f, 1, 1f
					);


					// set group in down state
				SetGroupTriggerState (_newState,_LastState,0.0f);
			    }
				// After 0.1 s the coroutine moves on to the state queued in OnTriggerEnter2D.
				NewState = NextState;
				StartCoroutine (StateChange (NewState, 0.1f));

				break;
				
			case TriState.activated: //AF
				// Listeners get IsTriggered whatever the type, before the Button visuals run.
				for (int i = 0; i < _MyGroupListeners.Count; i++)
				{
					_MyGroupListeners[i].IsTriggered();
				}

				if (_Type == MyTriggerType.Button)
                {
					
					SetGroupTriggerState (_newState, _LastState, 0.1f);

                    _Graphic.transform.DOScale(Vector3.one, 0.5f);
					//timed:
					switch (_ResetMode)
					{
						case MyListenerReset.Timed:
							// The cast binds before the multiply, so a _ResetTime of 2.7 gives
							// (int)2.7*4 = 8 loops of 0.25 s. The return to idle later still sees
							// HitByPlayer set, so it notifies the group and listeners.
							_Material.DOFade (0.1f, 0.25f).SetLoops ((int)_ResetTime*4, LoopType.Yoyo).SetEase(Ease.Flash);
							NewState = TriState.idle;
							StartCoroutine(StateChange(NewState, _ResetTime));
							break;
						case MyListenerReset.NoReset:
							_Material.DOFade(0.1f, 1f);
							// NoReset and Switch clear HitByPlayer at once; Switch leaves
							// activated only through a new touch in OnTriggerEnter2D.
							HitByPlayer = false;
							break;
						case MyListenerReset.Switch:
							_Material.DOFade (0.5f, 1f).SetLoops(-1, LoopType.Yoyo);	
							HitByPlayer = false;
							break;
					}

                }
                break;
			} // switch case einde
        } //Player Hit
        else
        {
			// no player hit:
            switch (_newState)
            {
            case TriState.reset:
				Debug.Log("RESET zonder Hitbyplayer");
				// Reset scales the graphic back and goes to idle with no delay.
				if (_Graphic) _Graphic.transform.DOScale (Vector3.one, 0.5f);
				NewState = TriState.idle;
                StartCoroutine(StateChange(NewState, 0f));
                break;

			case TriState.idle:
				// A follower also deactivates listeners when it leaves a non-idle state.
				if (_LastState != TriState.idle)
				{
						Debug.Log ("POW!");
						for (int i = 0; i < _MyGroupListeners.Count; i++)
						{
							_MyGroupListeners[i].IsDeActivated();
						}
				}
				//alles hieronder voor listener en button gedeelde code
				if (_Graphic) _Graphic.transform.DOScale (Vector3.one, 0.5f);
				if (_Material) {
					_Material.DOKill (false);
					_Material.DOFade (1f, 0.1f);
					_Material.DOKill (true);
						_Material.DOFade (0.6f, 1f).SetLoops(-1, LoopType.Yoyo);
				}
				
				break;
				
			case TriState.down: //ON
				// A follower's down only punches the graphic; its activated state arrives from the
				// leader through SetState.
				if (_Type == MyTriggerType.Button)
				{
					
					_Material.DOKill(false);
					_Graphic.transform.DOPunchScale(
					ScaleToSize,
					0.5f, 1, 1f
					);
					
				}
				
				
				break;
				
			case TriState.activated: //AF
				if (_Graphic) {
					_Graphic.transform.DOScale (Vector3.one, 0.5f);
					// DOKill(true) completes the scale tween at once, so the graphic sits at scale
					// one.
					_Graphic.transform.DOKill (true);
				}
				if (_Material) _Material.DOKill(false);

				switch(_ResetMode)
				{
				case MyListenerReset.Timed:
					if (_Material) _Material.DOFade(0.1f, 0.25f).SetLoops((int) _ResetTime*4, LoopType.Yoyo).SetEase(Ease.Flash);	
					NewState = TriState.idle;
					// Each Timed group member schedules its own return to idle.
					StartCoroutine(StateChange(NewState, _ResetTime));

				break;
				case MyListenerReset.NoReset:
					if (_Material) _Material.DOFade(0.1f, 1f);	
				break;
				case MyListenerReset.Switch:
					if (_Material) _Material.DOFade (0.5f, 1f).SetLoops(-1, LoopType.Yoyo);	
					break;
				}


				break;

			}
		}



	}

	IEnumerator StateChange (TriState _newState, float _resetTime)
	{
		// Does nothing when the target is already current; otherwise one pass normally ends the
		// loop, since it sets _CurrentState to the target.
		while (_newState != _CurrentState) {
			yield return new WaitForSeconds (_resetTime);

			_LastState = _CurrentState;
			_CurrentState = _newState;

			StateBehavior (_CurrentState);		
		}

	}
	
	/// <summary>
	/// Clears HitByPlayer so the reset and the following idle run the follower branch.
	/// </summary>
	public void SetReset()
	{
		HitByPlayer = false;
		NewState = TriState.reset;
		StartCoroutine (StateChange(NewState, 0f));
	}

    /// <summary>
    /// Group triggers only get the colour value, which they apply at their next SetColor; listeners
    /// apply it at once.
    /// </summary>
    public void SetMyGroupColor()
	{
        if (_MyGroupTriggers.Count > 0)
		{
			for (int i = 0; i < _MyGroupTriggers.Count; i++)
			{
				_MyGroupTriggers[i]._Color = m_Color;
			}
		}
		if (_MyGroupListeners.Count > 0)
		{
			for (int i = 0; i < _MyGroupListeners.Count; i++)
			{
				_MyGroupListeners[i]._Color = m_Color;
				_MyGroupListeners[i].SetColor();
			}
		}
        

    }


	void SetGroupTriggerState(TriState _newState, TriState _lastState, float _resetTime)
	{

		Debug.Log("SetTrigger: NewState"+ _newState + "_curentstate:" + _lastState);
		for (int i = 0; i < _MyGroupTriggers.Count; i++)
		{
			// Each group trigger receives only the new state.
			_MyGroupTriggers[i].SetState(_newState);
		}
	}

    public void SetState(TriState _newState)
    {
		Debug.Log("Set State:" + _newState);
		// A state that is already current is ignored, so group members do not repeat its
		// behaviour.
		if (_CurrentState != _newState)
			{
				StartCoroutine(StateChange(_newState, 0f));
			}

    }
       
	void OnTriggerEnter2D (Collider2D Col)
	{    
       if (_Type != MyTriggerType.NoTrigger)
	   {
        // Requires the Player tag, the local character in flight state, and CanTrigger.
        if (Col.CompareTag("Player")
            && GameManager.gameManager.localCharacter.flightState == FlightControlled.Flight_States.flight
            && CanTrigger)
        {

            switch (_CurrentState)
			{

			case TriState.idle:
				
				NextState = TriState.activated;
				NewState = TriState.down;
				StartCoroutine (StateChange(NewState, 0f));
				CanTrigger = false; 
				HitByPlayer = true;
				break;
				
			case TriState.activated:

                // Outside Switch mode, a touch while activated only sets HitByPlayer.
                if (_ResetMode == MyListenerReset.Switch)
                {
					NextState = TriState.idle;
					NewState = TriState.down;
					StartCoroutine (StateChange(NewState, 0f));
					CanTrigger = false;

                }
                HitByPlayer = true;
				
				break;
			default:
                    // Touches during down or reset only log.
                    Debug.Log("Trigger Object doesn't get correct _CurrentState: "+ _CurrentState);
				break;

			}
		}
		}
	}

	void OnTriggerExit2D (Collider2D Col)
	{

		if(CanTrigger == false)
		{
			// Each exit while blocked starts a coroutine; the first one to finish lifts the block.
			StartCoroutine (CanTriggerAgain(2f));
		}

	}

	IEnumerator CanTriggerAgain (float time)
	{
		while (CanTrigger == false) {
			yield return new WaitForSeconds (time);

			CanTrigger = true;
		}

    }
    #endregion

}
