/*
 * Opens a store page in the browser or store app when openMarket is called.
 */
using UnityEngine;

public class xsBtnMoreGame : MonoBehaviour
{
	public void openMarket()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Games+Maker");
	}
}
