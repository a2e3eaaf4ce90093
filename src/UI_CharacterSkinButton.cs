/*
 * Drives one skin button of a character. LoadButton stores the ids, takes the skin from the
 * character's skins array, shows its name and sets Locked or Unlocked from defaultUnlocked or a
 * saved tag. SetSkinButton and SelectButton both end in SkinButton, which redraws colors, icon and
 * interactability from skinState and isSelected. SaveSkinUnlock saves the tag and redraws.
 */
using UnityEngine;


using UnityEngine.UI;

using TMPro;
using DG.Tweening;

public class UI_CharacterSkinButton : MonoBehaviour
{

	[Header("Main")]
	public TextMeshProUGUI mainTextField;
	public Image MainButtonGraphic;
    public Image MainButtonLine;
    public Image icon;
	public Sprite Sprite_Unlocked;
	public Sprite Sprite_Locked;
	public Sprite Sprite_Selected;
	public Sprite Sprite_LockIcon;

	/// <summary>
	/// Taken in Awake; SkinButton sets its interactability only in the Unlocked state.
	/// </summary>
	Button thisButton;

	[Header("Cost Panel")]
	public GameObject CostPanel;
	public TextMeshProUGUI CostTextField;

	[Header("Colors")]
	public Color C_blueDark;
	public Color C_blueLight;
	public Color C_Yellow;
    public Color C_purpleDark;
    public Color C_purpleLight;



	public int id;
	public int SkinID;

	public CharacterInfo _info;
	public CharacterSkin _skin;

	public SkinState skinState;

	public bool isSelected;

    void Awake()
    {
		thisButton = GetComponent<Button> ();
    }

	public void LoadButton (CharacterInfo _charInfo, int _id, int _skinID)
	{
		id = _id;
		SkinID = _skinID;
		_info = _charInfo;
		// SkinID must be a valid index into the character's skins array.
		_skin = _charInfo.skins [SkinID];

		mainTextField.text = _skin.skin;
		LoadCharacterSkinLock ();
	}

	void LoadCharacterSkinLock()
	{
		if(_skin.defaultUnlocked)
		{
			SetSkinButton(SkinState.Unlocked);		
		}	
		else
		{
			// The tag joins id and SkinID digits directly, e.g. id 1, skin 2 gives
			// "CharacterSkinUnlocked_12"; SaveSkinUnlock builds the same string.
			string path = SaveLoad.GetPath() + "?tag=CharacterSkinUnlocked_" + id.ToString() + SkinID.ToString();
			if (ES2.Exists (path))
			{
				SetSkinButton(SkinState.Unlocked);
			}
			else 
			{
				SetSkinButton(SkinState.Locked);
			}
		}
	}


	public void SetSkinButton(SkinState _state)
	{
		skinState = _state;

		// Only the cost panel changes here; SkinButton then redraws the whole button.
		switch (skinState)
		{
		case SkinState.Locked:
			CostPanel.SetActive (true);
			CostTextField.text = _skin.cost.ToString();
			break;
		case SkinState.Unlocked:
			CostPanel.SetActive (false);
			break;
		}
		SkinButton ();

	}

	public void SelectButton(bool _select)
	{

		if (_select) {
			isSelected = true;
		} else {
			isSelected = false;
		}
		SkinButton ();
	}

	void SkinButton()
	{
		switch (skinState)
		{
		case SkinState.Locked:
			CostPanel.SetActive (true);
			MainButtonGraphic.color = C_purpleLight;
			mainTextField.color = C_Yellow;
			icon.sprite = Sprite_LockIcon;
			icon.color = C_Yellow;
			break;
		case SkinState.Unlocked:
			CostPanel.SetActive (false);
			MainButtonGraphic.color = C_blueLight;
			mainTextField.color = C_Yellow;
				icon.sprite = _skin.image;
				icon.color = Color.white;
				// A selected unlocked skin turns dark, non-interactable and its icon drops to 25%
				// alpha, so it cannot be chosen again.
				if(isSelected)
				{
					MainButtonGraphic.color = C_blueDark;
					mainTextField.color = C_blueDark;
                        thisButton.interactable = false;
					Color _temp = icon.color;
					_temp.a = 0.25f;
					icon.color = _temp;
				}
				else
				{
				thisButton.interactable = true;
					Color _temp = icon.color;
					_temp.a = 1f;
					icon.color = _temp;
				}
				break;
		}

	}

	/// <summary>
	/// skinState is set first, then SetSkinButton redraws with the same state.
	/// </summary>
	public void SaveSkinUnlock()
    {
		skinState = SkinState.Unlocked;

        string path = SaveLoad.GetPath() + "?tag=CharacterSkinUnlocked_" + id.ToString() + SkinID.ToString();
        ES2.Save(true, path);

        SetSkinButton(skinState);
    }
}

