/*
 * Moves the owner to a random nearby point through an internal MoveTo, succeeding or failing as
 * that MoveTo does.
 */
using UnityEngine;

public class Wander : Routine {

	private MoveTo moveTo;

	public Wander(Character _character){
		routineOwner = _character;

		// The integer Random.Range overload excludes its max, so x and y are whole numbers from -5
		// to 4.
		Vector3 pos = new Vector3 (Random.Range (-5, 5), Random.Range (-5, 5), Random.Range (0, -5));

		moveTo = new MoveTo (routineOwner, pos);
	}

	public override void start(){
		base.start ();

		moveTo.start();
		routineName = " Wandering around being bored ";
		routineIcon =RoutineIcon.Wait;
	}

	public override void Act(){
	
		// Once the inner move has finished, Act returns early and does nothing more.
		if (!moveTo.IsRunning ()) {
				return;
		}

		moveTo.Act ();

		if (moveTo.IsSuccess()) {
			Succeed();
		}else if(moveTo.IsFailure()){
			Failure();
		}
	}

	public override void Reset(){
		// Reset picks a new point with z 0 and replaces the MoveTo. The new move does not begin
		// until start runs again.
		Vector3 pos = new Vector3 (Random.Range (-5, 5), Random.Range (-5, 5), 0);
		moveTo = new MoveTo (routineOwner, pos);
	}
	
	public override void End(){
	}
}
