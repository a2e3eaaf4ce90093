using System.Collections;
using UnityEngine;

/// <summary>
/// Puts a pooled copy back into its pool: the object switches itself off after the given time, or
/// at once when its routine is stopped.
/// </summary>
public class DeactivateSelf : MonoBehaviour
{
	Coroutine _deactivate;

	public void Start_DeactivateAfterTime(float _time)
	{
		_deactivate = StartCoroutine(DeactivateAfterTime(_time));
	}

	IEnumerator DeactivateAfterTime(float _time)
	{
		yield return new WaitForSeconds(_time);
		gameObject.SetActive(false);
	}

	public void Stoproutine()
	{
		if (_deactivate != null) {
			StopCoroutine(_deactivate);
		}
		gameObject.SetActive(false);
	}
}
