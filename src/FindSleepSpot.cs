/*
 * A routine that replaces the owner's target object with the "Place_Sleep" place from its
 * Occupants component. It succeeds only when the new target carries that name.
 */
using UnityEngine;

public class FindSleepSpot : Routine {
	
	public FindSleepSpot(Character _character  ){
		routineOwner = _character;

	}
	
	public override void start(){
		base.start ();

		routineName = "Finding a place to sleep";

		if (!routineOwner.pipData.pipTownData.targetObject) {
			Failure();
		}
	}

	private void GetSleepPlace(){
		if (routineOwner.pipData.pipTownData.targetObject && routineOwner.pipData.pipTownData.targetObject.GetComponent<Occupants>()) {
			// Unlike the sit version, a missing Occupants component does not fail here. The
			// unchanged target is then judged by the name check in Act.
			routineOwner.pipData.pipTownData.targetObject =  routineOwner.pipData.pipTownData.targetObject.GetComponent<Occupants>().GetPlace("Place_Sleep");
		}
	}
	
	public override void Act(){
		GetSleepPlace ();
		if (routineOwner.pipData.pipTownData.targetObject == null || routineOwner.pipData.pipTownData.targetObject.name != "Place_Sleep") {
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
