/*
 * Draws a one-second red debug ray from this object to the position of each collider that enters
 * its 2D trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class CircleAwareness : MonoBehaviour {

	public LayerMask mask = -1;

	List<Collision2D> collList = new List<Collision2D>();

	void OnTriggerEnter2D(Collider2D coll){
		DrawRay(coll.transform.position);
	}


	private void DrawRay(Vector3 _otherPosition){
		Debug.DrawRay(transform.position, _otherPosition - transform.position, Color.red, 1);
	}


}
