/*
 * Creates a weapon's selection marker and range indicator as children when they are first needed,
 * and shows or hides both together. setSelected also enables or disables the component, so Update
 * keeps the range sized only while the weapon is selected.
 */
using UnityEngine;

public class xsWeaponSelection : MonoBehaviour
{
	private xsGameController gc;
	public GameObject prf_motion,prf_range;
	private GameObject motion,range;
	private bool selected;
	public bool alwaysShowRange = false;
	private xsWeapon weapon;

	void Start ()
	{
		gc = xsGameController.GetController ();
		weapon = xsWeaponCache.getWeapon (this.gameObject);
		if (motion == null) {
			createMotion ();
		}
		if (range == null) {
			createRange ();
		}
	}

	void Update ()
	{
		if (gc != null && gc.isPause())
			return;
		if (selected || alwaysShowRange) {
			if (range != null) {
				Vector3 s = range.transform.localScale;
				// The indicator spans the range's diameter, e.g. x scale 0.5 and Range 10 give 10;
				// it is rescaled only when that value changes, which covers upgrades.
				float scale = this.transform.localScale.x * weapon.Range * 2;
				if (s.x != scale || s.z != scale) {
					range.transform.localScale = new Vector3 (scale, 1, scale);
				}
			}
		}
	}

	private void createRange ()
	{
		if (range == null) {
			if (prf_range != null) {
				Vector3 v = this.transform.position;
				v.y += 2f;
				range = Instantiate (prf_range, v, prf_range.transform.rotation);
				range.transform.parent = this.transform;
			}
		}
	}

	public GameObject getRange ()
	{
		return range;
	}

	private void createMotion ()
	{
		if (motion == null) {
			if (prf_motion != null) {
				Vector3 v = this.transform.position;
				v.y += 1.1f;
				motion = Instantiate (prf_motion, v, prf_motion.transform.rotation);
				motion.transform.parent = this.transform;
				// The marker stays hidden until setSelected shows it.
				motion.SetActive (false);
			}
		}
	}

	public void setSelected (bool b)
	{
		// The objects are also created here, in case this runs before Start.
		if (motion == null) {
			createMotion ();
		}
		if (range == null) {
			createRange ();
		}
		if (motion != null && motion.activeSelf != b) {
			motion.SetActive (b);
		}
		if (range != null && range.activeSelf != b) {
			range.SetActive (b);
		}
		selected = b;
		this.enabled = b;
	}
}
