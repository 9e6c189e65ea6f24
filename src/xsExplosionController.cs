/*
 * Destroys its game object once the particle system's duration plus start lifetime has passed, or
 * after 0.3 seconds without one.
 */
using UnityEngine;

public class xsExplosionController : MonoBehaviour
{
	private float timeCount;
	private float timeDestroy = 0.3f;

	void Start ()
	{
		ParticleSystem ps = this.GetComponent<ParticleSystem> ();
		if (ps != null) {
			timeDestroy = ps.main.duration + ps.main.startLifetime.constant;
		}
	}

	void Update ()
	{
		if (timeCount >= timeDestroy) {
			Destroy (this.gameObject);
		}
		timeCount += Time.deltaTime;
	}
}
