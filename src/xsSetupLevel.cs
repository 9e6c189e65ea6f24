/*
 * Holds a level's cash, lives and per-wave enemy settings, with wave-indexed getters that fall
 * back to defaults. GetLevel finds the component on the Tags.ENVIRONMENT object and caches it
 * statically. On Start a coroutine sums every enemy the level produces, children included. It then
 * instantiates each wave prefab 100 units above the main camera and destroys it at once.
 */
using UnityEngine;
using System.Collections;

public class xsSetupLevel : MonoBehaviour
{
    private static xsSetupLevel s_cache = null;

    public int cash;
    public int lives;
    [Tooltip("Type of enemies for each wave")]
    public GameObject[] enemies_go;
    [Tooltip("Quantity of enemies for each wave")]
    public int[] enemies_qty;
    [Tooltip("Override time between enemy - 0 value to get default")]
    public float[] enemies_time_between_enemy;
    [Tooltip("Override time between wave - 0 value to get default")]
    public float[] enemies_time_between_wave;

    [Tooltip("Default time between enemy")]
    public float time_between_enemy = 0.5f;
    [Tooltip("Default time between wave")]
    public float time_between_wave = 10.0f;

    [Tooltip("Particle will be display when each enemy born")]
    public GameObject enemy_bornParticle;
    [Tooltip("Particle will be display when each enemy reach to gate")]
    public GameObject enemy_endParticle;

    public int totalEnemy = 0;
    void Start ()
    {
        StartCoroutine(preload());
    }

    IEnumerator preload()
    {
        calculateTotalEnemy();

        Vector3 pos = Camera.main.transform.position;
        pos.y += 100;
        if (enemies_go != null && enemies_go.Length > 0)
        {
            for (int i = 0; i < enemies_go.Length; i++)
            {
                if (enemies_go[i] == null) continue;
                GameObject go = Instantiate(enemies_go[i], pos, Quaternion.identity);
                if (go != null)
                {
                    Destroy(go);
                    go = null;
                }
            }            
        }
        // All work above runs in the coroutine's first step, before this single yield.
        yield return new WaitForSeconds(0);
    }

    void calculateTotalEnemy()
    {        
        if (enemies_go != null && enemies_go.Length > 0)
        {            
            for (int i = 0; i < enemies_go.Length; i++)
            {
                // Requires enemies_qty to have an entry for every index of enemies_go. totalEnemy
                // is added to, never reset.
                totalEnemy += countEnemy(enemies_go[i], enemies_qty[i]);
            }
        }
    }

    /// <summary>
    /// Counts qty of this enemy plus, recursively, each child type times its child_qty; qty 3 of an
    /// enemy spawning 2 of a childless type gives 3 + 6 = 9. A null prefab counts 0.
    /// </summary>
    public int countEnemy(GameObject go, int qty)
    {
        int ret = 0;
        if (go != null)
        {
            ret = qty;
            xsEnemyController enemy = go.GetComponent<xsEnemyController>();
            if (enemy != null)
            {
                GameObject[] child_enemies = enemy.child_enemies;
                for (int i = 0; i < child_enemies.Length; i++)
                {
                    ret += countEnemy(child_enemies[i], qty * enemy.child_qty[i]);                    
                }
            }
        }
        return ret;
    }

    public int LevelCount
    {
        get
        {
            // Index of the last wave entry: 5 entries give 4.
            return enemies_go.Length - 1;
        }
    }

    public GameObject GetEnemy(int wave)
    {
        return enemies_go[wave];
    }

    public GameObject GetEnemyBornParicle()
    {
        return enemy_bornParticle;
    }

    public GameObject GetEnemyEndParicle()
    {
        return enemy_endParticle;
    }

    public int GetQty(int wave)
    {        
        // Waves past the end reuse the last quantity: with [10, 20], wave 5 gives 20.
        return enemies_qty[(wave >= enemies_qty.Length) ? enemies_qty.Length - 1 : wave];
    }

    public float GetTimeBetweenEnemy(int wave)
    {
        // A positive override wins, while zero, negative or missing entries fall back to the
        // default. With [0, 1.2], wave 0 gives 0.5, wave 1 gives 1.2 and wave 3 gives 0.5.
        if (wave < enemies_time_between_enemy.Length)
        {
            float val = enemies_time_between_enemy[wave];
            if (val > 0) return val;
        }
        return this.time_between_enemy;
    }

    public float GetTimeBetweenWave(int wave)
    {
        if (wave < enemies_time_between_wave.Length)
        {
            float val = enemies_time_between_wave[wave];
            if (val > 0) return val;
        }
        return this.time_between_wave;
    }

    public static xsSetupLevel GetLevel()
    {
        if (s_cache == null)
        {
            GameObject go = GameObject.FindGameObjectWithTag(Tags.ENVIRONMENT);
            if (go != null)
            {
                s_cache = go.GetComponent<xsSetupLevel>();
            }
        }
        return s_cache;
    }

}
