/*
 * Moves, rotates or fades a set of child sprites with DOTween when it is triggered or deactivated.
 * In play mode, Awake calls InitListener, which records the starting position, local rotation and
 * fade values. IsTriggered then tweens toward the pivot, a rotation offset or the fade end value.
 * IsDeActivated tweens back to the recorded state or to the fade start value. _ListenerAction
 * chooses the action for all of these methods, and editor gizmos show the pivot and the rotation
 * direction.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// If connecting to a listener, please make decision of Listener behavior. If you select a listener, this gameobject is required, and provide a behavior between Rotate or Move relative to it's pivot
/// </summary>
public class TriggerObjectListener : TriggerObject
{
    [HideInInspector]
    public MyListenerType _ListenerType;
    [HideInInspector]
    public MyListenerBehavior _ListenerBehavior;
    [HideInInspector]
    public MyBehaviorLoop _BehaviorLoop;
    [HideInInspector]
    public MyListenerAction _ListenerAction;
    public MyGroupBehavior _GroupBehavior;
    [HideInInspector]
    public GameObject _TriggerObject;
    [HideInInspector]
    public float _Rotation;
    Vector3 _RotationVec;
 
    int LineLength;

    [HideInInspector]
    public Vector3 _Pivot;

    Vector3 _ResetPosition;
    Vector3 _ResetPivot;
    Vector3 _ResetLocalRotation;
    public enum MyListenerType
    {
        Behavior,
        Action
    }

    public enum MyListenerBehavior
    {
        Rotating,
        Moving

    }
    public enum MyBehaviorLoop
    {
        Yoyo,
        Constant,
        Follow
    }

    public enum MyListenerAction
    {
        Fade,
        Move,
        Rotate
    }

    public enum MyGroupBehavior
    {
        Group,
        Single
    }

    Quaternion _ResetRotation;

    float _ResetAlpha;
    float _Alpha = 1;
    [HideInInspector]
    public Ease _BehaviorEase;
    [HideInInspector]
    public float _Duration = 1f;
    [HideInInspector]
    public float _FadeStart;
    [HideInInspector]
    public float _FadeEnd;
    [HideInInspector]
    public FadeType _FadeType = FadeType.Disappear;

    /// <summary>
    /// Captures the reset state that IsDeActivated tweens back to, then prepares the chosen action,
    /// so it has to run before the first trigger call.
    /// </summary>
    private void InitListener(MyListenerAction _behavior)
    {
        _RotationVec = CalculateDirection(_Rotation);
        Debug.Log(_Rotation);
        _ResetPosition = transform.position;
        _ResetPivot = _Pivot;
        _ResetRotation = Quaternion.identity;
        _ResetLocalRotation = transform.localRotation.eulerAngles;
        _ResetAlpha = _Alpha;
        switch (_behavior)
        {
            case MyListenerAction.Fade:
                switch (_FadeType)
                {
                    case FadeType.Appear:
                        _FadeStart = 0f;
                        _FadeEnd= 1f;
                        break;
                    case FadeType.Disappear:
                        _FadeStart = 1f;
                        _FadeEnd = 0f;
                        break;
                }               
                // Tweening to _FadeStart puts the children into their starting alpha: with
                // Disappear they fade to 1 and the object ends up active.
                FadeChildren(_FadeType, _FadeStart, _FadeEnd, _Duration);
                break;
            case MyListenerAction.Rotate:              
                //Set Pivot for rotating       
                Vector3 dist = transform.position - _Pivot;
                transform.position = _Pivot;
                for (int i = 0; i < _MyChildren.Count; i++)
                {
                    _MyChildren[i].transform.position += dist;
                }
                break;
            case MyListenerAction.Move:
               
                break;
        }
    }

    /// <summary>
    /// Rotates Vector3.up by _rotation degrees about Vector3.back; 90 gives (1,0,0), which turns
    /// the same way as subtracting _Rotation from the z angle in IsTriggered.
    /// </summary>
    Vector3 CalculateDirection(float _rotation)
    {
        Quaternion _quaternion = Quaternion.AngleAxis(_rotation, Vector3.back);
        return _quaternion * Vector3.up;
    }
    
    #region EDITOR
    public void OnDrawGizmos()
    {
        Gizmos.color = _Color;
        switch (_ListenerAction)
        {
            case MyListenerAction.Rotate:
                // LineLength is computed only while it is still 0, as twice the top y of the
                // sprite bounds truncated to an int; the ray below always has a fixed length of
                // 10.
                if (LineLength == 0)
                {
                    float _length = _Graphic.transform.GetComponent<SpriteRenderer>().bounds.max.y * 2;
                    LineLength = (int)_length;
                }
                _RotationVec = CalculateDirection(_Rotation);
                Gizmos.DrawRay(_Pivot, _RotationVec * 10);
                break;
            case MyListenerAction.Move:
                
                break;
        }
        Gizmos.DrawSphere(_Pivot, .5f);
        Gizmos.DrawIcon(_Pivot, "Pivot", false);
    }
    #endregion

    public override void StateBehavior(TriState _newState)
    {
        
    }
       

    public void IsTriggered()
    {
        switch (_ListenerAction)
        {
            case MyListenerAction.Fade:
                // Passing _FadeEnd as both values makes FadeChildren take its first branch for
                // either fade type: Disappear fades to 0 and then deactivates the object, and
                // Appear fades to 1 and then activates it.
                FadeChildren(_FadeType, _FadeEnd, _FadeEnd, _Duration);
                break;
            case MyListenerAction.Move:
                
                transform.DOMove(_Pivot, _Duration).SetEase(_BehaviorEase);
                break;
            case MyListenerAction.Rotate:
                // The target is relative to the current local angle, so each trigger subtracts
                // another _Rotation degrees from z; for example, z 0 with _Rotation 45 gives -45.
                Vector3 _targetAngle = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - _Rotation);
                Debug.Log("_targetAngle"+ _targetAngle);
                transform.DOLocalRotate(_targetAngle , _Duration);
                break;
        }
        
    }

    public void IsDeActivated()
    {
        switch (_ListenerAction)
        {
            case MyListenerAction.Fade:
                // With the start and end values from InitListener, the second branch is taken:
                // Disappear fades back to 1 and reactivates the object, and Appear fades back to 0
                // and deactivates it.
                FadeChildren(_FadeType, _FadeStart, _FadeEnd, _Duration);
                break;
            case MyListenerAction.Move:
                transform.DOMove(_ResetPosition, _Duration).SetEase(_BehaviorEase);
                break;
            case MyListenerAction.Rotate:
                Debug.Log("Is Reset Rotate");
                transform.DOLocalRotate(_ResetLocalRotation, _Duration).SetEase(_BehaviorEase);
                break;
        }
       
    }

    /// <summary>
    /// Fades the SpriteRenderer of each entry in _MyChildren to _fade, and sets the object's active
    /// state when each tween completes. Comparing _fade with _disEnd only decides whether the
    /// object ends active or inactive. If there are no children, nothing changes.
    /// </summary>
    void FadeChildren(FadeType _fadeType, float _fade, float _disEnd, float _duration)
    {
        switch (_fadeType)
        {
            case FadeType.Disappear:
                if (_fade <= _disEnd)
                {
                    for(int i = 0; i < _MyChildren.Count; i++)
                    {
                        _MyChildren[i].GetComponent<SpriteRenderer>().DOFade(_fade, _duration).SetEase(_BehaviorEase).OnComplete(() => gameObject.SetActive(false));
                    }
                }
                else
                {
                    for (int i = 0; i < _MyChildren.Count; i++)
                    {
                        _MyChildren[i].GetComponent<SpriteRenderer>().DOFade(_fade, _duration).SetEase(_BehaviorEase).OnComplete(() => gameObject.SetActive(true));
                    }
                }
                break;
            case FadeType.Appear:
                if (_fade >= _disEnd)
                {
                    for (int i = 0; i < _MyChildren.Count; i++)
                    {
                        _MyChildren[i].GetComponent<SpriteRenderer>().DOFade(_fade, _duration).SetEase(_BehaviorEase).OnComplete(() => gameObject.SetActive(true));
                    }
                    
                }
                else
                {
                    for (int i = 0; i < _MyChildren.Count; i++)
                    {
                        _MyChildren[i].GetComponent<SpriteRenderer>().DOFade(_fade, _duration).SetEase(_BehaviorEase).OnComplete(() => gameObject.SetActive(false));
                    }
                }
                break;
        }

    }

    #region CallsFromOtherScripts

    /// <summary>
    /// Makes this object a non-trigger before base.Awake runs. InitListener is skipped outside play
    /// mode, so editor-time calls neither move the pivot nor start tweens.
    /// </summary>
    public override void Awake()
    {
        _Type = TriggerObject.MyTriggerType.NoTrigger;
        _IsTrigger = false;
        base.Awake();
        if (Application.isPlaying) InitListener(_ListenerAction);
    }

    public override void Start()
    {
        base.Start();
    }
    #endregion

    public enum FadeType
    {
        Appear,
        Disappear
    }
}
