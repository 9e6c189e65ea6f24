/*
 * Binds a slider to the horizontal drag spacing setting. Start loads the saved value, or the
 * default, into the slider and refreshes the preview icon on every change. updateDragConfig writes
 * the slider value to the shared setting and to player prefs only when it differs.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsDragConfigHorizontal : MonoBehaviour {
  private Slider slider;

  public GameObject iconPanel;

  // Use this for initialization
  void Start () {
    slider = GetComponent<Slider>();
    if (slider != null) {
      float value = xsIni.P_ITEM_DRAG_SPACE_HORIZONTAL;
      if (PlayerPrefs.HasKey(xsIni.KEY_ITEM_DRAG_SPACE_HORIZONTAL)) {
        value = PlayerPrefs.GetFloat(xsIni.KEY_ITEM_DRAG_SPACE_HORIZONTAL);
      }
      slider.value = value;
      slider.onValueChanged.AddListener((float a) => {
        onValueChanged();
      });
    }
    // The slider value is set before the listener is added, so this explicit call is what
    // positions the icon at start.
    onValueChanged();
  }

  public void onValueChanged() {
    if (iconPanel != null) {
      xsDragConfigIconPanel panel = iconPanel.GetComponent<xsDragConfigIconPanel>();
      if (panel != null) {
        panel.updatePosition();
      }    
    }
  }

  public void updateDragConfig() {
    if (slider.value != xsIni.P_ITEM_DRAG_SPACE_HORIZONTAL) {
      xsIni.P_ITEM_DRAG_SPACE_HORIZONTAL = slider.value;
      PlayerPrefs.SetFloat(xsIni.KEY_ITEM_DRAG_SPACE_HORIZONTAL, slider.value);
    }
  }

  public float getValue() {
    if (slider != null) {
      return slider.value;
    }
    return 0;
  }

}
