/*
 * Ends the level once the player has stayed in this trigger long enough. Entering or leaving
 * resets the timer, and staying adds to it. When the timer reaches the limit, the local character
 * is put into the flightFinished state and the first-run flag is saved, once only.
 */
using UnityEngine;

public class FirstLevelEnd : MonoBehaviour
{
    //after set time, completes level
    public float TimeBeforeTriggered = 2;

    float _t;

    //playerthere
    bool _playerIsInTrigger;

    bool _exitTriggered;

    public ParticleSystem _ps;
    ParticleSystem.EmissionModule _psEmission;

    void Awake()
    {
        if (_ps != null)
        {
            _psEmission = _ps.emission;
        }
        // This replaces whatever value the Inspector set with 0.25 seconds.
        TimeBeforeTriggered = 0.25f;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            _t = 0;
            _playerIsInTrigger = true;
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        // _exitTriggered keeps the finish and the save from repeating on later frames while the
        // player stays inside.
        if (_playerIsInTrigger && collision.CompareTag("Player") && !_exitTriggered)
        {
            _t += Time.deltaTime;
            if (_t >= TimeBeforeTriggered)
            {
                GameManager.gameManager.localCharacter.SetFlightState(FlightControlled.Flight_States.flightFinished);
                _exitTriggered = true;
                SaveFirstRun();
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            _t = 0;
            _playerIsInTrigger = false;
        }
    }

    /// <summary>
    /// The flag is cleared in memory and also written as false under the FirstTimeRun tag in the
    /// save file through ES2.
    /// </summary>
    void SaveFirstRun()
    {
        PersistantData.isFirstPlay = false;
        string filePath = SaveLoad.GetPath() + "?tag=FirstTimeRun";
        ES2.Save(false, filePath);
    }
}
