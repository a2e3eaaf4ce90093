/*
 * Widens a CircleCollider2D to ActiveRadius for a timed period and grows a radius icon with
 * DOTween, then restores both. A coroutine adds frame time to magnetTimer and calls DisableMagnet
 * when it reaches MagnetDuration.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PowerupMagnet : MonoBehaviour {

    private float radiusIconSize = 1;

    public float ActiveRadius = 10;
    public float MagnetDuration = 6f;

    private float magnetTimer;
    private bool MagnetOn;
    public GameObject RadiusIcon;
    private float baseDuration;

    private CircleCollider2D coll;
    private float baseRadius = 1.5f;

    void Start(){

        coll = GetComponent<CircleCollider2D> ();
        // The collider's editor radius becomes the resting size, and the icon's x scale its size
        // per unit of radius.
        baseRadius = coll.radius;

        radiusIconSize = RadiusIcon.transform.localScale.x;
        baseDuration = MagnetDuration;
        DisableMagnet ();

    }

    public void StartCustomMagnetTimer (float _duration){
        // The normal duration is saved so DisableMagnet can put it back after a custom run; a run
        // already on keeps the one saved before it.
        if (!MagnetOn) {
            baseDuration = MagnetDuration;
        }
        MagnetDuration = _duration;
        magnetTimer = 0;
        EnableMagnet ();
        StopCoroutine ("MagnetTimer");
        StartCoroutine ("MagnetTimer");
    }

    public void StartMagnet (){
        // An active run is extended by resetting the timer alone, since the running coroutine
        // keeps reading magnetTimer.
        magnetTimer = 0;
        if(!MagnetOn){
            EnableMagnet ();
            StartCoroutine ("MagnetTimer");
        }
    }

    IEnumerator MagnetTimer (){
        while(magnetTimer < MagnetDuration){
            magnetTimer += Time.deltaTime;
			yield return 0; 
		} 

		DisableMagnet ();
    } 

    public void EnableMagnet (){
        MagnetOn = true;
        coll.radius = ActiveRadius;
        RadiusIcon.SetActive (true);
        RadiusIcon.transform.DOScale (radiusIconSize * ActiveRadius, 0.5f);
    }

    public void DisableMagnet (){
        StopCoroutine ("MagnetTimer");
        MagnetOn = false;
        coll.radius = baseRadius;
        magnetTimer = 0;

        // The icon shrinks to zero over 0.5 seconds; DisableGraphic then hides it only if the
        // magnet was not turned on again meanwhile.
        Invoke ("DisableGraphic", 0.5f);
        RadiusIcon.transform.DOScale (0, 0.5f);
        
        MagnetDuration = baseDuration; //MagnetDuration has been altered by user; make sure we set it back;
    }

    void DisableGraphic (){
        if (!MagnetOn) {
            RadiusIcon.transform.localScale = new Vector3 (baseRadius, baseRadius, baseRadius) * ActiveRadius;
            RadiusIcon.SetActive (false);
        }
    }

}
