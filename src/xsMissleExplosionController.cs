/*
 * Times a missile explosion. reset restarts the timer and replays the particles. Once the lifetime
 * has passed, Update hands the object back to the SAM explosion pool, or destroys it when noCache
 * is set.
 */
using UnityEngine;

public class xsMissleExplosionController : MonoBehaviour {
    private float timeDestroy = 0.3f;
    private float timeCount;
    private ParticleSystem ps;

    [HideInInspector]
    public bool noCache;
    // Use this for initialization
    void Start () {
	ps = GetComponent<ParticleSystem>();
        // The lifetime is the emission duration plus the particle start lifetime, so the last
        // particles can finish. Without a ParticleSystem it stays at 0.3 seconds.
        if (ps != null) timeDestroy = ps.main.duration + ps.main.startLifetime.constant;
    }

    // Update is called once per frame
    void Update () {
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
        if(noCache)
        {
            Destroy(gameObject);
        }
        else
        {
            xsPool.add(xsPool.TYPE_WEAPON_SAM_EXPLOSION, gameObject);
        }
    }
}
