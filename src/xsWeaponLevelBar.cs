/*
 * Shows one star per possible level for the weapon on the parent object, gold up to its current
 * level.
 */
using UnityEngine;
using System.Collections.Generic;

public class xsWeaponLevelBar : MonoBehaviour
{
	private xsWeapon weapon;
	public GameObject prf_star;
	private List<GameObject> list = new List<GameObject>();
	private float star_size = 0.8f;

	void Start ()
	{
		weapon = xsWeaponCache.getWeapon (this.gameObject.transform.parent.gameObject);
		updateBar ();
	}

	public void updateBar ()
	{
		if(weapon == null)
			return;
		if (list.Count <= 0) {
			// Stars are built once, spaced star_size apart and starting one step right of the bar.
			for (int i = 1; i <= weapon._MAX_LEVEL; i++) {
				
				Vector3 v = this.transform.position;
				v.x += star_size * i;

				GameObject obj = Instantiate (prf_star, v, this.transform.rotation);
				obj.transform.parent = this.gameObject.transform;
				list.Add (obj);
			}
		}
	
		for (int i = 0; i < list.Count; i++) {
			xsWeaponStar star = list [i].GetComponent<xsWeaponStar> ();
			if (star != null) {
				// At level 3 of 5, the first three stars are gold.
				star.setStarGold (i + 1 <= weapon.Level);
			}
		}
	}
}
