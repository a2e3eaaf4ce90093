/*
 * Particle and scale feedback for objects being shown or dragged. The scale routines are
 * coroutines and must be started with StartCoroutine. The Enable methods move or reparent shared
 * particle systems onto a target and play them, and DisableDragTrail returns the trail system to
 * this object.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class VisualJazz : MonoBehaviour {
	
	#region SETTINGS

	// Allow to manually set values
	public ParticleSystem dragTrailEffectSystem;
	private GameObject dragTrailEffectTarget;

	public ParticleSystem ShowFlower;
	private GameObject showflowerObject;
	private Transform homeParent;

	public ParticleSystem PlusSign;
	private GameObject plusSignObject;

	public ParticleSystem MinusSign;
	private GameObject minusSignObject;

	public ParticleSystem ShowEffect;
	private GameObject ShowEffectObject;

	private List<GameObject> PlusSignList = new List<GameObject>();

	#endregion


	// Local Variables
	float targetScaleUp = 1.5f;
	float scaleTime = 0.5f;
	Vector3 originalSize = new Vector3(1f,1f,1f);

	#region Transitions
	
    public IEnumerator scaleUp(GameObject targetObject){
    	// The scale-up always starts from originalSize, whatever the current scale is.
    	targetObject.transform.localScale = originalSize;
		float step = 0f;
		if(targetObject.transform.localScale.x>=targetScaleUp){
			targetObject.transform.localScale = originalSize * targetScaleUp;
			yield break;
		}

		while ( targetObject.transform.localScale.x < targetScaleUp ) {
		    step += Time.deltaTime;
			// Lerp clamps t, so after scaleTime (0.5 s) the scale reaches 1.5 and the loop ends.
			// For example, at 0.25 s, t is 0.5 and the scale is 1.25.
			targetObject.transform.localScale = Vector3.Lerp(originalSize, originalSize*targetScaleUp, step / scaleTime);
		    yield return 0;
		}
    }

	public IEnumerator scaleDown(GameObject targetObject){
		Vector3 curSize = targetObject.transform.localScale;

		float step = 0f;
		while(targetObject.transform.localScale!=originalSize){
			if(targetObject.transform.localScale.x<1f){
				targetObject.transform.localScale = originalSize;
			}
			step += Time.deltaTime;
			// t is the raw elapsed time, so shrinking takes about one second regardless of
			// scaleTime.
			targetObject.transform.localScale = Vector3.Lerp(curSize, originalSize, step);
		    yield return 0;
		}
		// Unity's vector comparison is approximate, so the loop can end slightly off; this line
		// sets the exact size.
		targetObject.transform.localScale = originalSize;
    }
	#endregion Transitions

	public void EnableShowEffect(GameObject targetObject){

		ShowEffect.Play ();
	}
	public void EnableShowFlower(GameObject targetObject){

		// There is one shared system, so a new call moves it away from the previous target.
		ShowFlower.transform.position = targetObject.transform.position;
		
		ShowFlower.Play();
	}

	// Trail the characters while dragging
	public void EnableDragTrail(GameObject targetObject){
		// Stored so DisableDragTrail can put the trail back under this object.
		homeParent = transform;
		dragTrailEffectTarget = targetObject;
		// Parenting the trail to the target makes it follow the target while dragged.
		dragTrailEffectSystem.transform.parent = targetObject.transform;
		dragTrailEffectSystem.transform.position = dragTrailEffectTarget.transform.position;
		dragTrailEffectSystem.Play();
	}
	public void DisableDragTrail(){
		dragTrailEffectSystem.Stop();
		dragTrailEffectSystem.transform.parent = homeParent;
	}

}
