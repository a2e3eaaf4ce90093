/*
 * A routine that succeeds once accumulated frame time reaches its duration. The parameterless
 * constructor sets −1, so the first Act succeeds at once; Reset restarts the count.
 */
using UnityEngine;

public class Idle : Routine
{
	private float idleDuration;
	private float currentIdleDuration;

	public Idle(){
		idleDuration = -1.0f;
	}

	public Idle (float duration){
		idleDuration = duration;
	}

	public override void start ()
	{
		base.start ();
		currentIdleDuration = 0;
		routineName = " :: Idle for" + idleDuration;
		routineIcon = RoutineIcon.Wait;
	}

	public override void Act ()
	{
		currentIdleDuration += Time.deltaTime;
		if (this.currentIdleDuration >= this.idleDuration) {
			Succeed ();
		}
	}

	public override void Reset (){
		start ();
	}

	public override void End (){
		
	}
}
