/*
 * Computes a push away from nearby colliders. CounterVector reruns a neighbour query within
 * searchRadius and returns the negated sum of directions to those neighbours, each weighted by its
 * distance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Surroundings : MonoBehaviour {
    Collider2D coll;

    public Collider2D[] localsNeighbors;
    public float searchRadius;

    public Vector3 counterPressure;


    void Awake()
    {
        // Holds at most five neighbours; any further overlaps in range are ignored.
        localsNeighbors = new Collider2D[5];
        counterPressure = Vector3.zero;
        coll = GetComponent<Collider2D>();

    }

    public Vector3 CounterVector()
    {
        UpdateNeighbors();

        return counterPressure;

    }

    void UpdateNeighbors()
    {
        // Only the slots this query filled are summed; the rest may hold an earlier query's.
        int found = Physics2D.OverlapCircleNonAlloc(transform.position, searchRadius, localsNeighbors);

        Vector3 _counterDir = Vector3.zero;
        float _cutOff = 10;

        for (int i = 0; i < found; i++)
        {
            if (localsNeighbors[i])
            {
                Vector3 _dir = localsNeighbors[i].transform.position - transform.position;
                float _distance = Vector3.Distance(localsNeighbors[i].transform.position, transform.position);
                _distance = Mathf.Clamp(_distance, 0, _cutOff);
                // Weight grows with distance up to 10: a neighbour 5 units away at (5, 0) adds
                // (2.5, 0), half its offset, while one at 10 or more adds its full offset; a
                // collider at this position, such as its own, adds nothing.
                _counterDir += _dir * (_distance / _cutOff);
            }
        }
        counterPressure = -_counterDir
            ;
    }

    IEnumerator KeepNeighborsUpdated()
    {
        while (true)
        {
            UpdateNeighbors();
        }
    }
}
