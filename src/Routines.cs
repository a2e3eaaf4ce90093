/*
 * Static factory functions that build routine objects, plus three prebuilt sequences. The child
 * routines are built when the factory is called, so constructor side effects take effect at once,
 * such as setting the owner's target object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Routines{

	public Routines(){
	


	}

	public static Routine sequence(Character _character, List<Routine> routines){
		return new BehaviorSequence(_character, routines);
	}

	/// <summary>
	/// The selector tries its routines in order until one succeeds.
	/// </summary>
	public static Routine selector(Character _character, List<Routine> routines){
		
		return new Selector(_character, routines);
	}

	public static Routine inverter(Character _character, Routine routine){
		
		return new Inverter(_character, routine);
	}

	public static Routine moveTo(Character character, Vector3 position){
		return new MoveTo (character, position);
	}

	public static Routine moveTo(Character character){
		return new MoveTo (character);
	}
	public static Routine moveTo(Character character, GameObject targetObject){
		return new MoveTo (character, targetObject);
	}

	public static Routine selectSource(Character character, GameObject source){
		return new SetSource (character, source);
	}


	/// <summary>
	/// The routine repeats until the child fails.
	/// </summary>
	public static Routine repeatInfinite(Routine routine){
		return new Repeat (routine);
	}

	public static Routine repeat(Routine routine, int times){
		return new Repeat (routine, times);
	}

	public static Routine wander (Character _character){
		return new Wander (_character);
	}
	public static Routine sit (Character _character, float sitTime ){
		return new Sit (_character, sitTime);
	}

	public static Routine findSitSpot (Character _character){
		return new FindSitSpot (_character);
	}

	/// <summary>
	/// This overload takes no duration, so the Idle has no time limit.
	/// </summary>
	public static Routine idleInfinite(){
		return new Idle ();
	}
	public static Routine idle(float duration){
		return new Idle (duration);
	}
	public static Routine findSleepSpot(Character _character){
		return new FindSleepSpot (_character);
	}
	public static Routine sleep(Character character){
		return new Sleep (character);
	}
	public static Routine Hide(Character _character, bool isHiding){
		return new Hide (_character, isHiding);
	}
	public static Routine LeaveBuilding( Character _character, GameObject _target){
		return new LeaveOccupants (_character, _target);
	}
	public static Routine isAtDestination( Character _character){
		return new IsAtDestination (_character);
	}


	/// <summary>
	/// Moves to (20, 20, -20), hides, waits for the duration, shows the character again and returns
	/// to the origin, stopping at the first step that fails.
	/// </summary>
	public static Routine LeaveAndGather(Character _character, float duration){

		List <Routine > routines = new List<Routine>();
		routines.Add (moveTo (_character, new Vector3 (20, 20, -20)));
		routines.Add (Hide (_character, true));
		routines.Add (idle(duration));
		routines.Add(Hide(_character, false));
		routines.Add(moveTo(_character, new Vector3(0,0,0)));

		return sequence (_character, routines);
	}

	/// <summary>
	/// Waits first, then wanders to a random point.
	/// </summary>
	public static Routine WanderAndIdle(Character _character, float Idletime){

		List <Routine > routines = new List<Routine>();
		routines.Add (idle (Idletime));
		routines.Add(wander(_character));

		return sequence (_character, routines);
	}


	/// <summary>
	/// Order matters here. findSitSpot replaces the target with the sit place, moveTo with no
	/// destination then moves to that place, and sit needs to be within 1 unit of it. LeaveBuilding
	/// sets the target back to the building before removing the occupant.
	/// </summary>
	public static Routine GoAndSit(Character _character, float sitTime){
	
		List <Routine > routines = new List<Routine>();
		routines.Add(findSitSpot(_character));
		routines.Add (moveTo (_character));
		routines.Add(sit (_character, sitTime));
		// The building is read at build time, before findSitSpot changes the target.
		routines.Add (LeaveBuilding (_character, _character.pipData.pipTownData.targetObject)) ;

		return sequence (_character, routines);
	}
}
