/*
 * A routine that succeeds once the owner is within 1 unit of the target object that was captured
 * at construction. It fails at start if that target was missing.
 */
using UnityEngine;

public class IsAtDestination : Routine {

	private GameObject targetObject;
	private float graceDistane = 1;

	public IsAtDestination(Character _character){
		routineOwner = _character;
		// The target is read once, here. Later changes to pipTownData.targetObject are not seen by
		// this routine.
		targetObject = routineOwner.pipData.pipTownData.targetObject;
	}

	public override void start(){
		 base.start ();
		routineName = " Are we at location?";
		if (!targetObject) {
			Failure();
		}

	}

	public override void Act(){

		// While running, the routine waits until it is in range. In the Idle state it succeeds at
		// once without measuring.
		if (routineState == RoutineState.Running) {
			if(!isAtDestination()){
		
				return;
			}
			Succeed();
		}else if(routineState == RoutineState.Failure){
			Failure();
		}else if(routineState == RoutineState.Idle) {
			Succeed();
	}


	}

	private bool isAtDestination(){
		float distance = Vector3.Distance (routineOwner.transform.position, targetObject.transform.position);
		// A distance of exactly 1 still counts as arrived.
		if (distance > graceDistane) {
			return false;
			

		}else{

			return true;}
	}
	
	public override void Reset(){
	}
	
	public override void End(){

	}

}
