/*
 * A routine that replaces the owner's target object with the "Place_Sit" place from that target's
 * Occupants component. It succeeds only when the resulting target is named "Place_Sit".
 */
using UnityEngine;

public class FindSitSpot : Routine {
	
	public FindSitSpot(Character _character  ){
		routineOwner = _character;
		
	}
	
	public override void start(){
		base.start ();
		
		routineName = "Finding a place to sit";
		
		// With no target at start, the routine fails before Act does any lookup.
		if (!routineOwner.pipData.pipTownData.targetObject) {
			Failure();
		}
	}
	
	private void GetSitPlace(){
		if (routineOwner.pipData.pipTownData.targetObject && routineOwner.pipData.pipTownData.targetObject.GetComponent<Occupants>()) {
			// The result overwrites the target, so a later Act would search for Occupants on the
			// sit place itself.
			routineOwner.pipData.pipTownData.targetObject =  routineOwner.pipData.pipTownData.targetObject.GetComponent<Occupants>().GetPlace("Place_Sit");
		}else{
			Failure();		}
	}
	
	public override void Act(){
		GetSitPlace ();
		if (routineOwner.pipData.pipTownData.targetObject == null || routineOwner.pipData.pipTownData.targetObject.name != "Place_Sit") {
			Failure();
		}else{
			Succeed();
		}
		
	}
	
	public override void Reset(){
		start ();
	}
	
	public override void End(){
		
	}
}
