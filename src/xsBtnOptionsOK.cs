/*
 * Button handler that saves the horizontal and vertical drag settings from the sliders found in
 * the scene, then removes the first menu through the menu manager.
 */
using UnityEngine;

public class xsBtnOptionsOK : MonoBehaviour {
  public void onOK() {
    xsDragConfigHorizontal dragConfigHorizontal = FindObjectOfType<xsDragConfigHorizontal>();
    if (dragConfigHorizontal != null) {
      dragConfigHorizontal.updateDragConfig();
    }
    xsDragConfigVertical dragConfigVertical = FindObjectOfType<xsDragConfigVertical>();
    if (dragConfigVertical != null) {
      dragConfigVertical.updateDragConfig();
    }
    xsMenuManager.removeFirst();
  }
}
