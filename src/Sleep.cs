/*
 * A routine that resolves inside start: without a target it fails and sends IsSleeping false,
 * otherwise it sends IsSleeping true and succeeds at once. End sends IsSleeping false.
 */
using UnityEngine;

public class Sleep : Routine {
	
	public Sleep(Character _character){
		routineOwner = _character;
	}
	
	public override void start(){
		base.start ();

		routineName = " Sleeping ";
		if (!routineOwner.pipData.pipTownData.targetObject) {
			Failure();
			routineOwner.SendMessage("IsSleeping", false);
		}else{
			routineOwner.SendMessage("IsSleeping", true);
			Succeed();
		}


	}
	
	public override void Act(){
		if (IsRunning()) {

		}

	}
	
	public override void Reset(){
		start ();
	}
	
	public override void End(){
		routineOwner.SendMessage ("IsSleeping", false);
	}
}
