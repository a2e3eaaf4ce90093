using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeWarp : MonoBehaviour
{
    /// <summary>
    /// Seconds of unscaled time before the warp is forced back to normal through Invoke.
    /// </summary>
    public float duration = 1f;     // The length of time that the game will stay in a slowed state.
    public float startAmount = 0.5f;    // The initial amount of slow used for Time.timeScale.

    private float timeTarget;           // The target factor for time.
    private float timeCurrent;          // The current factor for time.
    private float timeCounter;          // A float to keep track of how long we have been in the current time factor.
    private float step;
    private float timeNormal = 1f;
    private bool isActive = false;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // If the colliding gameobject is the player and slow mode is not already active...
        if (coll.CompareTag("Player") && !isActive)
        {
            TimeReset();                    // ... ensure the time warp is reset to normal.
            timeTarget = timeNormal;
            // Drops time scale at once and lets the coroutine raise it again towards timeNormal.
            Time.timeScale = startAmount;
            timeCurrent = startAmount;
            isActive = true;
            StartCoroutine("TimeWarpCounter");
            // A backup reset, so time returns to normal even if the coroutine is stopped or
            // stalls.
            Invoke("TimeReset", duration);
        }
    }

    IEnumerator TimeWarpCounter()
    {
        while (timeCurrent <= timeTarget)
        {
            // Adds scaled deltaTime each frame; at startAmount 0.5 this reaches 1 in about 0.5
            // seconds of scaled time.
            Time.timeScale += (Time.deltaTime * 1);
            timeCurrent = Time.timeScale;

            yield return 0;
        }
        TimeReset();
        yield break;
    }

    private void TimeReset()
    {
        // Stopping all coroutines here also ends TimeWarpCounter when the reset comes from Invoke,
        // and cancelling the backup reset keeps an earlier one from ending a later warp.
        StopAllCoroutines();
        CancelInvoke("TimeReset");
        Time.timeScale = timeNormal;
        isActive = false;
    }
}
