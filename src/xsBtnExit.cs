/*
 * Button clicks call action, which opens the exit dialog through the menu manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsBtnExit : MonoBehaviour
{
	private void Start()
	{
		GetComponent<Button>().onClick.AddListener(delegate()
		{
			this.action();
		});
	}

	public void action()
	{
		xsMenuManager.showExitDialog();
	}
}
