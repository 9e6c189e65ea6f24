/*
 * Moves a pooled cannon bullet forward on each unpaused frame, steering it toward its target. It
 * returns to the pool once the distance flown reaches the weapon's range, or when it hits that
 * target. A hit subtracts the weapon's damage from the enemy's health and plays the explosion
 * particle system at a jittered spot. The weapon must be assigned before Start, because validLevel
 * reads its level to pick a material. addToPool clears target and weapon, so whoever reuses the
 * bullet has to set them again.
 */
using UnityEngine;

public class xsBullet : MonoBehaviour
{

    private xsGameController gc;
    [HideInInspector]
    public xsWeapon weapon;

    /// <summary>
    /// Distance per second, used both to move the bullet and to add up curDist.
    /// </summary>
    private float speed = 100;
    private float curDist = 0;
    private float curRange = 0;

    [HideInInspector]
    public GameObject target;
    [HideInInspector]
    public GameObject explosion;
    /// <summary>
    /// Maximum random offset on x and z, so the explosion lands within ±1.2 units of the enemy.
    /// </summary>
    private float delta = 1.2f;

    /// <summary>
    /// These two materials are shared by every bullet and are loaded lazily on the first request.
    /// </summary>
    public static Material s_matLevelMax;
    public static Material s_matDefault;

    private MeshRenderer render;

    void Start()
    {
        gc = xsGameController.GetController();

        this.validLevel();
    }

    /// <summary>
    /// Fetches the MeshRenderer only once. It uses the max-level material when the weapon's Level
    /// equals _MAX_LEVEL and the default material otherwise. Call it again after assigning a
    /// different weapon.
    /// </summary>
    public void validLevel()
    {
        if (render == null)
        {
            render = GetComponent<MeshRenderer>();
        }

        if (render != null)
        {
            render.material = this.weapon.Level != this.weapon._MAX_LEVEL ? getMatDefault() : getMatLevelMax();
        }
    }

    void Update()
    {
        if (gc != null && gc.isPause())
        {
            return;
        }

        this.transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
        if (target != null)
        {
            transform.LookAt(target.transform);
        }

        // curRange is refreshed only while a weapon is assigned; otherwise it keeps its last
        // value. With speed 100 and range 50, the bullet is recycled after about 0.5 s.
        curDist += Time.deltaTime * speed;
        if (this.weapon != null)
        {
            curRange = weapon.Range;
        }
        if (curDist >= curRange)
        {
            this.addToPool();
            return;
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
        // Colliders whose tag the weapon does not affect are ignored entirely.
        if (!weapon.effectWithEnemy(other.tag))
            return;

        if (target != null)
        {
            // Only the assigned target takes damage and recycles the bullet. Other enemies along
            // the way are passed through.
            if (other.gameObject == target && weapon != null)
            {
                xsEnemyController controller = xsEnemyCache.getEnemyController(other.gameObject);
                if (controller != null)
                {
                    controller.addHealth(-weapon.Damage);
                }

                if (explosion != null)
                {
                    Vector3 postion = other.transform.position;
                    postion.x += Random.Range(-delta, delta);
                    postion.z += Random.Range(-delta, delta);
                    explosion.transform.position = postion;

                    ParticleSystem system = xsWeaponCache.getParticleSystem(explosion);
                    if (system != null)
                    {
                        system.Play();
                    }
                }

                addToPool();
            }
        }
    }

    /// <summary>
    /// Resets the flight distance and drops both references before the object goes back to the
    /// pool, so a reused bullet starts fresh.
    /// </summary>
    public void addToPool()
    {
        this.curDist = 0;
        this.target = null;
        this.weapon = null;
        xsPool.add(xsPool.TYPE_WEAPON_CANNON_BULLET, this.gameObject);
    }
}
