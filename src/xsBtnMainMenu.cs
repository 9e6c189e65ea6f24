/*
 * Button clicks show the main menu through the menu manager; the processing flag ignores a
 * re-entrant call made during showMainMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class xsBtnMainMenu : MonoBehaviour
{
	private void Start()
	{
		GetComponent<Button>().onClick.AddListener(delegate()
		{
			this.showMenu();
		});
	}

	private void showMenu()
	{
		if (this.processing)
		{
			return;
		}
		this.processing = true;
		xsMenuManager.showMainMenu();
		this.processing = false;
	}

	private bool processing;
}
