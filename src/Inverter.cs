/*
 * Wraps one routine and reports the opposite result: the child's failure makes this routine
 * succeed, and the child's success makes it fail.
 */
using UnityEngine;

public class Inverter : Routine {


	Routine currentRoutine;

	public Inverter(Character _character, Routine _routine){
		routineOwner = _character;
		currentRoutine = _routine;
	}
	
	public override void start(){
		base.start ();

		currentRoutine.start ();

		routineName = " Changing opinions about " + currentRoutine.routineName;
	}
	
	public override void Act(){
		
		// The child's result is checked in the same tick in which it acts, so a child that
		// finishes here flips this routine at once.
		if (currentRoutine.IsRunning () ) {
			currentRoutine.Act ();
		}
		
		if (currentRoutine.IsFailure () ) {
			Succeed();
		}else if (currentRoutine.IsSuccess() ) {
			Failure();
		} 
	}
	
	/// <summary>
	/// Reset leaves the child and its state untouched.
	/// </summary>
	public override void Reset(){
	}
	
	public override void End(){

		currentRoutine.End();
	}
}
