using UnityEngine;
using System.Collections.Generic;

public class BehaviorSequence : Routine {

	private List<Routine> localRoutines = new List<Routine>();
	private Routine currentRoutine;
	private int routineCounter;

	//Routine Sequence works just like sequence from BT, it will make sure all routines in sequence is met to resolve the routine. If one thing fails, it fails.
	//Make sure it is only repeated until it is Success!

	public BehaviorSequence(Character _character, List<Routine> routines){

		// The list is shared with the caller, not copied; it must be non-empty because start reads
		// index 0.
		localRoutines = routines;
		routineOwner = _character;
	}

	public override void start(){
		base.start ();
		routineCounter = 0;
		currentRoutine = localRoutines [0];
		currentRoutine.start ();
		routineName += currentRoutine.routineName;
		routineIcon = currentRoutine.routineIcon;
		// Overwrites the name built on the line above.
		routineName = " BS: " + currentRoutine.routineName;

	}

	public override void Act(){
		if (currentRoutine.IsRunning()) {
			currentRoutine.Act();
		}

		if (currentRoutine.IsFailure()) {
			Failure();}

		else if (currentRoutine.IsSuccess()) {
			routineCounter ++;
			// While more routines remain, the finished one is ended before the next starts; after
			// the last it succeeds without ending it.
			if(localRoutines.Count-1>=routineCounter){
				if(currentRoutine!= null){
					currentRoutine.End();
				}
				currentRoutine =localRoutines[routineCounter];
				currentRoutine.start();
				// Keeps the previous icon when the next routine has none.
				if(currentRoutine.routineIcon != RoutineIcon.None){
					routineIcon = currentRoutine.routineIcon;
				}
			}else {
				Succeed();
			}
		}
	}

	public override void Reset(){
		start ();
	}

	public override void End(){
		if (currentRoutine != null) {
			currentRoutine.End ();
		}
	}
		
}
