using UnityEngine;

public class Hide : Routine {

	private bool isHiding;

	public Hide(Character _character ,bool hiding){
		routineOwner = _character;
		isHiding = hiding;
	}

	public override void start(){
		base.start ();

		// Shows the graphic when hiding is false and hides it when true, so the first Act usually
		// finds it already in its final state.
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
		routineOwner.graphic.SetActive (!isHiding);
	}
}
