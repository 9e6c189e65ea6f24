/*
 * Timer for the freeze extra: fireFreeze loads freeze_time, Update counts down and disables the
 * component once the time falls below zero, and isFreeze reports whether a freeze is running.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsExtraFreeze : MonoBehaviour {

	public float freeze_time;
	[HideInInspector]
	public float freeze_currenttime;

	// Update is called once per frame
	void Update () {
		freeze_currenttime -= Time.deltaTime;
		if (freeze_currenttime < 0) {
			freeze_currenttime = 0;
			enabled = false;
		}
	}

	public void fireFreeze() {
		freeze_currenttime = freeze_time;
	}

	public bool isFreeze() {
		return freeze_currenttime > 0;
	}

	public Image getIcon() {
		Transform item = transform.Find ("Item");
		if (item != null) {
			xsExtraItem xitem = item.GetComponent<xsExtraItem> ();
			if (xitem != null) {
				return xitem.getIcon ();
			}
		}
		return null;
	}
}
