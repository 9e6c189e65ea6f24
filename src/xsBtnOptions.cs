/*
 * Button clicks show the options screen through the menu manager; the processing flag ignores a
 * re-entrant call made during showOptions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class xsBtnOptions : MonoBehaviour
{
	private void Start()
	{
		GetComponent<Button>().onClick.AddListener(delegate()
		{
			this.showOptions();
		});
	}

	private void showOptions()
	{
		if (this.processing)
		{
			return;
		}
		this.processing = true;
		xsMenuManager.showOptions();
		this.processing = false;
	}

	private bool processing;
}
