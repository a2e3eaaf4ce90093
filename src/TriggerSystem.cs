using System.Collections;
using UnityEngine;

/// <summary>
/// Groups the switches of a level piece with what they drive: a UniversalTrigger below it sets off
/// every TriggerChild below it (TriggerSystemChild, Spawn_Hazard) and the switches that follow
/// other triggers.
/// </summary>
public class TriggerSystem : MonoBehaviour {

    private TriggerChild[] children;
    private UniversalTrigger[] triggers;

    IEnumerator Start() {
        children = GetComponentsInChildren<TriggerChild>();
        triggers = GetComponentsInChildren<UniversalTrigger>();
        // Waits a frame so every child has run its own Start (Spawn_Hazard fills its pool there)
        // before the starting states are applied.
        yield return null;
        for (int i = 0; i < children.Length; i++) {
            children[i].ResetObject();
        }
    }

    public void Triggered() {
        for (int i = 0; i < children.Length; i++) {
            children[i].Triggered();
        }
        for (int i = 0; i < triggers.Length; i++) {
            triggers[i].Triggered();
        }
    }
}
