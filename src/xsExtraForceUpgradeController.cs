/*
 * Button action for the force-upgrade extra. It passes the same gates as the other extras:
 * unlocked, off cooldown, nothing else selected, a board present and a wave started. When cash
 * covers Cost it charges it, starts the xsExtraForceUpgrade timer, revalidates weapons, refreshes
 * the extra bar, starts this item's cooldown and shows a message.
 */
using UnityEngine;

public class xsExtraForceUpgradeController : MonoBehaviour {

	xsExtraItem item;
	xsExtraManager manager;

	// Use this for initialization
	void Start () {
		item = GetComponent<xsExtraItem> ();
		manager = xsExtraManager.getController ();
	}

	public void action() {
		if (item.locked) {
			return;
		}
		if (item.isWaiting ()) {
			return;
		}
		if (manager.onSelected) {
			return;
		}
		xsBoard board = xsBoard.getBoard ();
		if (board == null) {
			return;
		}
		if (board.CurrentWave == 0) {
			return;
		}
		// onSelected is held only for the length of this call; when cash is short nothing is
		// charged and the flag is cleared again.
		manager.onSelected = true;
		int cash = board.Cash;
		int cost = GetComponent<xsExtraItem> ().Cost;
		if (cash >= cost) {
			board.addCash (-cost);
			board.updateBoard ();
			xsExtraForceUpgrade upgrade = xsExtraManager.getController ().upgrade;
			if (upgrade != null) {
				upgrade.fireUpgrade ();
				upgrade.enabled = true;
				// Revalidation runs after fireUpgrade so that weapons see isUpgrade as true.
				validateWeapons ();
			}
			xsExtraBarManager barmanager = xsExtraBarManager.getManager ();
			if (barmanager != null) {
				barmanager.updateBar ();
			}
			item.fireWaiting (true);
			item.playSound ();
			xsMessage.showMsg ("Force-Upgrade system activated");
		}
		manager.onSelected = false;
	}

	/// <summary>
	/// Walks every object tagged Weapon, asking its controller to recompute range and its upgrade
	/// controller to revalidate. Null entries and missing components are skipped.
	/// </summary>
	public static void validateWeapons() {
		GameObject[] weapons = GameObject.FindGameObjectsWithTag (Tags.WEAPON);
		for (int i = 0; i < weapons.Length; i++) {
			if (weapons [i] != null) {
				xsWeaponController wc = xsWeaponCache.getWeaponController (weapons [i]);
				if (wc != null) {
					wc.revalidateRange ();
				}
				xsWeaponUpgradeController wup = weapons [i].GetComponent<xsWeaponUpgradeController> ();
				if (wup != null) {
					wup.revalidate ();
				}
			}
		}
	}

}
