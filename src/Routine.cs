using UnityEngine;

/// <summary>
/// Base for AI routines: start sets Running, subclasses call Succeed or Failure from Act.
/// </summary>
public abstract class Routine {

	public int taskID;
	public string routineName;
	public Character routineOwner;

	protected RoutineState routineState;
	public RoutineIcon routineIcon;



	protected Routine(){
	}

	/*
	 * Use this to create unique logic for each stat / goal; 
	 */
	public abstract void Reset ();


	/*
	 * Main AI behaviour logic is run here;
	 * use routine state to check State
	 * Run whatever logic is needed for this behaviour;
	 */
	public abstract void Act ();
	//use resulting routine state to run logic;




	/*
	 * End of logic;
	 */
	public abstract void End();

	public virtual void start ()
	{
		routineState = RoutineState.Running;
		//override to add logic;
	}

	protected void Succeed(){
		routineState = RoutineState.Success;
	}
	protected void Failure(){
		routineState = RoutineState.Failure;
	}


	public bool IsSuccess (){
		// A new routine starts as Success, the enum's first value, until start is called.
		return routineState.Equals (RoutineState.Success);
	}

	public bool IsFailure (){
		return routineState.Equals (RoutineState.Failure);
	}

	public bool IsRunning (){
		return routineState.Equals (RoutineState.Running);
	}

	public RoutineState GetState (){
		return routineState;
	}

	public enum RoutineState {
		Success,
		Running,
		Failure,
		Idle,
	}

	public enum RoutineIcon
	{
		Power,
		Caution,
		Check,
		Location,
		Search,
		Valuable,
		Wait,
		None
	}
}
