/*
 * Aims and fires a cannon at the target picked by its weapon controller. On each unpaused frame,
 * while the weapon is active and not upgrading, the station turns toward the target by RotateSpeed
 * per second in the horizontal plane. Once the next fire time has come and a ray along the
 * station's forward axis on the enemy layer hits the target, the cannon fires. Firing applies
 * damage directly, triggers the fire effects and sound, and moves the first bullet explosion near
 * the target. With no target, the fire sound stops.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(xsWeapon))]
public class xsCannonMovement : MonoBehaviour
{

    private xsGameController gc = null;
    private xsWeapon weapon = null;
    private xsWeaponController weaponController = null;

    public Transform station = null;
    private AudioSource audio_fire;

    public List<Transform> listBasePoints = null;
    public List<XsCannonFireEffect> listEffects = null;
    public List<GameObject> listBulletExplosions = null;

    void Start()
    {
        gc = xsGameController.GetController();
        weapon = xsWeaponCache.getWeapon(this.gameObject);
        weaponController = xsWeaponCache.getWeaponController(this.gameObject);
        audio_fire = this.GetComponent<AudioSource>();
    }

    void Update()
    {
        if (gc != null && gc.isPause())
        {
            return;
        }

        if (!weapon.active || weapon.isUpgrading)
        {
            return;
        }

        GameObject target = weaponController.getTarget();
        if (target != null)
        {
            // Rotate
            float step = weapon.RotateSpeed * Time.deltaTime;
            Vector3 targetDir = target.transform.position - station.position;
            // RotateTowards turns the facing by at most step radians per frame. Zeroing y
            // afterwards keeps the turret level, so it only yaws.
            Vector3 newDir = Vector3.RotateTowards(station.forward, targetDir, step, 0f);
            newDir.y = 0;
            station.rotation = Quaternion.LookRotation(newDir, new Vector3(0, 1, 0));

            // Fire
            if (Time.time >= weapon.NextFireTime)
            {
                // The shot waits until the turret actually faces the target. RaycastAll returns
                // every enemy on the line, so another enemy standing in front does not block it.
                Ray ray = new Ray(station.position, station.forward);
                RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity, Layers.getLayerMask(Layers.ENEMY));
                foreach (RaycastHit hit in hits)
                {
                    if (hit.collider.gameObject == target)
                    {
                        fireTarget(target);
                        break;
                    }
                }
            }
        }
        else
        {
            if (audio_fire != null && audio_fire.isPlaying)
            {
                audio_fire.Stop();
            }
        }
    }

    public void fireTarget(GameObject target)
    {
        if (audio_fire != null && !audio_fire.isPlaying)
        {
            audio_fire.Play();
        }

        // The next shot is scheduled half the reload time ahead, so a ReloadTime of 2 gives at
        // most one shot per second.
        this.weapon.NextFireTime = Time.time + this.weapon.ReloadTime * 0.5f;

        for (int i = 0; i < listEffects.Count; i++)
        {
            XsCannonFireEffect effect = listEffects[i];
            if (effect != null)
            {
                effect.fire();
            }
        }

        xsEnemyController enemyController = xsEnemyCache.getEnemyController(target);
        if (enemyController != null)
        {
            enemyController.addHealth(-this.weapon.Damage);

            // Only the first explosion in the list is used. It is moved and replayed for each
            // shot, not spawned anew.
            GameObject explosion = listBulletExplosions.Count <= 0 ? null : listBulletExplosions[0];
            if (explosion != null)
            {
                float delta = 1.2f;
                Vector3 postion = target.transform.position;
                postion.x += UnityEngine.Random.Range(-delta, delta);
                postion.z += UnityEngine.Random.Range(-delta, delta);
                explosion.transform.position = postion;

                ParticleSystem system = xsWeaponCache.getParticleSystem(explosion);
                if (system != null)
                {
                    system.Play();
                }
            }
        }
    }
}
