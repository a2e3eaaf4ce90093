/*
 * A pressable switch for a parent TriggerSystem: a flying player entering it triggers the system,
 * and the switch shows its used state. While unused it pulses its sprite. Once used it fades out
 * and, with ResetAfterTime, recharges over TimedReset seconds before re-enabling and, if asked,
 * triggering the system again. Switches flagged IsTriggedByOtherTriggers also flip state when
 * their Triggered method is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class UniversalTrigger : MonoBehaviour {

    private TriggerSystem triggersystem;
    private bool IsTriggered;
    public SpriteRenderer childGraphic;
    private Vector3 startGraphicScale;

    [Header("Reset Options")]
    public bool ResetAfterTime;
    public float TimedReset;
    public bool ResetChildrenAfterReset;
    public bool IsTriggedByOtherTriggers;
    public SpriteRenderer RechargeGraphic;

    //debugger
    private float timeCounter;


    // Use this for initialization
    void Start() {
        if (!childGraphic) {
            childGraphic = GetComponentInChildren<SpriteRenderer>();
        }
        // Scale recorded once, so every re-enable restarts the pulse from the same size.
        startGraphicScale = childGraphic.transform.localScale;
        triggersystem = GetComponentInParent<TriggerSystem>();
        ResetObject();
    }

    public void ResetObject() {
        IsTriggered = false;
        childGraphic.DOKill();
        childGraphic.DOFade(1, 0.5f);
        childGraphic.transform.DOKill();
        childGraphic.transform.localScale = startGraphicScale;
        childGraphic.transform.DOScale(1.1f, 1.0f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutBack);

        if (RechargeGraphic != null) {
            RechargeGraphic.gameObject.SetActive(false);
            RechargeGraphic.material.SetFloat("_Cutoff", 0.005f);
        }
    }

    private void OnTriggerEnter2D(Collider2D Col) {
        if (!IsTriggered && Col.CompareTag("Player") && GameManager.gameManager.localCharacter.flightState == FlightControlled.Flight_States.flight) {
            triggersystem.Triggered();
            // A switch that follows other triggers has just been disabled by the system's call.
            if (!IsTriggered) {
                SetDisabledState();
            }
        }
    }

    private void SetEnabledState() {
        IsTriggered = false;
        Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.Switch_Reactivate);
        childGraphic.DOKill();
        childGraphic.transform.DOKill();
        childGraphic.transform.localScale = startGraphicScale;
        if (childGraphic) {
            childGraphic.DOFade(1, 0.5f);
            childGraphic.transform.DOScale(1.1f, 1.0f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutBack);
        }
    }

    private void SetDisabledState() {
        IsTriggered = true;
        Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.Switch_ButtonPress);
        childGraphic.DOKill();
        childGraphic.transform.DOKill();

        if (ResetAfterTime) {
            // Faded at once; the recharge coroutine then brings it back up to 0.75 alpha over the
            // recharge time.
            childGraphic.DOFade(0, 0.001f);
            StartCoroutine(RechargeTrigger());

        } else {
            childGraphic.DOFade(0, 0.01f);
        }
    }

    public void Triggered() {
        // Ignored unless IsTriggedByOtherTriggers is set; otherwise it toggles between the used
        // and unused states.
        if (!IsTriggedByOtherTriggers) {
            return;
        }
        if (IsTriggered) {
            SetEnabledState();
        } else {
            SetDisabledState();
        }
    }

    IEnumerator RechargeTrigger () {

        float cutoffValue = 0.005f;
        timeCounter = 0;
        if (RechargeGraphic != null) {
            RechargeGraphic.gameObject.SetActive(true);
            RechargeGraphic.material.SetFloat("_Cutoff", 0.95f);
        }


        if (ResetAfterTime && childGraphic) {
            childGraphic.DOKill(true);
            childGraphic.DOFade(0.75f, TimedReset).SetEase(Ease.InOutBack);
        }

        // Progress runs from 0.005 to 0.995 and the shader cutoff gets its complement, so the
        // cutoff falls from 0.995 toward 0.005. Example: with TimedReset 2, after 1 s the cutoff
        // is 0.5.
        while (timeCounter <= TimedReset) {
            timeCounter += Time.deltaTime;
            // A TimedReset of zero gives an infinite ratio, which the clamp holds at 0.995, and
            // the loop ends after one frame.
            cutoffValue = (1 / TimedReset) * timeCounter;
            cutoffValue = Mathf.Clamp(cutoffValue, 0.005f, 0.995f);
            if (ResetChildrenAfterReset && RechargeGraphic != null) {
                RechargeGraphic.material.SetFloat("_Cutoff", (1.0f - cutoffValue));
            }

            yield return null;
        }

        if (RechargeGraphic != null) {
            RechargeGraphic.gameObject.SetActive(false);
        }

        SetEnabledState();
        // Runs after SetEnabledState, so IsTriggered is already false when the system is triggered
        // again.
        if (ResetChildrenAfterReset) {
            triggersystem.Triggered();
        }

        yield break;
    }
}
