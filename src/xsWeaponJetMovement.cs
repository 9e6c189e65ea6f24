using UnityEngine;

/// <summary>
/// The jet that the jet-support extra launches: once activated it flies along its direction and
/// fires homing jet bullets at what its weapon has in range. WeaponJetCollision on it ends it at an
/// entry jet gate.
/// </summary>
[RequireComponent(typeof(xsWeapon))]
public class xsWeaponJetMovement : MonoBehaviour
{
	private xsGameController gc;
	private xsWeapon weapon;
	private xsWeaponController weaponController;
	private Vector3 direction;

	public Transform moving;
	public float speed = 20;
	public GameObject bullet;
	public GameObject explosion;

	[HideInInspector]
	public bool activated;

	void Start ()
	{
		gc = xsGameController.GetController ();
		weapon = xsWeaponCache.getWeapon (this.gameObject);
		weaponController = xsWeaponCache.getWeaponController (this.gameObject);
	}

	void Update ()
	{
		if (gc != null && gc.isPause ()) {
			return;
		}
		if (!activated) {
			return;
		}
		// Local space, as the enemy jet moves; the jet itself keeps its rotation and only the moving
		// part faces the direction.
		transform.Translate (direction * speed * Time.deltaTime);

		GameObject target = weaponController.getTarget ();
		if (target != null && Time.time >= weapon.NextFireTime) {
			fireTarget (target);
		}
	}

	public void setDirection (Vector3 direction)
	{
		if (moving != null) {
			moving.transform.rotation = Quaternion.LookRotation (direction);
		}
		this.direction = direction;
	}

	public void fireTarget (GameObject target)
	{
		// The next shot comes after half of ReloadTime, as on the towers.
		weapon.NextFireTime = Time.time + weapon.ReloadTime * 0.5f;

		GameObject go = xsPool.get (xsPool.TYPE_WEAPON_JET_BULLET);
		if (go == null && bullet != null) {
			go = Instantiate (bullet, transform.position, Quaternion.identity);
		}
		if (go != null) {
			go.transform.position = transform.position;
			go.transform.LookAt (target.transform);
			xsJetBullet jetBullet = go.GetComponent<xsJetBullet> ();
			if (jetBullet != null) {
				jetBullet.weapon = weapon;
				jetBullet.target = target;
				jetBullet.explosion = explosion;
				jetBullet.validLevel ();
			}
		}
	}
}
