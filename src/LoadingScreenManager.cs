/*
 * Switches to the scene with the given build index through SceneManager.LoadScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreenManager : MonoBehaviour
{
	public static void LoadScene(int sceneNumber)
	{
		SceneManager.LoadScene(sceneNumber);
	}
}
