/*
 * Switches the pillar's sprite to s_on when an object tagged Player enters its trigger. No code
 * here sets it back to s_off.
 */
using UnityEngine;

public class FinishPillar : MonoBehaviour
{

    public Sprite s_off;
    public Sprite s_on;

    public SpriteRenderer spriteR;

    void TurnOn()
    {
        spriteR.sprite = s_on;
    }


    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Player"))
        {
            TurnOn();
        }
    }
}
