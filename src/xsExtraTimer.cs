/*
 * Counts down an extra's cooldown, shown as whole seconds in a child TimeWait text, and pauses
 * with the game. When the count reaches zero it clears the text, asks the item to update its
 * status and disables itself, so it runs again only after being re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsExtraTimer : MonoBehaviour {
  private xsGameController gc;

  private Text txtTimeWait;

  [HideInInspector]
  public float time_wait_count;

  private xsExtraItem item;

  void Start () {
    gc = xsGameController.GetController();
    item = GetComponent<xsExtraItem>();
    Transform txtWaitTransform = transform.Find("TimeWait");
    if (txtWaitTransform != null) {
      txtTimeWait = txtWaitTransform.GetComponent<Text>();
      if (txtTimeWait != null) {
        txtTimeWait.text = string.Empty;
      }
    }
  }

  void Update() {
    if (gc != null) {
      if (gc.isPause()) {
        return;
      }
    }

    if (time_wait_count > 0) {
      time_wait_count -= Time.deltaTime;
      if (time_wait_count < 0) {
        time_wait_count = 0;
      }
      if (txtTimeWait != null) {
        // The cast truncates, so 2.7 seconds left shows as 2 and the final second shows as 0.
        txtTimeWait.text = (int)time_wait_count + string.Empty;
      }
    }
    else {
      if (txtTimeWait != null && txtTimeWait.text != string.Empty) {
        txtTimeWait.text = string.Empty;
      }
      if (item != null) {
        item.updateStatus();
      }
      this.enabled = false;
    }
  }
}
