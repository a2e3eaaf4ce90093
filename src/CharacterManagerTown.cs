/*
 * Lays out one selectable CharacterTown per catalog entry in a row under this object, then picks a
 * random unlocked one two seconds after Start. SelectCharacter handles every choice the same way:
 * it moves the highlighter onto the character, records its id in PersistantData for later scenes
 * and opens the info panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterManagerTown : MonoBehaviour {

    public CharacterInfoCatalog characterCatalog;
    public CharacterTown characterTown;
    public CharacterTown[] characterList;
    public GameObject characterHighlighter;

    public UIManager UImanager;
    public GameObject CharacterLocation;

    public CharacterTown activeCharacter;
    private GameObject tempObject;
    private CharacterTown tempChar;

 

    public GameObject UI_InfoPanel;
    public UI_CharacterInfo UI_CharacterInfo;

    public Vector2 offSet = Vector2.one;


    // Use this for initialization
    void Start()
    {
        characterList = new CharacterTown[characterCatalog.CharacterInfos.Count];
        for (int i = 0; i < characterList.Length; i++)
        {
            SpawnCharacter(i);
        }
        // The method is invoked by its name as a string, so renaming it stops the automatic pick
        // without any error.
        Invoke("SelectRandomUnlockedCharacter", 2);
    }

    void SpawnCharacter(int _id)
    {

        tempObject = Instantiate(characterTown.gameObject);
        tempChar = tempObject.GetComponent<CharacterTown>();
        // Parenting happens before LoadCharacter, which finds this manager with
        // GetComponentInParent.
        tempChar.transform.parent = transform;
        tempChar.LoadCharacter(characterCatalog.CharacterInfos[_id], _id);
        // Each entry sits offSet.x further along; with offSet (1, 1), id 3 lands at
        // CharacterLocation plus (3, 1).
        tempObject.transform.position = (Vector2)CharacterLocation.transform.position + new Vector2(offSet.x * _id, offSet.y);

        characterList[_id] = tempChar;
    }

    public void SelectCharacter(CharacterTown _character)
    {
        activeCharacter = _character;
        characterHighlighter.SetActive(true);
        characterHighlighter.transform.position = activeCharacter.transform.position;
        // A skin id belongs to its character, so another character starts on its first skin.
        if (PersistantData.selectedPipID != activeCharacter.id) PersistantData.selectedPipSkinID = 0;
        PersistantData.selectedPipID = activeCharacter.id;
        UImanager.OpenCharacterInfo(activeCharacter);
    }

    public void SelectRandomUnlockedCharacter()
    {
        List<int> _unlockedIDs = new List<int>();
        for (int i = 0; i < characterList.Length; i ++)
        {
            if (characterList[i].isUnlocked)
            {
                _unlockedIDs.Add(i);
            }
        }
        // If no character is unlocked, _unlockedIDs is empty and indexing it throws.
        int _rand = UnityEngine.Random.Range(0, _unlockedIDs.Count);

        CharacterTown _charTown = characterList[_unlockedIDs[_rand]];
        SelectCharacter(_charTown);
    }
}
