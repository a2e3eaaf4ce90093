/*
 * In edit mode only, keeps the TriggerObjectListener on this object pointing its _Pivot at this
 * object's position plus the serialized offset.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TriggerTargetModifier : MonoBehaviour
{
    // Keep a local reference of the trigger object listener.
    TriggerObjectListener _Listener;
    [SerializeField]
    Vector3 m_TargetPosition = new Vector3(1, 0, 2);
    public Vector3 targetPosition { get { return m_TargetPosition; } set { m_TargetPosition = value; } }


    public void Awake()
    {
        _Listener = transform.GetComponent<TriggerObjectListener>();
    }
    
    public virtual void Update()
    {       

        if (!Application.isPlaying)
        {            
            // An object at (3,0,0) with offset (1,0,2) gives pivot (4,0,2).
            _Listener._Pivot = (m_TargetPosition + this.transform.position);    
        }      
    }
}
