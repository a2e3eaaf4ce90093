/*
 * Builds the playable character in a scene. CreateCharacter takes the character and skin from
 * PersistantData.selectedPipID, or from the inspector defaults when that is -1, and removes any
 * previous model. SetupCharacter then instantiates the catalog model under characterBase, applies
 * the skin and hands the result to its FlightControlled. That FlightControlled is registered on
 * GameManager as both the local character and the flight control.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class CharacterConstructor : MonoBehaviour {

    public CharacterInfoCatalog characterCatalog;
    public GameObject characterBase;
    public GameObject characterBaseRef;

    public int DefaultLoadCharacter;
    public int DefaultLoadSkin;

    public GameObject activeCharacter;
    public FlightControlled flightControlled;



    void Awake()
    {
        flightControlled = characterBase.GetComponent<FlightControlled>();
    }

    public void CreateCharacter()
    {
        int _id = DefaultLoadCharacter;
        int _skinID = DefaultLoadSkin;
        if (PersistantData.selectedPipID != -1) {
            _id = PersistantData.selectedPipID ;
            _skinID = PersistantData.selectedPipSkinID;
        }    

        // Destroy is deferred to the end of the frame, so the old model still exists while the new
        // one is built.
        if (flightControlled.Model != null)
        {
            Destroy(flightControlled.Model);
        }

        if (characterBase == null)
        {
            characterBase = Instantiate(characterBaseRef, transform);
            characterBase.transform.localPosition = Vector3.zero;
            characterBase.transform.localScale = Vector3.one;
        }
        SetupCharacter(_id, _skinID);
    }

    void SetupCharacter(int _id, int _skinID)
    {
        flightControlled = characterBase.GetComponent<FlightControlled>();
        GameObject tempGO = Instantiate(characterCatalog.CharacterInfos[_id]._model);
        tempGO.transform.SetParent(characterBase.transform, false);
        tempGO.transform.localPosition = Vector3.zero;
        tempGO.transform.localScale = Vector3.one; ;
        SkeletonAnimation _skeleAnimation = tempGO.GetComponentInChildren<SkeletonAnimation>();
        // The skin name must be set before Initialize(true), which rebuilds the skeleton and
        // applies initialSkinName.
        _skeleAnimation.initialSkinName = characterCatalog.CharacterInfos[_id].skins[_skinID].skin;
        _skeleAnimation.Initialize(true);
        flightControlled.Model = tempGO;

        flightControlled.characterInfo = characterCatalog.CharacterInfos[_id];
        flightControlled.flightSettings = characterCatalog.CharacterInfos[_id].FlightSettings;
        GameManager.gameManager.localCharacter = flightControlled;
        GameManager.gameManager.flightControl = flightControlled;
        // Called last, once the model, info and flight settings are all assigned.
        flightControlled.SetupCharacter();



    }

}
