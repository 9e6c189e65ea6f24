/*
 * Tracks the remaining time of the speed-up extra. fireSpeedUp starts the countdown, Update counts
 * it down with scaled game time and disables the component at zero, and isSpeedUp reports whether
 * it is running. getIcon reads the icon from an item on a child named Item.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsExtraSpeedUp : MonoBehaviour {

  public float speed_up_time;

  [HideInInspector]
  public float speed_up_currenttime;

  public float speed_up_rate = 50;

  void Update() {
    speed_up_currenttime -= Time.deltaTime;
    if (speed_up_currenttime < 0) {
      speed_up_currenttime = 0;
      this.enabled = false;
    }
  }

  public void fireSpeedUp() {
    speed_up_currenttime = speed_up_time;
  }

  public bool isSpeedUp() {
    return speed_up_currenttime > 0;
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
