using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plain class, not a MonoBehaviour. It is created on first Instance access and lives for the whole
/// session.
/// </summary>
public class LoadScenesManager  {
	private static LoadScenesManager _instance = null;

	public static LoadScenesManager Instance
    {
        get
        {
			if (_instance == null)
            {
				_instance = new LoadScenesManager();
			}
			return _instance;
		} 
	}

	public void LoadScene(string sceneName)
	{
        SceneManager.LoadScene (sceneName);
	}

    AsyncOperation _sceneLoadOperation;
	public void AsyncLoadScene(string sceneName)
    {
        AsyncLoad(sceneName);
	}
    void AsyncLoad(string sceneName)
    {
        // Activation is allowed, so the scene switches as soon as loading finishes.
        // _sceneLoadOperation keeps only the latest request.
        _sceneLoadOperation = SceneManager.LoadSceneAsync(sceneName);
        _sceneLoadOperation.allowSceneActivation = true;
    }
}
