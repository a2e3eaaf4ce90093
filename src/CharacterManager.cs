using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;


/// <summary>
/// This is a Data Manager for the Characters;
/// Meaning that any major change, will be made through here, Character unlocks, upgrades, all will be made with this.
/// </summary>
public class CharacterManager : MonoBehaviour {

	[Header("Character List")]
	public List<GameObject> CharacterCatalog;
	private List<Character> characters = new List<Character>();
	private bool IsUnlocking;

	private DateTime startTime;

	public List<Character> Characters {
		get { return characters; }
	}

	//used to spawn characters for start,Save & Load
	public List<int> UnlockedCharacters = new List<int> ();
	public string UnlockMessage = "Want to unlock for?";
	public string NotEnoughEnergy = "Not enough energy to unlock";

	//this is a local character to unlock, this shows which character we should be unlocking right now.
	private Character characterToUnlock;
	private int toUnlock_Int;
	private Vector3 newCharacterPostion;

	//from goes directly to IDs;
	public Character GetCharacterFromID(int id){
		for (int i = 0; i < characters.Count; i++) {
			//check if character matches by id (which is set in art editor;
			if (characters [i].pipData.pipID == id)
				return characters [i];
		}
		return null;
	}

	/// <summary>
	/// Spawns from the catalog by pipID, so pipID must be a valid CharacterCatalog index.
	/// </summary>
	public void AddCharacterOnData(PipData pData){
		//spawn the character;
		var tempPip = SpawnCharacterByIndex (pData.pipID);

		//update pip manager;
		UnlockedCharacters.Add (pData.pipID);
		characters.Add (tempPip.GetComponent<Character> ());
	}


	[Header("Character")]
	public GameObject CharacterPrefab;
	public GameObject CharacterContainer;
	public PipNames pipNames;
	GameObject SpawnCharacterByIndex(int _index){
		//instantiate things
		var tempPip = Instantiate (CharacterCatalog [_index],Vector3.zero,Quaternion.identity) as GameObject;
		// Parent is set after instantiation, so the spawn position is zero in world space.
		tempPip.transform.parent =CharacterContainer.transform;

		return tempPip;
	}




	//when you want to unlock a new character, you will be prompted to spend resources;
	public void UnlockCharacter_step1(int _index,Vector3 position){

		if (UnlockedCharacters.Contains (_index)) {
			print ("trying to make a duplicate character");
			return;
		}
			

		// Position and index are stored for the confirm button to use later.
		newCharacterPostion = position;

		characterToUnlock = CharacterCatalog [_index].GetComponent<Character> ();
		toUnlock_Int = _index;

		if (Globals.GameGlobals.softCurrency.CanPaySoftcurrency (characterToUnlock.characterInfo.Cost)) {
			UnlockCharacterPopup ();
		}
	}

	public Character UnlockCharacter(){
		return UnlockCharacter (toUnlock_Int);
	}


	//and you want to unlock your character
	public Character UnlockCharacter(int _index){

		// Duplicate guard returns null; callers must handle a null character.
		if (UnlockedCharacters.Contains (_index)) {
			print ("trying to make a duplicate character");
			return null;
		}
			
		var tempPip = SpawnCharacterByIndex (_index);
		//data changes
		var tempPipScript = tempPip.gameObject.GetComponent<Character>();
		//setup pipdata;
		var tempPipData = new PipData ();
		tempPipData.lastPosition = newCharacterPostion;
		tempPipData.pipID = _index;
		tempPipScript.pipData = tempPipData;
		tempPip.transform.position = tempPipData.lastPosition;
		//update pipmanager;
		characters.Add (tempPipScript);
		UnlockedCharacters.Add (_index);
		HexGridInteraction.SelectCharacter (tempPip);

		return tempPipScript;
	}

	//unlock the next character in the list, so the next to get from the machine;
	public Character UnlockNextCharacter(){
		for (int i = 0; i < CharacterCatalog.Count; i++) {
			if (!UnlockedCharacters.Contains (i)) {
				return UnlockCharacter (i);
			}
		}
		return null;
	}

	public void SelectRandomUnlockedCharacter ()
	{
		if (UnlockedCharacters.Count > 0) {

			// The index ranges over UnlockedCharacters but indexes Characters, so both lists must
			// stay the same length and order.
			var randomValue = UnityEngine.Random.Range (0, UnlockedCharacters.Count);
			GameObject gameObjectSelected;
			//data changes
			if (Characters [randomValue].gameObject &&
			    Characters [randomValue].gameObject != null) {
				gameObjectSelected = Characters [randomValue].gameObject;
			}else{
				gameObjectSelected = Characters [0].gameObject;
			}
			HexGridInteraction.SelectCharacter (gameObjectSelected);
		}
	}

	//update soft currency when done;
	void UnlockCharacterPopup (){
		ModalConfirmPanel confirmPanel = ModalConfirmPanel.Instance ();
		string message = UnlockMessage + characterToUnlock.characterInfo.Cost;

		EventButtonDetails ConfirmButtonDetails = new EventButtonDetails()
		{
			action = delegate {
				// Currency is taken before spawning; a duplicate rejection in UnlockCharacter
				// still leaves the cost paid.
				Globals.GameGlobals.softCurrency.PaySoftCurrency(characterToUnlock.characterInfo.Cost);
				UnlockCharacter();
				confirmPanel.ClosePanel();
			},
			buttonTitle = "Unlock"
		};
		EventButtonDetails cancelButtonDetails = new EventButtonDetails(){
			action = delegate {
				confirmPanel.ClosePanel();
			},
			buttonTitle = "Back"
		};
		confirmPanel.NewChoice (ConfirmButtonDetails,cancelButtonDetails, message );
	}
}
