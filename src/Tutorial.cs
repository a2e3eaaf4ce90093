/*
 * Runs tutorial prompts that freeze the game until the player performs the shown action. A trigger
 * reports a prompt type through ColliderTriggered, which shows its graphic, pauses sound effects
 * and sets the time scale to zero. Update then polls the local character each frame for that
 * action. Once the action is seen, time and sound resume, the prompt clears, and its graphic fades
 * out through its CanvasGroup or is simply hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour {

    public enum TutorialColl {
        None,
        Touch,
        Salto,
        Dash,
        SwitchDirection
    }

    private TutorialColl activeColl;

    public GameObject TouchGraphic;
    private bool TouchFinished;
    public GameObject  SaltoGraphic;
    private bool SaltoFinished;
    public GameObject DashGraphic;
    private bool DashFinished;
    public GameObject SwitchDirectionGraphic;
    private bool SwitchDirectionFinished;


    private CanvasGroup fadingGroup;

    void Awake() {
        TouchGraphic.SetActive(false);
        SaltoGraphic.SetActive(false);
        DashGraphic.SetActive(false);
        SwitchDirectionGraphic.SetActive(false);
    }

    /// <summary>
    /// A new call replaces any prompt still waiting, leaving the earlier graphic shown with nothing
    /// polling for it.
    /// </summary>
    public void ColliderTriggered (TutorialColl coll) {
        activeColl = coll;

        switch (coll) {
            case TutorialColl.None:
                break;
            case TutorialColl.Touch:
          
                EnableGraphic(TouchGraphic);
                SlowTime();
                break;
            case TutorialColl.Salto:

                EnableGraphic(SaltoGraphic);
                SlowTime();

                break;
            case TutorialColl.Dash:

                EnableGraphic(DashGraphic);
                SlowTime();

                break;
            case TutorialColl.SwitchDirection:
              
                EnableGraphic(SwitchDirectionGraphic);
                SlowTime();

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Update still runs at time scale zero, so the check can live here; a met action clears
    /// activeColl, so each prompt finishes once.
    /// </summary>
    void Update() {
        switch (activeColl) {
            case TutorialColl.None:
                break;
            case TutorialColl.Touch:
                if (GameManager.gameManager.localCharacter.IsTouched) {
                    TouchFinished = true;
                    DisableGraphic(TouchGraphic);
                }
                break;
            case TutorialColl.Salto:
                if (GameManager.gameManager.localCharacter.IsDoingSalto) {
                    SaltoFinished = true;
                    DisableGraphic(SaltoGraphic);
                }
                break;
            case TutorialColl.Dash:
                if (GameManager.gameManager.localCharacter.characterSpecial.IsOn) {
                    DashFinished = true;
                    DisableGraphic(DashGraphic);
                }
                break;
            case TutorialColl.SwitchDirection:
                // Counts as done only when the character faces exactly left.
                if (GameManager.gameManager.localCharacter.CharacterDirection == Vector2.left) {
                    SwitchDirectionFinished = true;
                    DisableGraphic(SwitchDirectionGraphic);
                }
                break;
            default:
                break;
        }
    }

    void SlowTime () {
        Singleton<AudioObject>.Instance.Audio.Pause_SFX();
        Time.timeScale = 0.0f;
    }

    void NormalTime () {
        Singleton<AudioObject>.Instance.Audio.Continue_SFX();
        Time.timeScale = 1.0f;
    }

    void DisableGraphic (GameObject graphic) {
        NormalTime();
        this.activeColl = TutorialColl.None;
        fadingGroup = graphic.GetComponent <CanvasGroup>();
        if (fadingGroup) {
            StartCoroutine("FadeOutCanvas");
        } else {
            graphic.SetActive(false);
        }
    }

    /// <summary>
    /// Time.deltaTime is already scaled normally here because NormalTime ran first; alpha drops by
    /// 5 per second, so a full fade takes about 0.2 s.
    /// </summary>
    IEnumerator FadeOutCanvas () {

        while (fadingGroup.alpha > 0.0f) {
            fadingGroup.alpha -= Time.deltaTime * 5.0f;
            yield return 0;
        }
        fadingGroup.gameObject.SetActive(false);
    }

    void EnableGraphic (GameObject graphic) {
        graphic.SetActive(true);
    }
}
