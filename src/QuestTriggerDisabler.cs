/*
 * Deactivates its own GameObject as soon as any 3D collider enters its trigger.
 */
using UnityEngine;

public class QuestTriggerDisabler : MonoBehaviour
{
    protected void OnTriggerEnter(Collider other)
    {
        this.gameObject.SetActive(false);
    }
}
