using UnityEngine;

/// <summary>
/// Only this component's enabled flag changes; the object stays active.
/// </summary>
public class OnVisible : MonoBehaviour {
	//Turn off this script when off-screen usually off-screen, preventing heavy upates on many items.
	void OnBecameInvisible() {
		enabled = false;
	}

	void OnBecameVisible() {
		enabled = true;
	}
}
