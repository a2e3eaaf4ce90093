/*
 * Tints the Spine head slot from a value in 0 to 1: below 0.5 it blends bad toward neutral,
 * otherwise neutral toward good, so 0.25 sits halfway between bad and neutral.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class FaceColor : MonoBehaviour {

	public Color good;
	public Color neutral;
	public Color bad;


	private Skeleton skeleton;

	void Start () {
		skeleton = GetComponent<SkeletonAnimation> ().skeleton;
		ChangeColor (0.5f);
	}

	public void ChangeColor(float amount)
	{
		// färg

		Color faceColor;
		faceColor = new Color ();

		if (amount < 0.5f) {
			faceColor = Color.Lerp (bad, neutral, amount * 2);
		} else {
			faceColor = Color.Lerp (neutral, good, (-0.5f + amount) * 2);
		}
		// Byt header i pip, slot 8 i spine.


		if (skeleton != null) {
			// Before Start has fetched the skeleton it is null, and nothing is tinted.
			foreach (Slot _slot in skeleton.Slots) {

				if (_slot.Data.Name == "head") {

					_slot.SetColor (faceColor);
				}
			}
		}
	}
}
