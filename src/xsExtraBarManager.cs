/*
 * Drives the on-screen bar of active timed extras. At start it collects, in child order, the
 * children whose names begin with Slot. updateBar asks xsExtraManager which of speed-up,
 * slow-down, freeze, money-add and force-upgrade are running, fills slots from the first onward
 * with each one's icon and remaining time, and hides every leftover slot. Slots call updateBar
 * again when their own time runs out, so the bar closes up gaps.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class xsExtraBarManager : MonoBehaviour {

	public static xsExtraBarManager s_cache;

	private List<GameObject> slots;

	// Use this for initialization
	void Start () {
		slots = new List<GameObject> ();
		for (int i = 0; i < this.transform.childCount; i++) {
			if (this.transform.GetChild (i).name.StartsWith("Slot")) {
				slots.Add (this.transform.GetChild (i).gameObject);
			}
		}
		updateBar ();
	}

	public void updateBar() {
		xsExtraManager manager = xsExtraManager.getController ();
		// index counts filled slots. For example, with only freeze and money-add active they take
		// slots 0 and 1 in the fixed order below, and slots 2 onward are hidden.
		int index = 0;
		if (manager != null) {
			if (manager.getExtraSpeedUp () != null 
				&& manager.getExtraSpeedUp ().isSpeedUp ()) {
				addBar (index++, manager.getExtraSpeedUp ().getIcon (), manager.getExtraSpeedUp ().speed_up_currenttime);
			}
			if (manager.getExtraSlowDown () != null 
				&& manager.getExtraSlowDown ().isSlowDown ()) {
				addBar (index++, manager.getExtraSlowDown ().getIcon (), manager.getExtraSlowDown ().slow_down_currenttime);
			}
			if (manager.getExtraFreeze () != null 
				&& manager.getExtraFreeze ().isFreeze ()) {
				addBar (index++, manager.getExtraFreeze ().getIcon (), manager.getExtraFreeze ().freeze_currenttime);
			}	
			if (manager.getExtraAdditionalMoney () != null 
				&& manager.getExtraAdditionalMoney ().isAdditional ()) {
				addBar (index++, manager.getExtraAdditionalMoney ().getIcon (), manager.getExtraAdditionalMoney ().additional_currenttime);
			}	
			if (manager.getExtraForceUpgrade() != null 
				&& manager.getExtraForceUpgrade().isUpgrade()) {
				addBar (index++, manager.getExtraForceUpgrade().getIcon (), manager.getExtraForceUpgrade().upgrade_currenttime);
			}	
		}
		for (int i = index; i < slots.Count; i++) {
			xsExtraBarSlot slot = slots [i].GetComponent<xsExtraBarSlot> ();
			slot.setSlotActive (false);
		}
	}

	/// <summary>
	/// Expects index to be below the number of slots. The sprite is copied only when both images
	/// exist; the slot then counts the given seconds down by itself.
	/// </summary>
	public void addBar(int index, Image img, float time) {
		xsExtraBarSlot slot = slots [index].GetComponent<xsExtraBarSlot> ();
		if (slot != null) {
			if (slot.image != null && img != null) {
				slot.image.sprite = img.sprite;
			}
		}
		slot.time = time;
		slot.setSlotActive (true);
	}

	/// <summary>
	/// Finds the object tagged ExtraBar once and caches its component in s_cache. While nothing is
	/// found, each call searches again and returns null.
	/// </summary>
	public static xsExtraBarManager getManager() {
		if (s_cache == null) {
			GameObject manager = GameObject.FindGameObjectWithTag (Tags.EXTRABAR);
			if (manager != null) {
				s_cache = manager.GetComponent<xsExtraBarManager> ();
			}
		}
		return s_cache;
	}

}
