/*
 * Squashes and stretches a sprite each frame from the y of the unit velocity: scale becomes
 * (1−y/4, 1+y/4), so rising straight up gives 0.75 wide by 1.25 tall.
 */
using UnityEngine;

public class Dynamic_Deformer : MonoBehaviour {

	private FlightControlled flightControlled;

	private Vector2 currentScale = Vector2.zero;
	private Vector2 newScale = Vector2.one;
	public GameObject SpriteToDeform;

	void Awake(){
		flightControlled = GetComponent<FlightControlled>();
		currentScale = new Vector2 (1, 1);
	}

	void OnCollisionEnter2D(Collision2D coll) {
	}

	void Update () {
		float scaleAmount = flightControlled.RB2d.velocity.normalized.y / 4;
		newScale.y = 1f + scaleAmount;
		newScale.x = 1f - scaleAmount;
		SpriteToDeform.transform.localScale = newScale;
	}
}
