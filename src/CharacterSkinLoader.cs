/*
 * Shows a character preview on this object's SkeletonAnimation by copying skeleton data and a skin
 * from a catalog entry. On Awake, if loadLastUsedSetup is set, it reads the last used character
 * and skin from ES2 save tags and can also make them the active selection; LoadActiveSetup shows
 * the current PersistantData selection instead.
 */
using UnityEngine;
using Spine.Unity;

[RequireComponent(typeof(SkeletonAnimation))]
public class CharacterSkinLoader : MonoBehaviour {

    SkeletonAnimation skeletonGraphic;

    public bool loadLastUsedSetup;
    public bool SetLastUsedSetupAsActive;
    int _skin;
    int _character;
    public CharacterInfoCatalog characterCatalog;

    // Use this for initialization

    void Awake () {
        skeletonGraphic = GetComponent<SkeletonAnimation>();
        LoadLastSetup();

    }
	
	public void SetModel(CharacterInfo characterInfo, int skinID)
    {
        // Reads the data asset from the catalog's model prefab without instantiating it; a model
        // with no SkeletonAnimation hides the preview.
        SkeletonAnimation skele = characterInfo._model.GetComponentInChildren<SkeletonAnimation>();
        if (skele == null)
        {
            skeletonGraphic.gameObject.SetActive(false);
            return;
        }
        skeletonGraphic.gameObject.SetActive(true);
        skeletonGraphic.skeletonDataAsset = skele.SkeletonDataAsset;

        // For example, a character with two skins given skinID 5 shows skin 0.
        if (skinID >= characterInfo.skins.Length)
        {
            skinID = 0;
        }
        skeletonGraphic.initialSkinName = characterInfo.skins[skinID].skin;

        skeletonGraphic.timeScale = 1;

        skeletonGraphic.Initialize(true);

    }

    public void LoadLastSetup()
    {
        
        if (!loadLastUsedSetup)
            return;

            string _path = SaveLoad.GetPath() + "?tag=CharacterLastUsed";
        // A missing tag leaves the field at its previous value, which is 0 on the first load.
        if (ES2.Exists(_path))
        {
            _character = ES2.Load<int>(_path);
        }

        _path = SaveLoad.GetPath() + "?tag=CharacterSkinLastUsed";

        if (ES2.Exists(_path))
        {
            _skin = ES2.Load<int>(_path);
        }

        if (characterCatalog.CharacterInfos.Count <= _character)
        {
            _character = 0;
        }
        SetModel(characterCatalog.CharacterInfos[_character], _skin);



        // The character index stored here is the clamped one, while the skin is stored as loaded,
        // because SetModel's fallback to skin 0 stays local to it.
        if (SetLastUsedSetupAsActive)
        {
            PersistantData.selectedPipID = _character;
            PersistantData.selectedPipSkinID = _skin;
        }
    }

    public void LoadActiveSetup()
    {
        SetModel(characterCatalog.CharacterInfos[PersistantData.selectedPipID], PersistantData.selectedPipSkinID);
    }

}
