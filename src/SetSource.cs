using UnityEngine;

/// <summary>
/// Sets the owner's target object to a source when the routine is built. Act succeeds whenever the
/// owner and a target exist, and otherwise neither succeeds nor fails.
/// </summary>
public class SetSource : Routine {
	
	public SetSource(Character _character, GameObject _source){
		routineOwner = _character;
		routineOwner.pipData.pipTownData.targetObject = _source;
	}
	
	public override void start(){
		base.start ();
		
		routineName = "Select the original object";
		
	}
	
	public override void Act(){
		if (routineOwner && routineOwner.pipData.pipTownData.targetObject) {
			Succeed();
		}
	}
	
	public override void Reset(){
		start ();
	}
	
	public override void End(){
	}
}
