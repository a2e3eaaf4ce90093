/*
 * A routine that sets the owner's graphic inactive when isHiding is true and active when it is
 * false. It succeeds on the first Act that finds that state, and End always shows the graphic
 * again.
 */
using UnityEngine;

public class Hide : Routine {

	private bool isHiding;

	public Hide(Character _character ,bool hiding){
		routineOwner = _character;
		isHiding = hiding;
	}

	public override void start(){
		base.start ();

		routineOwner.graphic.SetActive (!isHiding);
	}

	public override void Act(){
		if (routineOwner.graphic.activeSelf == !isHiding) {
			Succeed();
			
		} else {
			
			routineOwner.graphic.SetActive(!isHiding);
		}

	}

	public override void Reset(){
		start ();
	}

	public override void End(){
		routineOwner.graphic.SetActive (true);
	}
}
