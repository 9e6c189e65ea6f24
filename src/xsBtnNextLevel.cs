/*
 * Advances to the next mission scene on click; on the last level the Button is disabled in Start,
 * so no listener is added.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class xsBtnNextLevel : MonoBehaviour
{
	private void Start()
	{
		if (Level.getCurrentLevel() + 1 <= Level.getMaxLevel())
		{
			GetComponent<Button>().onClick.AddListener(delegate()
			{
				this.NextLevel();
			});
			return;
		}
		GetComponent<Button>().enabled = false;
	}

	private void NextLevel()
	{
		if (this.processing)
		{
			return;
		}
		this.processing = true;
		// Rechecked since the current level may change after Start; current 4 of max 5 loads
		// mission 5.
		int nextLevel = Level.getCurrentLevel() + 1;
		if (nextLevel <= Level.getMaxLevel())
		{
			// The next mission becomes the current level before its scene, "Zone" + number, loads.
			Level.setCurrentLevel(nextLevel);
			SceneManager.LoadSceneAsync(xsSceneConfig.SCENE_NAME_MISSION + nextLevel);
		}
		this.processing = false;
	}

	private bool processing;
}
