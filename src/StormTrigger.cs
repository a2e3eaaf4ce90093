/*
 * Changes the game's thunderstorm the first time a Player-tagged collider enters this trigger,
 * raising it when SetOn is set and optionally telling it to ignore lighting, or lowering it
 * otherwise.
 */
using UnityEngine;

public class StormTrigger : MonoBehaviour {

    public bool IgnoreLighting;
    public bool SetOn = true;
    private bool _isTriggered;

	void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && !_isTriggered)
        {
            _isTriggered = true;
            if (SetOn)
            {
                if (IgnoreLighting)
                {
                    GameManager.gameManager.thunderStorm.ignoreLighting = true;
                }
                GameManager.gameManager.thunderStorm.IncreaseStorm(true);
            }
            else
                GameManager.gameManager.thunderStorm.DecreaseStorm(true);

        }
    }

}
