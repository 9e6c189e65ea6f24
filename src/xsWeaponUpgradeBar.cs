/*
 * Shows the parent weapon's upgrade progress as ten segments, each worth ten percent, read from
 * the parent's upgrade controller. Segments are built on the first nonzero step and destroyed when
 * the upgrade ends, after which the component disables itself until it is enabled again.
 */
using UnityEngine;
using System.Collections.Generic;

public class xsWeaponUpgradeBar : MonoBehaviour
{
	private xsGameController gc;
	private xsWeapon weapon;
	public GameObject prf_item;
	private List<GameObject> list = new List<GameObject> ();
	private float item_size = 0.4f;
	private int currentPercent;
	private xsWeaponUpgradeController wuc;

	void Start ()
	{
		gc = xsGameController.GetController ();
		weapon = xsWeaponCache.getWeapon (this.gameObject.transform.parent.gameObject);
		wuc = this.gameObject.transform.parent.GetComponent<xsWeaponUpgradeController> ();
	}

	void Update ()
	{
		// Without a game controller the bar never advances.
		if (gc == null || gc.isPause ())
			return;
		if (weapon == null || wuc == null) {
			this.enabled = false;
			return;
		}
		if (!weapon.isUpgrading) {
			if (currentPercent > 0) {
				if (currentPercent > 0) {
					currentPercent = 0;
					updateBar ();
				}
				this.enabled = false;
				return;
			}
			this.enabled = false;
		} else {
			float percent = wuc.getPercentCompleted ();
			if (currentPercent != (int)(percent / 10)) {
				// Stores tenths completed, e.g. 47 percent gives 4, and redraws only when that
				// count changes.
				currentPercent = (int)(percent / 10);
				updateBar ();
			}
		}
	}

	public void updateBar ()
	{
		if (weapon == null)
			return;
		if (currentPercent <= 0) {
			if (list.Count > 0) {
				for (int i = list.Count - 1; i >= 0; i--) {
					Object.Destroy (list [i]);
				}
			}
			list.Clear ();
		} else {
			int size = 10;
			if (list.Count <= 0) {
				for (int i = 1; i <= size; i++) {
				
					Vector3 v = this.transform.position;
					v.x += item_size * i;

					GameObject obj = Instantiate (prf_item, v, this.transform.rotation);
					obj.transform.parent = this.gameObject.transform;
					list.Add (obj);
				}
			}
			for (int i = 0; i < list.Count; i++) {
				xsWeaponUpgradeItem item = list [i].GetComponent<xsWeaponUpgradeItem> ();
				if (item != null) {
					// With currentPercent 4, segments 1 to 4 are lit.
					item.setItemActive (i + 1 <= currentPercent);
				}
			}
		}
	}
}
