/*
 * Fires an area weapon. When the controller has any target and the cooldown in xsWeapon has
 * passed, it plays the effect and sound and damages every object in getTargets at once. Enemies
 * tracked in currentTargets get speed_percent_decrease reset to 0 when they leave the trigger, and
 * all of them are reset when this object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class xsNuclearBaseMovement : MonoBehaviour {

	private xsGameController gc;
	private xsWeapon weapon;
	private xsWeaponController weaponController;
	private List<GameObject> currentTargets;
	private AudioSource audio_fire;
	public ParticleSystem effectSystem;

	// Use this for initialization
	void Start () {
		gc = xsGameController.GetController ();
		weapon = xsWeaponCache.getWeapon (this.gameObject);
		weaponController = xsWeaponCache.getWeaponController (this.gameObject);
		audio_fire = GetComponent<AudioSource> ();
		currentTargets = new List<GameObject> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (gc != null && gc.isPause ()) {
			return;
		}

		if (!weapon.active || weapon.isUpgrading) {
			return;
		}

		GameObject target = weaponController.getTarget ();
		// getTarget only gates firing; the damage goes to the whole target list.
		if (target != null) {
			if (Time.time >= weapon.NextFireTime) {
				fireTarget(weaponController.getTargets());
			}
		}
	}

	public void fireTarget(List<GameObject> targets) {
		// The cooldown is set before any damage is dealt. It is half of ReloadTime, so a
		// ReloadTime of 4 fires every 2 seconds.
		weapon.NextFireTime = Time.time + weapon.ReloadTime * 0.5f;
		if (effectSystem != null && effectSystem.isPlaying == false) {
			effectSystem.Play ();
		}
		if (audio_fire != null && audio_fire.isPlaying == false) {
			audio_fire.Play ();
		}
		for (int i = 0; i < targets.Count; i++) {
			GameObject target = targets [i];
			if (target == null) {
				continue;
			}
			xsEnemyController enemyCon = xsEnemyCache.getEnemyController (target);
			if (enemyCon != null) {
				enemyCon.addHealth (-weapon.Damage);
			}
		}
	}

	void OnTriggerExit(Collider other) {
		if (weapon.effectWithEnemy (other.tag)) {
			xsEnemy enemy = xsEnemyCache.getEnemy (other.gameObject);
			if (enemy != null) {
				enemy.speed_percent_decrease = 0;
			}
			for (int i = 0; i < currentTargets.Count; i++) {
				if (currentTargets [i] == other) {
					currentTargets.RemoveAt (i);
					break;
				}
			}
		}
	}

	public void OnDestroy() {
		// Always takes the first entry and removes it, so the list is empty afterwards.
		while (currentTargets.Count > 0) {
			GameObject obj = currentTargets [0];
			if (obj != null) {
				xsEnemy enemy = xsEnemyCache.getEnemy (obj);
				enemy.speed_percent_decrease = 0;
			}
			currentTargets.RemoveAt (0);
		}
	}
}
