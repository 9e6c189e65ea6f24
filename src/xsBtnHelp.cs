/*
 * Button handler that opens the help screen through the menu manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsBtnHelp : MonoBehaviour {

  public void action() {
    xsMenuManager.showHelp();
  }
	
}
