/*
 * A routine that asks the owner's CharacterMovement to move to a point. It succeeds once that
 * component reports MoveDone.
 */
using UnityEngine;

public class MoveTo : Routine {
	
	private Vector3 targetDestination;
	private bool useCustomDestination;

	public MoveTo(Character character, Vector3 destination){
		routineOwner = character;
 		targetDestination = destination;
		useCustomDestination = true;
	}

	/// <summary>
	/// Without a destination, start uses the target object's position at that moment. If there is
	/// no target, targetDestination stays at its default of (0, 0, 0).
	/// </summary>
	public MoveTo(Character character){
		routineOwner = character;

	}

	public MoveTo(Character character, GameObject destination){
		routineOwner = character;
		routineOwner.pipData.pipTownData.targetObject = destination;
		// The position is taken at construction, so a target that moves afterwards is not
		// followed. The owner's target is also set immediately.
		targetDestination = destination.transform.position;
		useCustomDestination = true;
	}
	
	public override void start(){
		base.start ();

		routineName = " :: Going somewhere ";
		if (!useCustomDestination && routineOwner.pipData.pipTownData.targetObject) {
			targetDestination = routineOwner.pipData.pipTownData.targetObject.transform.position;
		}
		StartMove (targetDestination);
	}

	public override void Act(){

		// Arrival is checked only while running. Succeed changes the state, so later Act calls do
		// nothing.
		if(routineState == RoutineState.Running){
			if(IsAtDestination()){
				Succeed();
			}
		}
	}

	private void StartMove(Vector3 position){
		routineOwner.GetComponent<CharacterMovement>().StartMoveTo(position);
	}

	public override void Reset(){
		start ();
	}

	public override void End(){
	}

	private bool IsAtDestination(){
		return routineOwner.GetComponent<CharacterMovement>().MoveDone;
	}
}
