/*
 * Shows a selectable character as locked or unlocked, based on a saved flag. Start calls
 * LoadCharacter, which reads the flag and applies the matching visuals; DefaultOn forces the
 * unlocked look and selects the character one second later. SetUnlockedState writes the flag and
 * then switches the visuals.
 */
using UnityEngine;
using Spine.Unity;

public class CharacterUnlocker : MonoBehaviour {
	public bool DefaultOn = false;
	public int CharacterID = 0;
	/// <summary>
	/// Stays -1 only until LoadCharacterState runs.
	/// </summary>
	public int unlocked = -1;
	public UnlockPanel unlockPanel;

	[Header("Messages")]
	public string UnlockMessage = "Want to unlock for?";
	public string NotEnoughEnergy = "Not enough energy to unlock";


	public Character localCharacter;


	private bool isUnlocked = false;

	[Header("Characters")]
	public GameObject CharacterLocked;
	public GameObject CharacterUnlocked;

	[Header("Animation states")]
	public SkeletonAnimation skeletonAnimation;
	[SerializeField] [SpineAnimation]  private string _DisabledAnimation;
	[SerializeField] [SpineAnimation]  private string _EnableAnimation;
	[SerializeField] [SpineAnimation]  private string _SitAnimation;


	void Start(){
		LoadCharacter();
	}

	public void LoadCharacter(){

		LoadCharacterState();

		// After LoadCharacterState, unlocked is always 0 or 1, so exactly one of these two
		// branches runs.
		if(unlocked==1||DefaultOn){
			SetCharacterUnlocked();
		} else if(unlocked==0){
			SetCharacterLocked();
		}
		if(DefaultOn){
            // This is invoked by method name, so renaming SelectThisCharacter breaks the call; the
            // one-second delay is affected by Time.timeScale.
            Invoke("SelectThisCharacter", 1f);
		}
	}

	private void SelectThisCharacter(){
		HexGridInteraction.SelectCharacter(CharacterUnlocked);
	}
	
	public void SetUnlockedState(){
		// This is set before saving, so the stored value is 1, though loading only checks whether
		// the key exists.
		unlocked = 1;
		SaveCharacterState();

		SetCharacterUnlocked();
	}

	private void LoadCharacterState(){
		// One saved key per CharacterID, so unlockers that share an ID share one flag; the key
		// existing marks the character unlocked, whichever type wrote it. The DefaultOn override
		// is never written back.
		string loadPath = SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + CharacterID;
		if(ES2.Exists(loadPath)){
			unlocked = 1;
		} else {
			unlocked = 0;
		}
		if(DefaultOn){
			unlocked=1;
		}
	}

	private void SaveCharacterState(){
		string savePath = SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + CharacterID;
		ES2.Save(unlocked,savePath);
	}


	void SetCharacterLocked(){
		isUnlocked = false;

		CharacterLocked.SetActive(true);
		CharacterUnlocked.SetActive(false);

		// The disabled animation loops at normal speed.
		skeletonAnimation.state.SetAnimation(0, _DisabledAnimation, true);
		skeletonAnimation.state.TimeScale = 1f;

	}

	void SetCharacterUnlocked(){
		isUnlocked = true;
		CharacterLocked.SetActive(false);
		CharacterUnlocked.SetActive(true);	

		skeletonAnimation.state.TimeScale = 1f;
		// The enable animation plays once on track 0, and the sit animation is queued to loop as
		// soon as it ends (delay 0).
		skeletonAnimation.state.SetAnimation(0, _EnableAnimation, false);
		skeletonAnimation.state.AddAnimation(0, _SitAnimation, true, 0f);	
	}

	public void UnlockCharacter(){
	}
}
