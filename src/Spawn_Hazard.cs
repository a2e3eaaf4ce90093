/*
 * Spawns copies of TargetObject at TargetPos from a fixed pool. Start creates MaxSpawnObjects
 * inactive copies, and a coroutine then activates one free copy every IntervalTime seconds and has
 * its DeactivateSelf switch it off after ResetTime. Triggered stops or restarts spawning depending
 * on _StartActive, and ResetObject restarts it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawn_Hazard : MonoBehaviour, TriggerChild
{
    public bool _StartActive = true;
    public GameObject TargetObject;
    public int MaxSpawnObjects;
	public float IntervalTime;
	public float ResetTime;
	public Transform TargetPos;

	int curNum;

	GameObject[] SpawnObjects;
	DeactivateSelf[] DeactivateObjects;

	Coroutine _spawner;
	WaitForSeconds _wait;
	// Use this for initialization
	void Start () 
	{
		// Cached once, so changes to IntervalTime after Start have no effect.
		_wait = new WaitForSeconds(IntervalTime);
		Preload(MaxSpawnObjects);
		if (_StartActive) {
			_spawner = StartCoroutine (KeepSpawning ());
		}
	}

	void Preload(int _amount)
	{
		SpawnObjects = new GameObject[_amount];
			
			for (int j = 0; j < _amount; j++)
			{
				SpawnObjects[j] = Instantiate(TargetObject, TargetPos.transform.position, TargetPos.transform.rotation);

				SpawnObjects[j].SetActive(false);

			}

	}
	
	IEnumerator KeepSpawning()
	{
		while(true)
		{
			bool _spawned = false;
			// At most one copy spawns per pass. With a pool of 2, IntervalTime 1 and ResetTime 3,
			// the pass at 2 seconds finds both copies busy and spawns none.
			for (int j = 0; j < SpawnObjects.Length; j++)
			{
				if (!_spawned) {
					if (!SpawnObjects [j].activeInHierarchy) {
						_spawned = true;
						SpawnObjects [j].SetActive (true);
						SpawnObjects [j].transform.position = TargetPos.transform.position;
						SpawnObjects[j].GetComponent<DeactivateSelf> ().Start_DeactivateAfterTime(ResetTime);
					}
				}
			}
			yield return _wait;
		}
	}
	
	public void StopSpawning()
	 {
		if (_spawner != null) {
			StopCoroutine (_spawner);
		}
	 }

	public void Triggered ()
	{

		if (_StartActive) {

			StopSpawning ();
		} else {

			// Stopping first keeps a single spawner coroutine running.
			StopSpawning ();
			_spawner = StartCoroutine (KeepSpawning ());
		}
	}

	public void ResetObject()
	{
		StopSpawning ();
		for (int j = 0; j < SpawnObjects.Length; j++) {
			if (SpawnObjects [j].activeInHierarchy) {
				SpawnObjects [j].GetComponent<DeactivateSelf> ().Stoproutine ();
			}
		}

		if (_StartActive) {
			_spawner = StartCoroutine (KeepSpawning ());
		}
	}
}
