/*
 * Timer for the force-upgrade extra. fireUpgrade starts upgrade_time and redraws every
 * xsWeaponLevelBar. Update counts down and, at expiry, redraws the bars again and revalidates
 * every weapon before disabling itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsExtraForceUpgrade : MonoBehaviour {

	public float upgrade_time;
	[HideInInspector]
	public float upgrade_currenttime;
	
	// Update is called once per frame
	void Update () {
		upgrade_currenttime -= Time.deltaTime;
		if (upgrade_currenttime < 0) {
			upgrade_currenttime = 0;
			// The bars and weapons are refreshed after upgrade_currenttime is reset to 0, so
			// isUpgrade already reports false when they read it.
			validateWeaponLevelBar ();
			xsExtraForceUpgradeController.validateWeapons ();
			enabled = false;
		}
	}

    // redraw level bar after out time
	void validateWeaponLevelBar() {
		xsWeaponLevelBar [] bars = FindObjectsOfType<xsWeaponLevelBar> ();
		if (bars != null) {
			for (int i = 0; i < bars.Length; i++) {
				bars [i].updateBar ();
			}
		}
	}

	public void fireUpgrade() {
		upgrade_currenttime = upgrade_time;
		validateWeaponLevelBar ();
	}

	public bool isUpgrade() {
		return upgrade_currenttime > 0;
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
