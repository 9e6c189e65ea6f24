/*
 * Countdown for the money-add extra: fireAdditional loads additional_time, Update counts down and
 * disables the component once the time falls below zero, and isAdditional reports whether it is
 * still running.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsExtraAdditionalMoney : MonoBehaviour {

	public float additional_time;
	[HideInInspector]
	public float additional_currenttime;
	public float additional_rate = 50;

	// Use this for initialization
	void Start () {
		getIcon ();
	}
	
	// Update is called once per frame
	void Update () {
		additional_currenttime -= Time.deltaTime;
		if (additional_currenttime < 0) {
			additional_currenttime = 0;
			// Disabling stops Update, so whoever fires the timer must enable the component again.
			enabled = false;
		}
	}

	public void fireAdditional() {
		additional_currenttime = additional_time;
	}

	public bool isAdditional() {
		return additional_currenttime > 0;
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
