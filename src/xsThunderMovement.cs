/*
 * Aims and fires the thunder turret. Each frame, unless the game is paused or the weapon is
 * inactive or upgrading, it takes enemy targets from the weapon controller, drops destroyed
 * entries, turns the station toward the first one, and fires once NextFireTime has passed.
 * fireTarget plays the sound, schedules the next shot, and launches one thunder bullet from
 * basepoint, reused from the pool or newly instantiated.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(xsWeapon))]
public class xsThunderMovement : MonoBehaviour
{
    private xsGameController gc;
    private xsWeapon weapon;
    private xsWeaponController weaponController;

    public GameObject bullet;
    public Transform station;
    private AudioSource audio_sound;
    public Transform basepoint;
    // Use this for initialization
    void Start()
    {
        gc = xsGameController.GetController();
        weapon = xsWeaponCache.getWeapon(gameObject);
        weaponController = xsWeaponCache.getWeaponController(gameObject);
        audio_sound = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (gc != null && gc.isPause()) return;
        if (!weapon.active || weapon.isUpgrading) return;

        List<GameObject> targets = weaponController.getTargets(Tags.ENERMY);
        // Destroyed enemies are removed before indexing, so targets[0] is always a live object
        // when the list is non-empty.
        targets.RemoveAll(item => item == null);
        if (targets.Count > 0)
        {
            float step = weapon.RotateSpeed * Time.deltaTime;

            Vector3 targetDir = targets[0].transform.position - station.position;
            Vector3 newDir = Vector3.RotateTowards(station.forward, targetDir, step, 0);
            newDir.y = 0;

            station.rotation = Quaternion.LookRotation(newDir, new Vector3(0, 1, 0));

            if (Time.time >= weapon.NextFireTime)
            {
                fireTarget(targets);
            }
        }
    }

    public void fireTarget(List<GameObject> targets)
    {
        if (audio_sound != null && !audio_sound.isPlaying)
        {
            audio_sound.Play();
        }
        // The shot interval is half of ReloadTime. For example, ReloadTime 3 fires every 1.5
        // seconds.
        weapon.NextFireTime = Time.time + weapon.ReloadTime * 0.5f;
        Vector3 end = basepoint.position;

        GameObject bul = xsPool.get(xsPool.TYPE_WEAPON_THUNDER_BULLET);
        if (bul != null)
        {
            bul.transform.position = end;
            bul.transform.rotation = station.rotation;
        }
        else
        {
            bul = Instantiate(bullet, end, station.rotation);
        }
        xsThunderBullet bulletCtrl = bul.GetComponent<xsThunderBullet>();
        // The bullet chases targets[0] and uses the rest of this list as targets for its child
        // bullets.
        bulletCtrl.targets = targets;
        bulletCtrl.weapon = weapon;
        // This is called after weapon is assigned, because validLevel scales the bullet from
        // weapon.Level.
        bulletCtrl.validLevel();
    }
}
