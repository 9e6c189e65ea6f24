/*
 * Restart button that ends the running game, shows the loading screen and reloads the mission
 * scene for the saved current level while copying load progress into the loading slider.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class xsBtnRestart : MonoBehaviour {
	private bool processing = false;
	
	// Use this for initialization
	void Start () {
		Button btn = GetComponent<Button> ();
		btn.onClick.AddListener (() => StartCoroutine(restart()));
	}
	
	public System.Collections.Generic.IEnumerator<float> restart() {
		// Ignores repeated clicks while a load runs; the flag is cleared only when the coroutine
		// reaches its end.
		if (!processing) {
			processing = true;
			
			xsGameController gc = xsGameController.GetController ();
			if (gc != null) {
				gc.endGame ();
			}
			
			xsMenuManager.showLoading ();
			
			int level = Level.getCurrentLevel ();
			// No saved current level reads as 0, so the restart falls back to mission 1. The scene
			// name is the mission prefix followed by the number.
			if (level <= 0) {
				level = 1;
			}
			AsyncOperation async = SceneManager.LoadSceneAsync (xsSceneConfig.SCENE_NAME_MISSION + level);

			xsLoading loading = xsLoading.GetLoadingPanel ();
			if (loading != null) {
				Slider progressBar = loading.progressBar;
				if (progressBar != null) {
					while(!async.isDone) {
						progressBar.value = async.progress;
						yield return 0f;
					}
				}
			}
			
			processing = false;
		}
	}
}
