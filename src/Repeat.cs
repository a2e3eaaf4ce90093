/*
 * Runs a child routine again after each success and fails as soon as the child fails. A count of
 * -1 repeats forever, and a non-negative count N lets the child run N + 1 times before this
 * routine succeeds.
 */
using UnityEngine;

public class Repeat : Routine {

	private Routine routine;
	private int times;
	private int originalTimes;

	public Repeat(Routine routine){
		this.routine = routine;
		times = -1; // times = -1 is it will repeat for eternity or until fail;
		originalTimes = times;
	}
	public Repeat(Routine routine, int times){
		this.routine = routine;
		this.times = times;
		originalTimes = times;
	}

	public override void start(){
		base.start ();
		routine.start ();
		routineName = " R: " + routine.routineName;
	}

	public override void Act(){

		if (routine.IsFailure ()) {
			Failure ();
		} else if (routine.IsSuccess ()) {

			// Example: with times 2, the first success sets it to 1 and restarts the child, the
			// second success sets it to 0 and restarts, and the third success succeeds.
			if (times == 0) {
				Succeed();
				return;
			}
			// Negative counts keep decreasing past -1, so they never reach 0 and the loop
			// continues until the child fails.
			if(times >0 || times <= -1){
				times--;
				routine.Reset();
				routine.start();
			}
		
		}

		// A restarted child acts in the same tick.
		if(routine.IsRunning()) {
			routine.Act ();
				}
	}

	/// <summary>
	/// Reset restores the count but does not restart the child.
	/// </summary>
	public override void Reset(){
		times = originalTimes;
	}

	public override void End(){
		routine.End ();
	}
}
