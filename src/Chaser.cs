/*
 * While a Player-tagged collider stays in its trigger, moves this body along the line from the
 * player toward itself, faster the farther apart they are.
 */
using UnityEngine;

public class Chaser : MonoBehaviour {


    Vector2 differenceInPos;
    Rigidbody2D rb2d;
    public float moveSpeed = 1.0f;

    // Use this for initialization
    void Start () {
        rb2d = GetComponent<Rigidbody2D>();

    }

    void OnTriggerStay2D(Collider2D collision)
    {

        if (collision.CompareTag("Player"))
        {
            differenceInPos = (transform.position - collision.transform.position);

            rb2d.MovePosition((Vector2)transform.position + (differenceInPos * moveSpeed * Time.deltaTime));
        }
    }
}
