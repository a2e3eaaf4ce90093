/*
 * Each physics step casts rays from this object to sense nearby colliders and passes the results
 * to the FlightControlled component on the same object. FixedUpdate calls GetRays, GetDistances
 * and GetClosest in that order. GetRays refreshes the eight RayInformation casts and four separate
 * axis raycasts. GetDistances turns the axis hits into 0-to-1 strengths and a wall direction.
 * GetClosest finds the nearest list hit and the weakest axis strength. The results go into
 * FlightControlled fields: ground distance, wall angle, tunnel flag, wall distance and nearest
 * ray. Other code can read the ray list through GetRaysInformation.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationAnticipation : MonoBehaviour {

	public float RayDistance = 10;
	public float RayDistanceDown = 20;
	/// <summary>
	/// A LayerMask of -1 has every bit set, so by default the rays can hit colliders on every
	/// layer.
	/// </summary>
	public LayerMask mask = -1;

	private RaycastHit2D HitUp;
	/// <summary>
	/// Each strength is (range - hit distance) / range, so a hit near the origin gives a value near
	/// 1 and no counted hit gives 0.
	/// </summary>
	private float UpStength;

	private RaycastHit2D HitRight;
	private float RightStength;

	private RaycastHit2D HitDown;
	private float DownStength;

	private RaycastHit2D HitLeft;
	private float LeftStength;

	private Vector2 DirectionVector = Vector2.zero;
	private float ClosestDistance = 1;

	private bool InTunnel;

	private FlightControlled flightControl;

	private List<RayInformation> rayInformation = new List<RayInformation> ();
	/// <summary>
	/// -1 means no ray in rayInformation hit anything during the last GetClosest.
	/// </summary>
	private int closestRayInfoIndex = -1;

	public List<RayInformation> GetRaysInformation(){
		return rayInformation;
	}

	void Start () {
		flightControl = GetComponent<FlightControlled> ();
		// Up, left and right list rays reach 1.5 times RayDistance, the diagonal rays reach
		// RayDistance and the down ray reaches RayDistanceDown. These lengths differ from the axis
		// raycasts in GetRays.
		SetupRayInformation (Vector2.up, RayDistance * 1.5f);
		SetupRayInformation (new Vector2(1, 1), RayDistance );
		SetupRayInformation (Vector2.right, RayDistance *1.5f);
		SetupRayInformation (new Vector2 (-1, 1), RayDistance);
		SetupRayInformation (Vector2.left, RayDistance * 1.5f);
		SetupRayInformation (new Vector2 (-1, -1 ), RayDistance);
		SetupRayInformation (new Vector2(1,-1), RayDistance );
		SetupRayInformation (Vector2.down, RayDistanceDown);

	}

	void SetupRayInformation(Vector2 _direction, float _distance){
		RayInformation info = new RayInformation ();
		info.direction = _direction;
		info.distance = _distance;
		info.layermast = mask;
		// The first cast happens when the ray is set up, so the list already holds hit data before
		// the first FixedUpdate.
		info.CastRay (transform.position, true);
		rayInformation.Add (info);
	
	}

	void GetRays(){
		for (int i = 0; i < rayInformation.Count; i++) {
			rayInformation[i].CastRay(transform.position, true);
		}
		// These axis casts feed only the strength fields and use plain RayDistance, unlike the
		// longer list rays.
		HitUp = Physics2D.Raycast (transform.position, Vector2.up, RayDistance, mask.value);
		HitRight = Physics2D.Raycast (transform.position, Vector2.right, RayDistance, mask.value);
		HitDown = Physics2D.Raycast (transform.position, Vector2.down, RayDistanceDown, mask.value);
		HitLeft = Physics2D.Raycast (transform.position, Vector2.left, RayDistance, mask.value);
	}

	void GetDistances(){
		UpStength = 0;
		RightStength = 0;
		DownStength = 0;
		LeftStength = 0;
		// The strengths, the wall vector and the tunnel flag are cleared every step, so values
		// from the last step never carry over.
		flightControl.WallHitVector = Vector2.zero;
		InTunnel = false;
		if (HitDown.collider != null && !HitDown.collider.CompareTag("Obstacle")) {
			// Example: with RayDistanceDown 20 and a ground hit at 5, the strength is (20 - 5) /
			// 20 = 0.75.
			DownStength = (RayDistanceDown - HitDown.distance) / RayDistanceDown;
		}
		if(HitLeft.collider != null && !HitLeft.collider.CompareTag("Obstacle")){
			LeftStength = (RayDistance - HitLeft.distance) / RayDistance;
			flightControl.WallHitVector.x = -1;
		}
		if (HitUp.collider != null && !HitUp.collider.CompareTag("Obstacle")) {
			UpStength = (RayDistance - HitUp.distance) / RayDistance;
			flightControl.WallHitVector.y = 1;

			// The tunnel flag needs a counted hit above and any collider below, including one
			// tagged Obstacle.
			if(HitDown.collider != null){
				InTunnel = true;
			}
		}
		if (HitRight.collider != null && !HitRight.collider.CompareTag("Obstacle")) {
			RightStength = (RayDistance - HitRight.distance) / RayDistance;
			// When both sides hit, this overwrites the -1 set for the left side, so x ends as 1
			// before scaling.
			flightControl.WallHitVector.x = 1;
		}
	}

	void GetClosest(){

		closestRayInfoIndex = -1;
		float min = 999.0f;
		for (int i = 0; i < rayInformation.Count; i++) {
			if(rayInformation[i].direction == Vector2.down){
				// The down ray is handed over every step, whether it hit or not.
				flightControl.rayInfoBottom = rayInformation[i];
			}
			// HasImpact also refreshes hitCollider and hasHit on each ray as a side effect.
			if(rayInformation[i].HasImpact() &&  rayInformation[i].raycastHit.distance  < min){
				min = rayInformation[i].raycastHit.distance;
				closestRayInfoIndex = i;
			}
		}

		ClosestDistance = 1;
		// The loop starts at 1 and keeps the smallest positive strength. Example: Up 0.2 and Right
		// 0.6 give ClosestDistance 0.2 with DirectionVector up. DirectionVector is not reset, so
		// it keeps its last value when nothing hits.
		if (UpStength >0 && UpStength < ClosestDistance) {
			ClosestDistance = UpStength;
			DirectionVector = Vector2.up;
		}
		if (RightStength >0 && RightStength < ClosestDistance) {
			ClosestDistance = RightStength;
			DirectionVector = Vector2.right;
		}
		if (DownStength >0 && DownStength < ClosestDistance) {
			ClosestDistance = DownStength;
			DirectionVector = Vector2.down;
		}
		if (LeftStength >0 && LeftStength < ClosestDistance) {
			ClosestDistance = LeftStength;
			DirectionVector = Vector2.left;
		}
		
		// Both side scales apply when both sides hit. Example: Left 0.5 and Right 0.4 give x = 1 ×
		// 0.5 × 0.4 = 0.2.
		if (LeftStength >0){
			flightControl.WallHitVector.x *= LeftStength;
		}
		if(RightStength > 0){
			flightControl.WallHitVector.x *= RightStength;
		}
		if (UpStength >0){
			flightControl.WallHitVector.y *= UpStength;
		}
	}

	void FixedUpdate () {

		GetRays ();
		GetDistances ();
		GetClosest ();

	
		flightControl.GroundDistance = DownStength;

		if (ClosestDistance < 1) {
			// The direction is mapped onto a 0-to-1 angle: up gives (90 - 90 + 180) / 360 = 0.5,
			// right 0.25, down 0 and left 0.75.
			flightControl.WallAngle = (Mathf.Atan2 (DirectionVector.y, DirectionVector.x) * Mathf.Rad2Deg - 90 +180 ) / 360 ;
			flightControl.InTunnel = InTunnel;
			// Adding 0.7 means any strength of 0.3 or more is clamped to 1. Example: 0.2 becomes
			// 0.9.
			flightControl.WallDistance = Mathf.Clamp(ClosestDistance + 0.7f, 0, 1);
			}

		if (closestRayInfoIndex > -1) {
			flightControl.rayInfo = rayInformation[closestRayInfoIndex] ;}
				else{
			flightControl.rayInfo = null;
				}
	}
}
