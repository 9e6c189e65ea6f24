/*
 * Drives a flame turret each frame. It turns the station toward the controller's current target,
 * shows a particle flame whose speed follows the weapon range, and applies damage on a cooldown
 * stored in the shared xsWeapon. Apart from when the weapon is inactive, the flame is hidden by
 * shrinking the particle start size to zero rather than by stopping the system. startFire marks a
 * fresh engagement, so the fire sound starts once per target.
 */
using UnityEngine;

public class xsFireStationMovement : MonoBehaviour {

	private xsGameController gc;
	private xsWeapon weapon;
	private xsWeaponController weaponController;
	public Transform station;
	public Transform base_point;
	public ParticleSystem ray;
	private float ray_startSize;
	private float ray_startSpeed;
	private AudioSource audio_fire;
	private bool startFire = true;
	private GameObject currentTarget;

	// Use this for initialization
	void Start () {
		gc = xsGameController.GetController ();
		weapon = xsWeaponCache.getWeapon (this.gameObject);
		weaponController = xsWeaponCache.getWeaponController (this.gameObject);
		audio_fire = GetComponent<AudioSource> ();

		// Parents the particle ray to base_point so it follows that point. The initial start size
		// is captured so the flame can be restored after it has been hidden.
		ray.transform.parent = base_point;
		ray_startSize = ray.main.startSize.constant;
	}
	
	// Update is called once per frame
	void Update () {
		if (gc != null && gc.isPause ()) {
			return;
		}

		if (!weapon.active) {
			ray.Stop ();
			return;
		}

		if (weapon.isUpgrading) {
			var main = ray.main;
			main.startSize = 0;
			return;
		}

		GameObject target = weaponController.getTarget ();
		// A switch from the target fired at last to another one resets the flame; losing the
		// target is handled below.
		if (currentTarget != null && target != null) {
			if (currentTarget != target) {
				startFire = true;
				currentTarget = target;
				var main = ray.main;
				main.startSize = 0;
				main.startSpeed = ray_startSpeed;
			}
		}
		if (target != null) {
			float step = weapon.RotateSpeed * Time.deltaTime;
			Vector3 targetDir = target.transform.position - station.position;
			// Turns at most step radians per frame, then flattens y so the station only yaws
			// around the vertical axis.
			Vector3 newDir = Vector3.RotateTowards (station.forward, targetDir, step, 0.0F);
			newDir.y = 0;
			station.rotation = Quaternion.LookRotation (newDir, new Vector3 (0, 1, 0));
			if (startFire && audio_fire != null && audio_fire.isPlaying == false) {
				audio_fire.Play ();
			}

            var main = ray.main;
            ParticleSystem.MinMaxCurve startSpeed = main.startSpeed;

            // Particle speed is kept equal to Range so the flame reaches as far as the weapon can
            // hit. Size is restored only when the speed differs, as it does after a reset.
            if (startSpeed.constant != weapon.Range) {
				main.startSpeed = weapon.Range;
				main.startSize = ray_startSize;

			}

			fireTarget (target);

			startFire = false;
			currentTarget = target;
		} else if (ray.main.startSize.constant != 0) {
            ParticleSystem.MainModule main = ray.main;
			main.startSpeed = ray_startSpeed;
            main.startSize = 0;
            startFire = true;
			if (audio_fire != null && audio_fire.isPlaying) {
				audio_fire.Stop ();
			}
		}
	}

	public void fireTarget(GameObject target) {
		if (Time.time >= weapon.NextFireTime) {
			// The cooldown is half of ReloadTime. With a ReloadTime of 2, the target loses Damage
			// once per second while the flame stays on it.
			weapon.NextFireTime = Time.time + weapon.ReloadTime * 0.5f;
			xsEnemyController enemyCon = xsEnemyCache.getEnemyController (target);
			if (enemyCon != null) {
				enemyCon.addHealth (-weapon.Damage);
			}
		}
	}
}
