/*
 * Flies a child thunder bullet toward one target with a preset damage, and returns it to the child
 * pool on a hit, when the target is gone, or after four times the weapon's range. validLevel picks
 * a shared material: the max-level one when the weapon is at its max level, otherwise the default.
 * Both materials are loaded from Resources once and cached in static fields.
 */
using UnityEngine;

public class xsThunderBulletChild : MonoBehaviour
{
    private xsGameController gc;
    [HideInInspector]
    public xsWeapon weapon;
    public float speed = 30;
    private float curDist;

    private float curRange;
    [HideInInspector]
    public GameObject target;
    [HideInInspector]
    public GameObject explosion;
    private MeshRenderer render;
    [HideInInspector]
    public float damage;


    /// <summary>
    /// These are static, so every child bullet shares a single loaded instance of each material.
    /// </summary>
    public static Material s_matLevelMax;
    public static Material s_matDefault;
    private float delta = 1.2f;
    void Start()
    {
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
            // This reads weapon.Level, so weapon must be assigned before this call, as createChild
            // does before calling it.
            render.material = weapon.Level != weapon._MAX_LEVEL ? getMatDefault():getMatLevelMax(); 
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (gc != null && gc.isPause()) return;

        transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
        if (target != null)
        {
            transform.LookAt(target.transform);
        }
        else addToPool();

        //destroy
        curDist += Time.deltaTime * speed;
        if (weapon != null)
        {
            // Children travel four times the weapon range. For example, Range 10 lets a child fly
            // 40 units.
            curRange = weapon.Range * 4;
        }
        if (curDist >= curRange)
        {
            addToPool();
        }
    }

    public static Material getMatDefault()
    {
        if (s_matDefault == null)
        {
           s_matDefault = Resources.Load(xsIni.PATH_MATERIAL_WEAPON + "/Cannon/BulletDefaultMat", typeof(Material)) as Material;
        }
        return s_matDefault;
    }

    public static Material getMatLevelMax()
    {
        if (s_matLevelMax == null)
        {
            s_matLevelMax = Resources.Load(xsIni.PATH_MATERIAL_WEAPON + "/Cannon/BulletMaxLevelMat", typeof(Material)) as Material;
        }
        return s_matLevelMax;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject != target) return;
        if (weapon.effectWithEnemy(other.tag) && target != null && weapon != null)
        {
            xsEnemyController enemy = xsEnemyCache.getEnemyController(other.gameObject);
            if (enemy != null)
            {
                // damage is already negative, as set by the parent bullet, so adding it lowers the
                // enemy's health.
                enemy.addHealth(damage);
            }

            // Instead of pooling an explosion, this moves the single assigned explosion object
            // next to the hit enemy and replays its particles.
            if (explosion != null)
            {
                Vector3 position = other.transform.position;
                position.x += UnityEngine.Random.Range(-delta, delta);
                position.z += UnityEngine.Random.Range(-delta, delta);
                explosion.transform.position = position;
                ParticleSystem ps = explosion.GetComponent<ParticleSystem>();
                if (ps != null)
                {
                    ps.Play();
                }
            }
            addToPool();
        }
    }

    public void addToPool()
    {
        curDist = 0;
        target = null;
        weapon = null;
        xsPool.add(xsPool.TYPE_WEAPON_THUNDER_BULLET_CHILD, gameObject);
    }
}
