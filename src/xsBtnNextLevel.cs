using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class xsBtnNextLevel : MonoBehaviour
{
	private void Start()
	{
		// The button is wired only if a following level exists; otherwise the Button component is
		// disabled.
		if (Level.getCurrentLevel() + 1 < Level.getMaxLevel())
		{
			base.GetComponent<Button>().onClick.AddListener(delegate()
			{
				this.NextLevel();
			});
			return;
		}
		base.GetComponent<Button>().enabled = false;
	}

	private void NextLevel()
	{
		if (this.processing)
		{
			return;
		}
		this.processing = true;
		int num = Level.getCurrentLevel() + 1;
		if (num <= Level.getMaxLevel())
		{
			// Scene names are zero-padded to two digits: level 7 loads "Level07", level 12 loads
			// "Level12".
			SceneManager.LoadSceneAsync("Level" + ((num <= 9) ? "0" : string.Empty) + num);
		}
		this.processing = false;
	}

	private bool processing;
}
