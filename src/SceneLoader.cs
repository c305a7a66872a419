/*
 * Loads the scene named SceneName additively, keeping the currently loaded scenes open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {

	public string SceneName;

	public void LoadScene()
	{
		SceneManager.LoadScene(SceneName, LoadSceneMode.Additive);
	}
}
