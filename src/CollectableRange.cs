/*
 * Hides every object in CollectablesInRange each time this component is enabled, and shows them
 * all when a Player-tagged collider enters its trigger.
 */
using UnityEngine;

public class CollectableRange : MonoBehaviour
{
    public GameObject[] CollectablesInRange;
    // Use this for initialization
    void OnEnable () {
        for (int i = 0; i < CollectablesInRange.Length; i++)
        { 
            CollectablesInRange[i].SetActive(false);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Player") && !coll.CompareTag("FX_Dust"))
        {
            // They stay shown until the component is next enabled.
            EnableRange();
        }
    }

    void EnableRange()
    {
        for (int i = 0; i < CollectablesInRange.Length; i++)
        {
            CollectablesInRange[i].SetActive(true);
        }
    }
}
