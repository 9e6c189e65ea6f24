/*
 * Moves a pooled homing bullet straight ahead at a fixed speed, turning it to face its assigned
 * target each frame. The bullet returns to xsPool once it hits that target or has travelled the
 * weapon's range. The firing side must set weapon before Start runs, because validLevel reads its
 * level to pick the material.
 */
using UnityEngine;

public class xsJetBullet : MonoBehaviour {

	private xsGameController gc;
	[HideInInspector]
	public xsWeapon weapon;
	private float curDist;
	private float curRange;
	[HideInInspector]
	public GameObject target;
	[HideInInspector]
	public GameObject explosion;

	public static Material s_matLevelMax;
	public static Material s_matDefault;
	private MeshRenderer render;

	private float speed = 100.0f;
	private float delta = 1.2f;

	// Use this for initialization
	void Start () {
		gc = xsGameController.GetController();
        validLevel();
    }

    public void validLevel()
    {
        if (render == null)
        {
            render = GetComponent<MeshRenderer>();
        }

        if (render != null)
        {
            // get material
            render.material = weapon.Level != weapon._MAX_LEVEL ? xsBullet.getMatDefault() : xsBullet.getMatLevelMax();
        }
    }

	// Update is called once per frame
	void Update () {
		if (gc != null && gc.isPause ()) {
			return;
		}
		transform.Translate (transform.forward * speed * Time.deltaTime, Space.World);
		if (target != null) {
			transform.LookAt (target.transform);
		}
		// Distance is counted from speed, not from position. At 100 units per second, a Range of
		// 50 sends the bullet back to the pool after 0.5 seconds.
		curDist += Time.deltaTime * speed;
        if (weapon != null)
        {
            curRange = weapon.Range;
        }
		if (curDist >= curRange) {
			// move to pool
			addToPool();
		}
	}

	void OnTriggerEnter(Collider other) {
		// Only the assigned target counts; other enemies the bullet passes through are ignored.
		if (target != null 
			&& weapon != null 
			&& weapon.effectWithEnemy(other.tag)
			&& other.gameObject == target) {
			xsEnemyController enemyCon = xsEnemyCache.getEnemyController (other.gameObject);
			if (enemyCon != null) {
				enemyCon.addHealth (-weapon.Damage);
			}
			// enable explosion
			if (explosion != null) {
				Vector3 pos = other.transform.position;
				pos.x += Random.Range(-delta, delta);
				pos.z += Random.Range(-delta, delta);
				explosion.transform.position = pos;
				ParticleSystem particle = xsWeaponCache.getParticleSystem(explosion);
				if (particle != null) {
					particle.Play ();
				}
			}
			// move to pool
			addToPool();
		}
	}

	public void addToPool() {
		curDist = 0;
		target = null;
		weapon = null;
		xsPool.add(xsPool.TYPE_WEAPON_JET_BULLET, this.gameObject);
	}
}
