/*
 * Changes scenes by way of a "Loader" scene. The target name, and optionally a header and subtext,
 * go into static fields that stay readable after the Loader scene is loaded. The instance
 * Load_NewScene resets the time scale and loads after half a second, while the static LoadNewScene
 * loads at once and clears useHeader.
 */
using UnityEngine;

public class SceneLoader : GenericSingletonClass<SceneLoader>
{
	public bool LoadFromLoader = true;

	public static string SceneNameToLoad = string.Empty;
    public static bool useHeader = false;
	private static string LoadingScene = "Loader";
    public static string levelHeader = string.Empty;
    public static string subText = string.Empty;
  
    
        /// <summary>
        /// Sets useHeader and the texts before delegating, so they are in place when the Loader
        /// scene opens.
        /// </summary>
        public void LoadNewScene(string name, string _levelHeader, string _subText)
    {
        useHeader = true;
        levelHeader = _levelHeader;
        subText = _subText;
        Load_NewScene(name);
    }

        /// <summary>
        /// Loads the new scene. Used in the Loader Scene
        /// </summary>
        /// <param name="name">Name of new scene.</param>
        static public void LoadNewScene(string name)
    {
        useHeader = false;
		SceneNameToLoad = name;
		UnityEngine.SceneManagement.SceneManager.LoadScene (LoadingScene);
	}

	public void Load_NewScene(string name)
	{
        // Invoke runs on scaled time, so resetting timeScale to 1 keeps a paused game from holding
        // back the delayed load.
        Time.timeScale = 1;
		SceneNameToLoad = name;
        if (GameManager.gameManager != null)
        {
            Invoke("LoadLoader", 0.50f);
        }
        else
        {
            Invoke("LoadLoader", 0.50f);
        }
	}

    void LoadLoader()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(LoadingScene);
    }
}
