/*
 * Scene-wide hub for shared references and game-state switching. Awake hides the main menu and
 * levels roots, starts DOTween, publishes this instance as GameGlobals, and loads currency and
 * energy. Start then picks the first state: players with at most one tutorial step go straight
 * into StartLevel. SetGameState hides every panel and then routes by state: main menu shows the
 * menu root and runs Init for UI, music and social login; levels starts the exit transition and
 * scene load; editor goes straight to FinishLevelLoad. ResetGame wipes saved data and reloads the
 * intro.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Globals : MonoBehaviour {

	public static Globals GameGlobals;
	[Header("References")]
	public Currency softCurrency;
	public UIAnimation uiAnimation;

	public UI_ManagerMenu ui_managerMenu;
	public CameraSceneController _camSceneController;
	public LoadScene _loadScene;
	public UI_Permanent ui_perm;
	public EnergyControl energyControl;


	public Sprite _energyIcon;
	public Sprite _flowerIcon;


	[Header("gameplayData")]
	public LevelData StartLevel;
	public GameplayData gameplayData;

	[Header("MainMenu")]
	public GameObject _MainMenuObject;

	[Header("Levels")]
	public GameObject _LevelsObject;

	public GameManager _gameManager;

	[Header("DEBUG")]
	[Range(-1,6)]
	public int _DEBUG_overwriteTutorialStep = -1;

	public MainGameState _debugState = MainGameState.mainMenu;


	public QuestType activeQuestType = QuestType.None;

	void Awake ()
	{
		_LevelsObject.SetActive (false);
		_MainMenuObject.SetActive (false);

		DOTween.Init (null, null, null);

		// This is assigned in Awake so other scripts can reach the instance from their Start
		// methods.
		GameGlobals = this;
		// Cleared on every Awake; ResetGame sets it back to true after deleting the save.
		SaveLoad.ignoreSave = false;
		SaveLoad.LoadCurrency ();
		energyControl.Init ();
	}

	void Start ()
	{
		MainGameState _gameState = MainGameState.mainMenu;
		// The editor debug state skips the tutorial redirect, even for a new player.
		if (SaveLoad.GetTutorialSteps() <= 1 && _debugState != MainGameState.editor ) {
			PersistantData.LevelDataToPlay = StartLevel;
			_gameState = MainGameState.levels;
		}
				
		SetGameState (_gameState);

	}

	public void Init(){

		ui_managerMenu.Init ();

		Singleton<AudioObject>.Instance.GetObject ();
		// Music starts one second after the menu is set up; the call is by name, so StartMusic
		// must keep its name.
		Invoke("StartMusic",1F); 

		// Connects only if no attempt has been made yet, so returning to the menu does not retry.
		if (!Singleton<SocialManager>.Instance.TriedtoConnect) {
			Singleton<SocialManager>.Instance.SocialConnect();
		}
	}

	void StartMusic ()
	{
		Singleton<AudioObject>.Instance.Music.SetAmbientType (MusicManager.AmbientType.Forest, true,0);
		Singleton<AudioObject>.Instance.Music.SetMusicType (MusicManager.MusicType.Town, true,0);
	}


	/// <summary>
	/// Returns the seconds left until startTime plus duration, measured against local DateTime.Now,
	/// or 0 once that moment has passed. For example, a 30-second timer started 10 seconds ago
	/// returns about 20.
	/// </summary>
	public static float CheckTimeLeft(System.DateTime startTime, float duration) {
		System.DateTime endTime = startTime.AddSeconds(duration);
		TimeSpan timeDiff = endTime.Subtract(DateTime.Now);
        if (DateTime.Compare(endTime, DateTime.Now) < 0) {
            return 0;
        }
		else {
			return (float)timeDiff.TotalSeconds;
		}
	}


	#region CHEAT

	public void UnlockAllLevels(){
		PersistantData.AllLevelUnlocked = true;
	}

	public void CHEAT_SoftCurreny(){
		softCurrency.AddSoftCurrency(1000);
	}



	public void CHEAT_HardCurreny(){
		softCurrency.AddHardCurrency(100);
	}

	#endregion CHEAT

	#region SETTING 

	public void EnableSound()
	{
		AudioListener.volume = 1;
	}

	public void DisableSound()
	{
		AudioListener.volume = 0;
	}

	public void PlayUiClick()
	{
		Singleton<AudioObject>.Instance.Audio.Play_SFX(GartenixAudioManager.SFX.UI_Click);
	}
	#endregion SETTIFNG
	
	#region Reset/Tutorial

	public void LoadTutorial()
	{
		PersistantData.isFirstPlay = true;
		PersistantData.LevelToPlay = 0;
		SceneManager.LoadScene("IntroCinematic");
	}

	public void ResetGame()
	{
		// Reset All Playerdata 
		PersistantData.ResetPersistantData ();
		// Remove Save 
		SaveLoad.RemoveSave();
		// This is set after RemoveSave, so saving is skipped until the next Awake clears it.
		SaveLoad.ignoreSave = true;
		// Start over..
		Invoke("LoadTutorial",1f);
	}
	#endregion Reset/Tutoial

	#region Debug
	public void _UnlockAllLevels(){
		PersistantData.AllLevelUnlocked = true;
	}

	public void StartRunner(int area, int level){
		Singleton<AudioObject>.Instance.Music.StopMusic ();

		PersistantData.AreaToPlay = area;
		PersistantData.LevelToPlay = level;

		// Saves before the scene change.
		SaveLoad.Save ();
		SceneLoader.LoadNewScene ("Runner_levels");
	}



	#endregion Debug




	public void SetGameState(MainGameState _state){
		// Every panel is hidden and the particles are stopped first, so nothing from the previous
		// state stays on screen.
		_gameManager.gameUI.HideAllPanels ();
		ui_managerMenu.HideAllPanels ();
		ui_perm.ui_currency.Init ();
		ui_perm.ui_particles.Stop();

		switch (_state) {
			case MainGameState.editor:
				FinishLevelLoad();
			break;
			case MainGameState.mainMenu:
				ui_perm.ui_Energy.OpenPanel(false);
				FinishMainMenuLoad();
			break;
			case MainGameState.levels:
				ui_perm.ui_Energy.ClosePanel();
				_camSceneController._transitionFX.TransitionExit();	
				_loadScene.LoadGameScene();
			break;
		}


	}

	void FinishMainMenuLoad(){
		_camSceneController._transitionFX.TransitionEnter();
		_camSceneController.SetCameraState (MainGameState.mainMenu);
		_LevelsObject.SetActive (false);
		_MainMenuObject.SetActive (true);
		_loadScene.UnloadScene();
			
		Init ();
	}


	public void FinishLevelLoad(){
		_camSceneController.SetCameraState (MainGameState.levels);
		_MainMenuObject.SetActive (false);
		_LevelsObject.SetActive (true);

		_gameManager.Init();

		_camSceneController._transitionFX.TransitionEnter();

	}


}
