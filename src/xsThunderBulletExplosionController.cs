/*
 * Times a thunder bullet explosion. reset zeroes the timer and replays the particles. Once the
 * emission duration plus particle lifetime has passed, or 0.3 seconds without a ParticleSystem,
 * Update returns the object to the thunder explosion pool.
 */
using UnityEngine;

public class xsThunderBulletExplosionController : MonoBehaviour {

    private float timeDestroy = 0.3f;
    private float timeCount;
    private ParticleSystem ps;
    [HideInInspector]
    public bool noCache;
	void Start () {
		ps = GetComponent<ParticleSystem>();
        if (ps != null) timeDestroy = ps.main.duration + ps.main.startLifetime.constant;
    }

    // Update is called once per frame
    void Update () {
        // The check runs before the frame time is added, so pooling happens on the frame after the
        // limit is crossed.
        if(timeCount >= timeDestroy)
        {
            addToPool();
        }
        timeCount += Time.deltaTime;
    }

    public void reset()
    {
        timeCount = 0;
        if (ps != null) ps.Play();
    }

    public void addToPool()
    {
        xsPool.add(xsPool.TYPE_WEAPON_THUNDER_BULLET_EXPLOSION, gameObject);
    }
}
