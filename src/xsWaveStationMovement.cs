/*
 * Runs a slowing tower: each shot damages every target the weapon controller holds, raises their
 * slow, attaches one wave effect and draws lightning to them. Firing waits for unpause, an active
 * weapon that is not upgrading, and the next fire time, and the fire sound loops while a target
 * exists. Slowed enemies are kept in currentTargets so that trigger exit and destroy can reset
 * their slow.
 */
using UnityEngine;
using System.Collections.Generic;

public class xsWaveStationMovement : MonoBehaviour
{
	private xsGameController gc;
	private xsWeapon weapon;
	private xsWeaponController weaponController;
	private AudioSource audio_fire;
	private List<GameObject> currentTargets;
	public int MaxLightingNumber;
	/// <summary>
	/// Shared by every station, this caps how many wave effects get instantiated when the pool is
	/// empty.
	/// </summary>
	public static int EnemyEffectCount = 0;
	public static int MaxEnemyEffects = 15;
	public Transform station;
	public Transform base_point;
	public GameObject lighting,enemyWaveEffect;
	public float[] percent_decrease = new float[]{ 0, 30, 35, 40, 45, 50 };
	public float[] time_decrease = new float[]{ 0, 3, 4, 5, 6, 7 };
	public float[] light_width = new float[]{ 1, 1.5f, 1.75f, 2, 2.5f };

	void Start () {
		gc = xsGameController.GetController ();
		weapon = xsWeaponCache.getWeapon (this.gameObject);
		weaponController = xsWeaponCache.getWeaponController (this.gameObject);
		audio_fire = this.GetComponent<AudioSource> ();
		currentTargets = new List<GameObject> ();
	}

	void Update ()
	{
		if (gc != null && gc.isPause ())
			return;
		if (!weapon.active || weapon.isUpgrading)
			return;
		GameObject target = weaponController.getTarget ();
		if (target != null) {
			if (audio_fire != null && !audio_fire.isPlaying) {
				audio_fire.Play ();
			}
			if (Time.time >= weapon.NextFireTime) {
				fireTarget (weaponController.getTargets ());
			}
		} else {
			if (audio_fire != null && audio_fire.isPlaying) {
				audio_fire.Stop ();
			}
		}
	}

	public void fireTarget (List<GameObject> targets)
	{
		// The interval is half the reload time, e.g. ReloadTime 2 lets the station fire again 1
		// second later.
		weapon.NextFireTime = Time.time + weapon.ReloadTime * 0.5f;

		for (int i = 0; i < targets.Count; i++) {

			GameObject go = targets [i];
			if (go == null)
				continue;
			
			xsEnemy enemy = xsEnemyCache.getEnemy (go);

			xsEnemyController ec = xsEnemyCache.getEnemyController (go);
			if (ec != null) {

				ec.addHealth (-weapon.Damage);

				// A wave effect is attached only to an enemy that has none and is not being
				// destroyed, so repeated hits do not stack effects.
				if (ec.listWaveEffect.Count == 0 && !enemy.active_destroy) {
					Vector3 en_point = ec.transform.position;
					en_point.y = en_point.y + 0.01f;

					GameObject objEffect = xsPool.get (xsPool.TYPE_ENEMY_WAVE_EFFECT);
					if(objEffect == null && EnemyEffectCount < MaxEnemyEffects && enemyWaveEffect != null){
						objEffect = Instantiate (	
							enemyWaveEffect,
							en_point,
							enemyWaveEffect.transform.rotation);
						EnemyEffectCount++;
					}
					if (objEffect != null) {
						objEffect.transform.position = en_point;
						objEffect.transform.parent = ec.transform;
						ec.attachWaveEffect (objEffect);
					}
				} 
			}
				
			if (enemy != null) {
				float percentDecrease = getPercentDecrease ();
				// The slow only ever rises here, e.g. an enemy already at 45 keeps 45 when this
				// station offers 35, and only a raised enemy is recorded.
				if (enemy.speed_percent_decrease < percentDecrease) {
					enemy.speed_percent_decrease = percentDecrease;	
					currentTargets.Add (go);
				}

				// Zero gives every target a bolt; otherwise only indices below MaxLightingNumber
				// do, e.g. 2 gives bolts to indices 0 and 1, with skipped null entries still
				// counted.
				bool b_lightning = MaxLightingNumber == 0;
				if (!b_lightning)
					b_lightning = MaxLightingNumber != 0 && i + 1 <= MaxLightingNumber;
				
				if (b_lightning) {

					GameObject objLightning = xsPool.get (xsPool.TYPE_WEAPON_LIGHTING);
					if (objLightning == null) {
						objLightning = Instantiate (lighting, Vector3.zero, lighting.transform.rotation);
					}
					if (objLightning != null)
						objLightning.transform.position = Vector3.zero;
					xsLightning xl = xsLightningCache.getLightning (objLightning);
					if (xl != null) {
						// The bolt runs from base_point, or the station itself when it is unset,
						// to the target.
						xl.createLine (base_point != null ? base_point : this.transform, go.transform, getLightWidth ());

						xl.activated = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Level indexes the table directly and clamps to the last entry, e.g. level 1 gives 30 and
	/// level 9 gives 50.
	/// </summary>
	public float getPercentDecrease ()
	{
		if (weapon.Level <= percent_decrease.Length - 1)
			return percent_decrease [weapon.Level];
		return percent_decrease [percent_decrease.Length - 1];
	}

	public float getLightWidth ()
	{
		// This table is one entry shorter, so level 4 and above all give 2.5.
		if (weapon.Level <= light_width.Length - 1)
			return light_width [weapon.Level];
		return light_width [light_width.Length - 1];
	}

	void OnTriggerExit (Collider other)
	{
		// Undoes this station's effects on an enemy leaving range: slow reset, record removed,
		// wave effect detached.
		if (weapon.effectWithEnemy (other.tag)) { 
			xsEnemy enemy = xsEnemyCache.getEnemy (other.gameObject);
			if (enemy != null) {
				enemy.speed_percent_decrease = 0;
			}
			int i;
			for (i = 0; i < currentTargets.Count; i++) {
				if (currentTargets [i] == other.gameObject) {
					currentTargets.RemoveAt (i);
					break;
				}
			}

			xsEnemyController ec = xsEnemyCache.getEnemyController (other.gameObject);
			if (ec != null) {
				ec.detachWaveEffect ();
			}
		}
	}

	public void OnDestroy ()
	{
		// Resets the slow of every recorded enemy still alive so it does not outlast the station.
		while (currentTargets != null && currentTargets.Count > 0) {
			GameObject target = currentTargets [0];
			if (target != null) {
				xsEnemy enemy = xsEnemyCache.getEnemy (target);
				enemy.speed_percent_decrease = 0;
			}
			currentTargets.RemoveAt (0);
		}
	}
}
