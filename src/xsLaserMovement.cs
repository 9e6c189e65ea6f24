/*
 * Turns a laser turret toward the controller's target and points an xsLazerRay from base_point to
 * it, dealing damage on a cooldown shared through xsWeapon. The beam is hidden by collapsing the
 * ray's end point onto its start, which makes xsLazerRay disable itself; fireTarget re-enables it.
 * currentLevel mirrors weapon.Level so the beam width is rebuilt only when the level changes.
 */
using UnityEngine;

[RequireComponent(typeof(xsWeapon))]
public class xsLaserMovement : MonoBehaviour {

	private xsGameController gc;
	private xsWeapon weapon;
	private int currentLevel;
	private xsWeaponController weaponController;
	public Transform station;
	public Transform base_point;
	private AudioSource audio_fire;
	private xsLazerRay lazerRay;
	private GameObject currentTarget;
	private bool startFire = true;

	// Use this for initialization
	void Start () {
		gc = xsGameController.GetController ();
		weapon = xsWeaponCache.getWeapon (this.gameObject);
		weaponController = xsWeaponCache.getWeaponController (this.gameObject);
		audio_fire = GetComponent<AudioSource> ();
		lazerRay = GetComponent<xsLazerRay> ();
		lazerRay.startPoint = base_point;
	}
	
	// Update is called once per frame
	void Update () {
		if (gc != null && gc.isPause ()) {
			return;
		}

		if (!weapon.active) {
			return;
		}

		if (weapon.isUpgrading) {
			if (lazerRay.endPoint != lazerRay.startPoint) {
				lazerRay.endPoint = lazerRay.startPoint;
			}
			return;
		}

		// currentLevel starts at 0, so the first frame with a nonzero level also sets the beam
		// width.
		if (currentLevel != weapon.Level) {
			// upgrade laze ray width
			if (lazerRay != null) {
				currentLevel = weapon.Level;
				lazerRay.upgrade (currentLevel);
			}
		}

		GameObject target = weaponController.getTarget ();
		// A change of target, including to or from null, makes the fire sound start again on the
		// next engagement.
		if (currentTarget != target) {
			startFire = true;
			currentTarget = target;
		}
		if (target != null) {
			if (startFire && audio_fire != null && audio_fire.isPlaying == false) {
				audio_fire.Play ();
			}
			float step = weapon.RotateSpeed * Time.deltaTime;
			Vector3 targetDir = target.transform.position - station.position;
			Vector3 newDir = Vector3.RotateTowards (station.forward, targetDir, step, 0.0F);
			newDir.y = 0;
			station.rotation = Quaternion.LookRotation (newDir, new Vector3 (0, 1, 0));
			fireTarget (target);

			startFire = false;
		} else {
			lazerRay.endPoint = lazerRay.startPoint;
			startFire = true;
		}
	}

	public void fireTarget(GameObject target) {
		if (target != null) {
			lazerRay.endPoint = target.transform;
		} else {
			lazerRay.endPoint = base_point;
		}
		if (!lazerRay.enabled) {
			lazerRay.enabled = true;
		}
		if (Time.time >= weapon.NextFireTime) {
			// Waits half of ReloadTime between hits. A ReloadTime of 1 gives one hit every 0.5
			// seconds while the beam stays on the target.
			weapon.NextFireTime = Time.time + weapon.ReloadTime * 0.5f;
			xsEnemyController enemyCon = xsEnemyCache.getEnemyController (target);
			if (enemyCon != null) {
				enemyCon.addHealth (-weapon.Damage);
			}
		}
	}
}
