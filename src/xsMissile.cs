/*
 * Moves a pooled SAM missile toward a target drawn from its targets list, accelerating as it
 * flies. It explodes and returns to the pool when it has no target left, when it hits its current
 * target, or when that target is more than twice the weapon's range from the launcher. getTarget
 * picks either the first entry or a random one, removing dead entries from the list. With
 * fire_all_enemies, it refills the list from the game controller's current enemies. reset clears
 * the launch state so a pooled missile stays idle until fire_action is set again.
 */
using System.Collections.Generic;
using UnityEngine;

public class xsMissile : MonoBehaviour
{
    private xsGameController gc;
    [HideInInspector]
    public xsWeapon weapon;
    public float speed;
    [HideInInspector]
    public List<GameObject> targets;
    public bool fire_action;
	public GameObject explosion;
    [HideInInspector]
    public bool fire_random;
    [HideInInspector]
    public bool fire_all_enemies;
    [HideInInspector]
    public bool noCache;

    /// <summary>
    /// Speed multiplier. It starts at 1 and grows by one per second of frame time up to MAX_ACCL,
    /// so the missile reaches double speed after one second.
    /// </summary>
    private float acceleration = 1;
    private float MAX_ACCL     = 2;
    /// <summary>
    /// A value of -1 means no random index has been picked yet. Non-random missiles overwrite it
    /// with 0 on every getTarget call.
    /// </summary>
    private int index_random  = -1;
    
    void Start()
    {
        gc = xsGameController.GetController();
    }

    // Update is called once per frame
    void Update () {
        if (gc != null && gc.isPause()) return;

        if (!fire_action) return;
        GameObject target = getTarget();
        if (target == null)
        {
            explosionMissile();
            addToPool();
            return;
        }
        transform.Translate(transform.forward * speed * acceleration * Time.deltaTime, Space.World);
        if (target != null)
        {
            transform.LookAt(target.transform);
        }

        //accel
        acceleration += Time.deltaTime;
        if (acceleration > MAX_ACCL) acceleration = MAX_ACCL;

        //destroy
        if (target != null && weapon != null)
        {
            float dist = Vector3.Distance(weapon.transform.position, target.transform.position);
            // For example, with Range 10 the missile gives up once its target is 20 or more units
            // from the launcher.
            if (dist >= weapon.Range * 2)
            {
                explosionMissile();
                addToPool();
            }
        }
    }

    /// <summary>
    /// The list may be shared with other missiles from the same volley, so the null entries removed
    /// here disappear for all of them. A new index is drawn whenever the current one points past
    /// the end or at a destroyed object.
    /// </summary>
    public GameObject getTarget()
    {
        if (!fire_random)
        {
            index_random = 0;
        }
        if (index_random < 0)
        {
            index_random = UnityEngine.Random.Range(0, targets.Count);
        }
        while (targets.Count > 0)
        {
            if (index_random >= targets.Count)
            {
                index_random = UnityEngine.Random.Range(0, targets.Count);
            }
            if (targets[index_random] == null)
            {
                targets.RemoveAt(index_random);
                index_random = UnityEngine.Random.Range(0, targets.Count);
                continue;
            }
            return targets[index_random];
        }
        
        // This only fires once the loop has emptied the list. The recursive call then picks from
        // the refilled list. If there are no enemies, it returns null, which makes Update explode
        // the missile.
        if (fire_all_enemies)
        {
            if (targets.Count == 0 && gc.listCurrentEnemies.Count > 0)
            {
                targets.AddRange(gc.listCurrentEnemies);
                return getTarget();
            }
        }
        return null;
    }

    void OnTriggerEnter(Collider other)
    {
        if(weapon.effectWithEnemy(other.tag))
        {
            // Only the missile's current target counts, so it passes through other enemies.
            if(other.gameObject != getTarget()) return;

            int damage = 1;
            // Jets take four times the weapon damage. For example, Damage 5 gives -20 health to a
            // jet and -5 to anything else.
            if (other.tag == Tags.JET) damage = 4;

            xsEnemyController enemy = xsEnemyCache.getEnemyController(other.gameObject);
            enemy.addHealth(-weapon.Damage * damage);
			explosionMissile(other.transform);
            addToPool();
        }
    }

	public void explosionMissile(){
		explosionMissile(null);
	}

	/// <summary>
	/// Places the explosion at the hit target if one is given, otherwise at the missile. It then
	/// restarts the explosion and passes on noCache so the explosion disposes of itself the same
	/// way.
	/// </summary>
	private void explosionMissile(Transform target){
		GameObject model = xsPool.get(xsPool.TYPE_WEAPON_SAM_EXPLOSION);
	    if (model == null && explosion != null)
	    {
			model = Instantiate(explosion, target != null ? target.position : transform.position, explosion.transform.rotation); 
	    }
		if (model != null)
			{
				model.transform.position = target != null ? target.position : transform.position;
				xsMissleExplosionController mc = xsWeaponCache.getMissileExpController(model);
				if (mc != null)
				{
					mc.reset();
                    mc.noCache = noCache;
				}	
		}       
	}

    /// <summary>
    /// noCache objects are destroyed instead of pooled. Pooled ones are reset first, so they don't
    /// keep flying from stale state.
    /// </summary>
    public void addToPool()
    {
        if (noCache)
        {
            Destroy(gameObject);
        }
        else
        {
            reset();
            xsPool.add(xsPool.TYPE_WEAPON_SAM_BULLET, gameObject); 
        }
    }

    public void reset()
    {
        acceleration = 1;
        weapon = null;
        targets = null;
        fire_action = false;
        fire_all_enemies = false;
        fire_random = false;
    }
}
