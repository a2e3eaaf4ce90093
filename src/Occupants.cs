/*
 * Tracks which characters occupy this spot, up to Max_Occupants. PlaceOccupant goes through
 * ConfirmPlacement, which opens a modal panel with one of three prompts. When the spot is full and
 * not replaceable, it shows a notice; when full and replaceable, it offers to replace the first
 * occupant; otherwise it asks to confirm adding. Only the confirm buttons change the list.
 * Arrivals and departures are announced with SendMessage to other components on this GameObject.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using System.Collections.Generic;
using System;

public class Occupants : MonoBehaviour {

	#region Variables

	public int Max_Occupants = 1;
	
	/// <summary>
	/// The occupant at index i uses places[i] as its spot.
	/// </summary>
	private List<Character> occupants = new List<Character>();
	[SerializeField]
	private List<GameObject> places = new List<GameObject>();

	private bool isFull = false;
	public bool isReplacable = false;

	public string Currently_Full = "The sign reads: \n's busy, check back later!";
	public string Replace_Occupant = "Are you sure you want to replace ";
	public string Place_Character = " to start gathering?";
	#endregion Variables

	#region Functions
	
	public bool IsFull () {
		// A Max_Occupants of 0 or less makes the spot always full.
		if(occupants.Count >= Max_Occupants){
			return true;
		}
		return false;
	}

	public GameObject WhereToGo(Character _character){
		int i = -1;
		i = occupants.IndexOf(_character);
		if(i != -1){
			// places needs an entry for every occupant index, otherwise this throws.
			return places[i];
		}
		return null;
	}

	/// <summary>
	/// Duplicates are ignored, but capacity is not checked here; only ConfirmPlacement checks it.
	/// The method always returns true.
	/// </summary>
	public bool AddOccupant(Character _character){
		if(!occupants.Contains(_character)){
			occupants.Add(_character);
			SendMessage("OccupantAdded", _character, SendMessageOptions.DontRequireReceiver);  
		}
		return true;
	}
	
	public Character GetOccupant(){
		if(occupants.Count>0){
			return occupants[0];
		}
		return null;
	}

	public void DeleteOccupant(Character _character){
		if(occupants.Contains(_character)){
			occupants.Remove(_character);
		}
	}

	public bool RemoveOccupant(Character _character){
		// The message is sent before removal, so receivers still find the character in the list.
		// It is sent even if the character was not an occupant.
		SendMessage("OccupantLeft", _character, SendMessageOptions.DontRequireReceiver);
		DeleteOccupant(_character);

		return true;
	}

	public void ReplaceOccupant(Character _character){
		if(!occupants.Contains(_character)){
			// This needs at least one occupant; the first one is always the one replaced.
			RemoveOccupant(occupants[0]);
			AddOccupant(_character);
		}
	}

	public void PlaceOccupant(Character _character){
		ConfirmPlacement(_character);
	}

	public GameObject GetPlace(string _type){
		GameObject returnValue = null;
		for(int i= 0; i < places.Count;i++){
			// The loop does not stop at a match, so the last place with a matching name wins; null
			// is returned if none match.
			if(places[i].name == _type){
				returnValue = places[i];
			}
		}
		return returnValue;
	}

	private void ConfirmPlacement(Character _character){
		if(IsFull()){
			if(!isReplacable){
				EventButtonDetails _OkBtn = new EventButtonDetails{
					action = () => 
					{
						HexGridInteraction.DeselectAll();
					}
				};
				ModalConfirmPanel confirmPanel = ModalConfirmPanel.Instance();
				confirmPanel.NewChoice(_OkBtn,Currently_Full);
			} else {
				string _message = Replace_Occupant + occupants[0].pipData.name;
				ModalConfirmPanel confirmPanel = ModalConfirmPanel.Instance();
				EventButtonDetails _YesBtn  = new EventButtonDetails{
					action = () => 
					{
						ReplaceOccupant(_character);
						confirmPanel.ClosePanel();
					}
				};
				EventButtonDetails _NoBtn  = new EventButtonDetails{
					action = () => 
					{
						HexGridInteraction.DeselectAll();
					}
				};
				confirmPanel.NewChoice(_YesBtn, _NoBtn, _message);

			}
		}else{
			string _message = _character.pipData.name + Place_Character;
			ModalConfirmPanel confirmPanel = ModalConfirmPanel.Instance();
			EventButtonDetails _YesBtn = new EventButtonDetails{
				action = () => 
				{
					AddOccupant(_character);
					confirmPanel.ClosePanel();
				}
			};
			EventButtonDetails _NoBtn = new EventButtonDetails{
				action = () => 
				{
					HexGridInteraction.DeselectAll();
				}
			};
			confirmPanel.NewChoice(_YesBtn, _NoBtn, _message);
		}	
	}

	public void ClearOccupants(){
		// The loop iterates a copy because RemoveOccupant removes from the list being read.
		foreach(Character _char in new List<Character>(CurrentOccupants)){
			RemoveOccupant(_char);
		}
		CurrentOccupants.Clear();
	}
	#endregion Functions

	#region Properties
	
	public List<Character> CurrentOccupants{
		get{
			return occupants;
		}
		set {
			// The setter replaces the list itself, so the caller's list becomes the occupant list.
			occupants = value;
		}
	}
	#endregion Properties
}
