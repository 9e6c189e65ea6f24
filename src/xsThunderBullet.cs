/*
 * Flies a pooled thunder bullet at the first entry of its targets list, scaled by the weapon
 * level. When it hits that target it damages it, spawns an offset explosion, and splits into child
 * bullets aimed at other listed targets. It returns to the pool once the target is gone, after a
 * hit, or after travelling the weapon's range. validLevel must run after weapon is assigned,
 * because it reads weapon.Level.
 */
using System.Collections.Generic;
using UnityEngine;

public class xsThunderBullet : MonoBehaviour
{
    private xsGameController gc;
    [HideInInspector]
    public xsWeapon weapon;
    public float speed;
    private float curDist;
    [HideInInspector]
    public List<GameObject> targets;
    public GameObject explosion;
    public GameObject childBullet;

    private float curRange;
    public int NumberOfChilds;
    private Vector3 scale_original = Vector3.zero;
    /// <summary>
    /// Scale multipliers indexed by weapon level, with levels past the end using the last value.
    /// For example, level 0 gives 1, level 3 gives 1.7, and level 7 gives 2.
    /// </summary>
    private float[] scales = new float[5] { 1, 1.3f, 1.5f, 1.7f, 2};

    public GameObject model;
    private float delta = 1.2f;
    void Start()
    {
        gc = xsGameController.GetController();
        if (scale_original == Vector3.zero)
        {
            scale_original = transform.localScale;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (gc != null && gc.isPause()) return;

        // Only targets[0] is chased. The other entries only matter as child-bullet targets.
        GameObject target = getTarget();
        float dist = speed * Time.deltaTime;

        transform.Translate(transform.forward * dist, Space.World);

        if (target != null)
        {
            transform.LookAt(target.transform);
        }
        else addToPool();

        //destroy
        curDist += dist;
        // The range is read from the weapon each frame while it is set. The bullet explodes after
        // flying that far, for example 10 units for Range 10.
        if (weapon != null) curRange = weapon.Range;
        if (curDist >= curRange)
        {
            makeExplosion();
            addToPool();
        }
    }

    public GameObject getTarget()
    {
        if (targets.Count == 0)
        {
            return null;
        }

        return targets[0]; 
    }

    void OnTriggerEnter(Collider other)
    {
        if(weapon.effectWithEnemy(other.tag))
        {
            // Contact with anything other than the current target is ignored.
            if(other.gameObject != getTarget()) return;

            xsEnemyController enemy = xsEnemyCache.getEnemyController(other.gameObject);
            enemy.addHealth(-weapon.Damage);
            makeExplosion(other.transform);
            createChild(other.gameObject);
            addToPool();
        }
    }

    private void createChild(GameObject currentEnemy)
    {
        // The number of children is the smaller of NumberOfChilds and the list size. The loop only
        // walks those first entries, skipping the hit enemy and null ones. For example, with
        // NumberOfChilds 3 and two targets, where targets[0] was just hit, one child is launched.
        int NumberOfBullet = NumberOfChilds >= targets.Count ? targets.Count : NumberOfChilds;
        
        for (int i = 0; i < NumberOfBullet; i++)
        {
            if (targets[i] != null && targets[i] != currentEnemy)
            {
                GameObject bullet = xsPool.get(xsPool.TYPE_WEAPON_THUNDER_BULLET_CHILD);
                if (bullet == null)
                {
                    bullet = Instantiate(childBullet, transform.position, transform.rotation);
                }

                if (bullet != null)
                {
                    bullet.transform.position = transform.position;
                    xsThunderBulletChild bulletCtrl = xsWeaponCache.getThunderBulletChild(bullet);
                    if (bulletCtrl != null)
                    {
                        bulletCtrl.target = targets[i];
                        bulletCtrl.weapon = weapon;
                        // The damage is stored already negated and split by NumberOfChilds, even
                        // when fewer children launch. For example, Damage 9 with 3 children gives
                        // each child -3.
                        bulletCtrl.damage = -weapon.Damage/NumberOfChilds;
                        bulletCtrl.validLevel();
                        bullet.transform.LookAt(targets[i].transform);
                    }
                }
            }
        }
    }

    public void validLevel()
    {
        // The original scale is captured once, so repeated calls multiply the base size instead of
        // compounding.
        if (scale_original == Vector3.zero)
        {
            scale_original = transform.localScale;
        }
        if (model != null)
        {
            float scale = weapon.Level <= scales.Length - 1 ? scales[weapon.Level] : scales[scales.Length - 1];
            model.transform.localScale = scale_original * scale;
        }        
    }

    public void makeExplosion()
    {
        makeExplosion(null);
    }

    private void makeExplosion(Transform target)
    {
        GameObject model = xsPool.get(xsPool.TYPE_WEAPON_THUNDER_BULLET_EXPLOSION);
        if (explosion != null && model == null)
        {
            model = Instantiate(explosion, transform.position, Quaternion.identity);
        }
        if (model != null)
        {
            // The explosion is nudged up to delta (1.2) units on x and z so repeated hits don't
            // stack on one spot.
            Vector3 position = target == null ? transform.position : target.transform.position;
            position.x += UnityEngine.Random.Range(-delta, delta);
            position.z += UnityEngine.Random.Range(-delta, delta);
            model.transform.position = position;
            xsThunderBulletExplosionController lec = xsWeaponCache.getThunderBulletExpController(model);
            if (lec != null)
            {
                lec.reset();
            }
        }
    }

    /// <summary>
    /// Clearing targets and weapon makes a pooled bullet start fresh. fireTarget must assign them
    /// again before the next Update.
    /// </summary>
    public void addToPool()
    {
        curDist = 0;
        targets = null;
        weapon  = null;
        xsPool.add(xsPool.TYPE_WEAPON_THUNDER_BULLET, gameObject);
    }
}
