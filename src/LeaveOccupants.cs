/*
 * A routine that removes the owner from the Occupants of a given building and then succeeds. It
 * fails if there is no target or the target has no Occupants.
 */
using UnityEngine;

public class LeaveOccupants : Routine {

	private GameObject building;
	
	public LeaveOccupants(Character _character, GameObject _target){
		routineOwner = _character;
		// The owner's target is set as soon as the routine is built, before it is started.
		routineOwner.pipData.pipTownData.targetObject = _target;
		building = _target;
	}
	
	public override void start(){
		base.start ();
		
		routineName = " :: Leaving the Building ";
		// The building is restored as the target because routines run earlier in a sequence may
		// have replaced it.
		routineOwner.pipData.pipTownData.targetObject = building;

	}
	
	public override void Act(){
		if (!routineOwner.pipData.pipTownData.targetObject) {
			Failure();
		}else{
			Occupants o = routineOwner.pipData.pipTownData.targetObject.GetComponent<Occupants>();
			if(!o){
				Failure();
			}else{
				
				o.DeleteOccupant(routineOwner);
				Succeed();
			}
		}
		
	}
	
	public override void Reset(){
		start ();
	}
	
	public override void End(){
		
	}
}
