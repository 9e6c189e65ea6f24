/*
 * Tracks the remaining time of the slow-down extra. fireSlowDown starts the countdown, Update
 * counts it down with scaled game time and disables the component at zero, and isSlowDown reports
 * whether it is running. getIcon reads the icon from an item on a child named Item.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsExtraSlowDown : MonoBehaviour {

  public float slow_down_time;

  [HideInInspector]
  public float slow_down_currenttime;

  public float slow_down_rate = 50;

  void Update() {
    slow_down_currenttime -= Time.deltaTime;
    if (slow_down_currenttime < 0) {
      slow_down_currenttime = 0;
      this.enabled = false;
    }
  }

  public void fireSlowDown() {
    slow_down_currenttime = slow_down_time;
  }

  public bool isSlowDown() {
    return slow_down_currenttime > 0;
  }

  public Image getIcon() {
    Transform itemTransform = transform.Find("Item");
    if (itemTransform != null) {
      xsExtraItem item = itemTransform.GetComponent<xsExtraItem>();
      if (item != null) {
        return item.getIcon();
      }
    }

    return null;
  }

}
