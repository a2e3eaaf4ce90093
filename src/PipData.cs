/*
 * Serializable save data for a character, with nested town and runner records that the constructor
 * creates, so neither is null on a new instance.
 */
using System;
using UnityEngine;

[Serializable]
public class PipData {
    public enum PipState { Active, Occupied, Waiting, Selected }

    public string name = "Default name";
    public int pipID;
    public int level;
    public PipState state;
    //for the editor
    public bool Unselectable;
    public int layoutNr = -1;
    public PipTownData pipTownData;
    public PipRunnerData pipRunnerData;
    /// <summary>
    /// Starts at the origin; CharacterManager sets it before placing a newly unlocked character
    /// there.
    /// </summary>
    public Vector3 lastPosition = Vector3.zero;
    public string skinName = string.Empty;

    public float totalHappiness;
    public float totalEnergy;

    public PipData() {
        pipTownData = new PipTownData ();
        pipRunnerData = new PipRunnerData ();
    }
}

[Serializable]
public class PipTownData{
    public GameObject targetObject;
    public Color favoriteColor = Color.white;
}

[Serializable]
public class PipRunnerData{
    public bool ObjectiveA_Finished;
    public bool ObjectiveB_Finished;
    public bool ObjectiveC_Finished;

	public PipRunnerData(){
		ObjectiveA_Finished = false;
		ObjectiveB_Finished = false;
		ObjectiveB_Finished = false;

	}
}
