/*
 * Button clicks show the AdController banner, pause the game and open the in-game menu; a click is
 * ignored while the game is already paused or during a re-entrant call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class xsBtnMenu : MonoBehaviour
{
	private void Start()
	{
		this.gc = xsGameController.GetController();
		GetComponent<Button>().onClick.AddListener(delegate()
		{
			this.showMenu();
		});
	}

	private void showMenu()
	{
		if (this.processing || this.gc.isPause())
		{
			return;
		}
		this.processing = true;
		AdController.showBanner();
		xsGameController.GetController().setPause(true);
		xsMenuManager.showMenu();
		this.processing = false;
	}

	private bool processing;

	private xsGameController gc;
}
