/*
 * Ends the tutorial with a scripted lightning strike the first time the player enters this
 * trigger. It freezes the player's flight and control and logs tutorial step 6. A timed coroutine
 * then flashes the storm, plays the electrocuted animation, starts the end-game routine, queues
 * _nextLevel as a Pickup quest and finally loads the game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics.Experimental;

public class TutorialLevelEndTrigger : MonoBehaviour
{
    bool _hasBeenTriggered;

    public LevelData _nextLevel;

    public ParticleSystem _lightning;

    public ParticleSystem _Smoke;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(!_hasBeenTriggered && collision.CompareTag("Player"))
        {
            GameManager.gameManager.localCharacter.SetFlightState(FlightControlled.Flight_States.DisabledKeepVelocity);
            GameManager.gameManager.localCharacter.DisableControl = true;
            // Set before the coroutine starts, so further contacts during the sequence are
            // ignored.
            _hasBeenTriggered = true;
            AnalyticsEvent.TutorialStep(6, "Hit by lightning");
            StartCoroutine(TutorialEndSequence());
        }
    }

    IEnumerator TutorialEndSequence()
    {
        // Only x changes, which places the strike above the player while the effect keeps its own
        // height.
        _lightning.transform.position = new Vector3(GameManager.gameManager.localCharacter.transform.position.x, _lightning.transform.position.y, _lightning.transform.position.z);
        GameManager.gameManager.thunderStorm.SetLightningFlash();       
        _lightning.Play();

        yield return new WaitForSeconds(.25f);

        GameManager.gameManager.thunderStorm.SetLightningFlash();
        GameManager.gameManager.localCharacter.flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.electrocuted, 0);

        yield return new WaitForSeconds(.1f);

        GameManager.gameManager.thunderStorm.SetLightningFlash();

        GameManager.gameManager.StartEndGameRoutine();
        PersistantData.QuestTypeToPlay = QuestType.Pickup;
        PersistantData.LevelDataToPlay = _nextLevel;
        // After the 2-second white overlay, the color restored to every material is the one read
        // from the first material.
        var _mat = GameManager.gameManager.localCharacter.Model.GetComponentInChildren<Renderer>().materials;
        var _oldColor = _mat[0].GetColor("_OverlayColor");
        for (int i = 0; i < _mat.Length; i++)
        {
            _mat[i].SetColor("_OverlayColor", Color.white);
        }


        yield return new WaitForSeconds(2);

        GameManager.gameManager.thunderStorm.SetLightningFlash();
        _Smoke.Play();
        for (int i = 0; i < _mat.Length; i++)
        {
            _mat[i].SetColor("_OverlayColor", _oldColor);
        }
        yield return new WaitForSeconds(2);
       
        GameManager.gameManager.thunderStorm.DisableStorm();
        Globals.GameGlobals._camSceneController._transitionFX.TransitionExit();
        Globals.GameGlobals._loadScene.LoadGameScene();
    }
}
