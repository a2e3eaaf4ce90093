/*
 * Additively loads the scene named by PersistantData.LevelDataToPlay after unloading any scene
 * this component loaded before. The new name is kept in _activeScene so a later call or
 * UnloadScene can remove it. The coroutine holds activation back for at least _minTime seconds,
 * then lets the scene activate and calls Globals.GameGlobals.FinishLevelLoad.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour 
{
	public Text subHeader;
	public string _activeScene = string.Empty;

	private AsyncOperation _load;
	public bool _doneLoad;
	private float _minTime = 1f;

	public void LoadGameScene()
	{
		if(_activeScene != string.Empty)
		{
			UnloadScene();
		}

		if(PersistantData.LevelDataToPlay!=null )
		{
			_activeScene = PersistantData.LevelDataToPlay.SceneName;
			this.StartCoroutine(LoadSceneControl());
		}
	}

	IEnumerator LoadSceneControl ()
	{
		_doneLoad = false;
		_load = SceneManager.LoadSceneAsync(PersistantData.LevelDataToPlay.SceneName, LoadSceneMode.Additive);
		_load.allowSceneActivation = false;

		float _t = 0;
		// At 60 frames per second, the 1 second minimum takes about 60 frames.
		while (_t < _minTime)
		{
			_t += Time.deltaTime;
			yield return null;
		}
	
		_load.allowSceneActivation = true;

		_doneLoad = true;
		Globals.GameGlobals.FinishLevelLoad();
	}

	public void UnloadScene()
	{
		if(_activeScene != string.Empty )
		{
			SceneManager.UnloadSceneAsync(_activeScene);
			_activeScene = string.Empty;
		}
	}
	void GetScene()
	{

		SceneManager.LoadScene (PersistantData.LevelDataToPlay.SceneName, LoadSceneMode.Additive);
	}
}
