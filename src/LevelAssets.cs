/*
 * Serializable per-level settings: a name, an end distance, pool object lists, and counts for the
 * initial and on-screen amounts.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class LevelAssets
{
	public string Name = "Default";
	public float levelEnd_Distance;

	public int InitialAmount = 10;
	public List<PoolObject> LevelObjects;
	public List<PoolObject> AvailableLevelObjects = new List<PoolObject>();
	public int AmountOnScreen = 4;
}
