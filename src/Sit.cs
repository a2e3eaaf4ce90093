/*
 * A routine that sits the owner for a set time at a target within 1 unit. It signals the owner
 * through SendMessage and succeeds once enough deltaTime has built up.
 */
using UnityEngine;

public class Sit : Routine {

	private float counter;
	private float timeTosit = 5;

	public Sit(Character _character, float sitTime ){
		timeTosit = sitTime;
		routineOwner = _character;

	}
	
	public override void start(){
		base.start ();

		routineName = " Sitting ";
		counter = 0;

		// With no target, or a target 1 unit or more away, the routine fails and sends IsSitting
		// false. When it is close enough, it sends IsSitting true and IsFlying false and shows the
		// Wait icon.
		if (!routineOwner.pipData.pipTownData.targetObject) {
			Failure();
			routineOwner.SendMessage("IsSitting", false);
		}else if (routineOwner.pipData.pipTownData.targetObject) {
				
			float distance = Vector3.Distance(routineOwner.pipData.pipTownData.targetObject.transform.position, routineOwner.transform.position);
			if(Mathf.Abs(distance) < 1){
					routineOwner.SendMessage("IsSitting", true);
					routineOwner.SendMessage("IsFlying", false);
					routineIcon = RoutineIcon.Wait;

						}else {
						Failure();
						routineOwner.SendMessage("IsSitting", false);
						}
			}else{
				Failure();
			}

	}
	
	public override void Act(){
	
		if (IsRunning ()) {
			// The counter adds Time.deltaTime on each Act. Example: with sitTime 5 and a delta of
			// 0.02, the routine succeeds on the 250th call.
			counter += Time.deltaTime;
			if(counter >= timeTosit){
			Succeed();
			}

		}
	}

	public override void Reset(){
		start ();
	}

	public override void End(){
		// Ending always clears the sitting state, whether the routine succeeded or failed.
		routineOwner.SendMessage ("IsSitting", false);
	}
}
