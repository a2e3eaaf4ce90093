/*
 * Tries child routines in order, starting each one only after the previous one fails. It succeeds
 * on the first child success and fails after the last child fails.
 */
using UnityEngine;
using System.Collections.Generic;

public class Selector : Routine {

	private List<Routine> localRoutines  = new List<Routine>();
	private Routine currentRoutine;
	private int currentRoutineNr;

	public Selector(Character _character, List<Routine> _routines){
		routineOwner = _character;
		localRoutines = _routines;
	}

	public override void start(){
		base.start ();
		currentRoutineNr = 0;

		currentRoutine = null;

		// An empty list fails at start.
		if (localRoutines.Count == 0) {
			Failure ();
		}
	}

	public override void Act(){

		// The first child is started lazily on the first Act, not in start.
		if (currentRoutine == null) {
			GoToNextRoutine();
		}
		
		if (currentRoutine.IsRunning ()) {
			currentRoutine.Act ();
		}

		if (currentRoutine.IsSuccess()) {
			Succeed();
		}else if (currentRoutine.IsFailure() && currentRoutineNr < localRoutines.Count) {
			GoToNextRoutine();
		}else if(currentRoutine.IsFailure()){
			Failure();
		}
	}

	private void GoToNextRoutine(){
		if (currentRoutine != null) {
			// The previous child is ended before the next one starts.
			currentRoutine.End();
				}
			
			currentRoutine = localRoutines [currentRoutineNr];
			currentRoutine.start();
			currentRoutineNr ++;
		routineName = " S: " + currentRoutine.routineName;
	}

	/// <summary>
	/// Reset does nothing; start is what rewinds the index.
	/// </summary>
	public override void Reset(){
	}

	public override void End(){

		if (currentRoutine != null) {
			currentRoutine.End();
		}
	}
}
