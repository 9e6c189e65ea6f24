/*
 * Returns its particle effect to the destroy-effect pool once duration plus start lifetime, or 0.3
 * seconds, has passed; reset restarts the timer and playback when the object is reused.
 */
using UnityEngine;

public class xsWeaponDestroySystem : MonoBehaviour
{
	private float timeCount;
	private ParticleSystem ps;
	private float timeDestroy = 0.3f;

	void Start ()
	{
		ps = this.GetComponent<ParticleSystem> ();
		if (ps != null) {
			timeDestroy = ps.main.duration + ps.main.startLifetime.constant;
		}
	}

	void Update ()
	{
		if (timeCount >= timeDestroy) {
			addToPool ();
		}
		timeCount += Time.deltaTime;
	}

	public void reset()
	{
		timeCount = 0;
		if (ps != null) {
			ps.Play ();
		}
	}

	public void addToPool ()
	{
		xsPool.add (xsPool.TYPE_WEAPON_DESTROY_SYSTERM, this.gameObject);
	}
}
