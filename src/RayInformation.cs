/*
 * A serializable record of one 2D ray, holding its start, direction, length and layer mask
 * together with its latest hit. CastRay refreshes the hit. HasImpact, ImpactDistance and
 * GetInverseDistancePercentage read the hit and, through HasImpact, update hitCollider and hasHit.
 */
using UnityEngine;

[System.Serializable]
public class RayInformation {

	public Vector3 startPosition ;
	public  Vector2 direction;
	public RaycastHit2D  raycastHit  ;
	public float distance ;
	public Collider2D hitCollider;
	public  LayerMask layermast;
	public bool hasHit;
	private float _offset = 0.3f;

	public void CastRay(Vector3 startpos, bool DEBUGLINE = false){
		startPosition = startpos;
		raycastHit = Physics2D.Raycast (startpos, direction, distance, layermast.value);
		if (DEBUGLINE) {
			if(raycastHit.collider != null){
				// The full ray length is drawn for a single frame-length span, red when something
				// was hit and green when nothing was.
				Debug.DrawLine (startpos, startpos + (Vector3)(direction * distance), Color.red, 0.05f);
			}else{
				
				Debug.DrawLine (startpos, startpos + (Vector3)(direction * distance), Color.green, 0.05f);}
		}
	}

	public bool HasImpact(){
		if (raycastHit.collider != null) {
			hitCollider = raycastHit.collider;
			hasHit = true;
			return true;
		}else {hitCollider = null;
			hasHit = false;
			return false;}
	} 

	public float ImpactDistance(){
		if (!HasImpact ()) {
			// A miss returns 0, the same value as a hit at zero distance.
			return 0; 
			}
		return raycastHit.distance;

	}

	public float GetInverseDistancePercentage(){
		if (!HasImpact ()) {
			return 1; 
		}
		// Example: length 10 with a hit at 4 gives 0.3 + 6 / 10 = 0.9. Hits range from 0.3 at full
		// length to 1.3 at the origin, and a miss returns 1.
		return _offset + (distance - raycastHit.distance) / distance;
	}



}
