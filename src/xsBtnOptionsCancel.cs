/*
 * Button handler that removes the first menu through the menu manager, saving nothing.
 */
using UnityEngine;

public class xsBtnOptionsCancel : MonoBehaviour {
  public void onCancel() {
    xsMenuManager.removeFirst();
  }
}
