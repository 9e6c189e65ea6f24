/*
 * Keeps the list of enemies in a weapon's range and picks targets from it. Trigger enter and exit
 * add and remove matching objects, and checkCollision sweeps the sphere for enemies already
 * inside; revalidateRange runs that sweep after resizing the sphere to the weapon's range. Other
 * components read the list through getTarget and getTargets.
 */
using UnityEngine;
using System.Collections.Generic;

public class xsWeaponController : MonoBehaviour
{
	private xsWeapon weapon;
	private SphereCollider s_collider;
	private BoxCollider b_collider;
	private float scale;
	private List<GameObject> targets;

	void Start ()
	{
		weapon = xsWeaponCache.getWeapon (this.gameObject);
		targets = new List<GameObject> ();
		s_collider = this.GetComponent<SphereCollider> ();
		scale = this.transform.localScale.x;
		b_collider = this.GetComponent<BoxCollider> ();
		xsSetupUI setup = xsSetupUI.GetUI ();
		if (b_collider != null && setup != null && setup.CELL_WIDTH > 0 && setup.CELL_HEIGHT > 0) {
			// The box is sized to two grid cells wide and two deep.
			b_collider.size = new Vector3 (setup.CELL_WIDTH * 2, 1, setup.CELL_HEIGHT * 2);
		}
		revalidateRange ();
	}

	void OnTriggerEnter (Collider other)
	{
		if (weapon.effectWithEnemy (other.tag))
			addTarget (other.gameObject);
	}

	/// <summary>
	/// kiểm tra va chạm cho lúc ban đầu
	/// </summary>
	public void checkCollision ()
	{
		// The collider radius is local, so it is multiplied by the transform's x scale to get the
		// world radius.
		Collider[] colliders = Physics.OverlapSphere (s_collider.transform.position, s_collider.radius * scale, Layers.getLayerMask (Layers.ENEMY));
		foreach (Collider c in colliders) {
			GameObject go = c.gameObject;
			if (weapon.effectWithEnemy (go.tag)) {
				addTarget(go.gameObject);
			}
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (weapon.effectWithEnemy (other.tag))
			removeTarget (other.gameObject);
	}

	public void addTarget (GameObject go)
	{
		// An enemy reported by both the sweep and trigger enter is stored only once.
		if (targets.Contains (go))
			return;
		targets.Add (go);
	}

	public void removeTarget (GameObject go)
	{
		targets.Remove (go);
	}

	private void OnDestroy ()
	{
		xsWeaponCache.clear (this.gameObject);
	}

	#region --update--
	/// <summary>
	/// để lấy target cho trường hợp thường
	/// </summary>
	public GameObject getTarget ()
	{
		List<GameObject> list = null;
		// Jet targets win when the weapon affects them; otherwise the first enemy-tagged target is
		// returned, or null if there is none.
		if (weapon.effectWithEnemy (Tags.JET)) {
			list = getTargets (Tags.JET);
			if (list.Count > 0) {
				return list [0];
			}
		} 
		list = getTargets (Tags.ENERMY);
		if (list.Count > 0) {
			return list [0];
		}
		return null;
	}

	public List<GameObject> getTargets (string tag)
	{
		return getTargets (this.targets, tag);
	}

	public static List<GameObject> getTargets (List<GameObject> targets, string tag)
	{
		List<GameObject> list = new List<GameObject> ();
		for (int i = 0; i < targets.Count; i++) {
			// Builds a new list each call, skipping destroyed entries, which compare equal to
			// null.
			if (targets [i] != null && targets [i].tag == tag) {
				list.Add (targets [i]);
			}
		}
		return list;
	}
	#endregion
	#region --upgrade--
	/// <summary>
	/// xác thực lại phần collider khi xảy ra thay đổi như nâng cấp
	/// </summary>
	public void revalidateRange ()
	{
		if (s_collider != null) {
			// Range 10 at scale 0.5 gives a local radius of 5.
			s_collider.radius = weapon.Range * scale;
			checkCollision ();
		}
	}

	/// <summary>
	/// nâng cấp cả trong weapon
	/// </summary>
	public void upgrade ()
	{
		if (weapon != null)
			weapon.upgrade ();
		revalidateRange ();
		Transform tflevelbar = this.transform.Find ("WeaponLevelBar");
		if (tflevelbar != null) {
			xsWeaponLevelBar levelBar = tflevelbar.GetComponent<xsWeaponLevelBar> ();
			if (levelBar != null)
				levelBar.updateBar ();
		}
		xsUpSellController usc = xsUpSellController.getController ();
		if (usc != null) {
			usc.updateInfo ();
		}
	}
	#endregion


	/// <summary>
	/// Returns the live list, not a copy, so it can hold destroyed entries and it changes as
	/// enemies enter and leave.
	/// </summary>
	public List<GameObject> getTargets ()
	{
		return targets;
	}
}
