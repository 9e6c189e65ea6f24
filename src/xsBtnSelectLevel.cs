/*
 * Button handler that ends any running game, shows the loading panel and loads the level-selection
 * scene asynchronously, copying the load progress into the loading panel's slider each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class xsBtnSelectLevel : MonoBehaviour {

	bool processing;

	// Use this for initialization
	void Start () {
		GetComponent<Button> ().onClick.AddListener (delegate {
			StartCoroutine (selectLevel ());
		});
	}

	public IEnumerator<float> selectLevel() {
		// processing blocks re-entry, so repeated clicks during a load start no second scene load.
		if (!processing) {		
			processing = true;
			xsGameController gc = xsGameController.GetController ();
			if (gc != null) {
				gc.endGame ();
			}
			xsMenuManager.showLoading ();
			AsyncOperation async = SceneManager.LoadSceneAsync (xsSceneConfig.SCENE_NAME_SELECTION);
			xsLoading loading = xsLoading.GetLoadingPanel ();
			if (loading != null) {
				Slider progressBar = loading.progressBar;
				if (progressBar != null) {
					while (!async.isDone) {
						progressBar.value = async.progress;
						// Yielding once per frame lets the slider redraw while the scene loads;
						// the loop ends when isDone is set.
						yield return 0f;
					}
				}
			}
			processing = false;
		}
	}

}
