/*
 * Aims and fires a SAM launcher. Each frame, unless the game is paused or the weapon is inactive
 * or upgrading, it gathers jets and then ground enemies from the weapon controller, turns the
 * station toward the first one, and fires when NextFireTime has passed. fireTarget launches one
 * missile, or two from level 5 up, from base points chosen at random. Each missile comes from the
 * SAM bullet pool or is instantiated, and every missile gets the same target list and weapon.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(xsWeapon))]
public class xsSAMMovement : MonoBehaviour
{
    private xsGameController gc;
    private xsWeapon weapon;
    private xsWeaponController weaponController;

    public GameObject missile;
    public Transform station;
    private AudioSource audio_fire;

    // Use this for initialization
    void Start()
    {
        gc = xsGameController.GetController();
        weapon = xsWeaponCache.getWeapon(gameObject);
        weaponController = xsWeaponCache.getWeaponController(gameObject);
        audio_fire = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (gc != null && gc.isPause()) return;
        if (!weapon.active || weapon.isUpgrading) return;

        if (weaponController.getTargets().Count == 0)
        {
            return;
        }


        // Jets are added before ground enemies, so targets[0], which the station aims at, is a jet
        // whenever one is in range.
        List<GameObject> targets = new List<GameObject>();

        List<GameObject> jets = weaponController.getTargets(Tags.JET);
        for (int i = 0; i < jets.Count; i++)
        {
            if (jets[i] != null)
            {
                targets.Add(jets[i]);
            }
        }

        List<GameObject> enemies = weaponController.getTargets(Tags.ENERMY);
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i] != null)
            {
                targets.Add(enemies[i]);
            }
        }
        targets.RemoveAll(item => item == null);
        if (targets.Count > 0)
        {
            float step = weapon.RotateSpeed * Time.deltaTime;

            Vector3 targetDir = targets[0].transform.position - station.position;
            // Turning is capped at RotateSpeed times the frame time in radians, so the station
            // sweeps toward the target instead of snapping to it.
            Vector3 newDir = Vector3.RotateTowards(station.forward, targetDir, step, 0);
            // Zeroing y keeps the station level, so it only turns around the vertical axis.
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
        if (audio_fire != null && !audio_fire.isPlaying)
        {
            audio_fire.Play();
        }
        // The interval is half of ReloadTime. For example, ReloadTime 2 fires once per second.
        weapon.NextFireTime = Time.time + weapon.ReloadTime * 0.5f;
        int number = 1;
        if (weapon.Level >= 5)
        {
            number = 2;
        }
        // This copy lets each chosen point be removed, so the two missiles of a level-5 volley
        // start from different points. listBasePoints needs at least as many entries as missiles,
        // or indexing the empty copy throws.
        List<Transform> remainPositions = new List<Transform>(listBasePoints);
        int count = 0;
        while(count < number)
        {
            count++;
            Transform randomTrans = remainPositions[UnityEngine.Random.Range(0, remainPositions.Count)];
            remainPositions.Remove(randomTrans);
            Vector3 end = randomTrans.position;

            GameObject bullet = xsPool.get(xsPool.TYPE_WEAPON_SAM_BULLET);
            if (bullet == null)
            {
                bullet = Instantiate(missile, end, station.rotation);
            }

            if (bullet != null)
            {
                //set position
                bullet.transform.position = end;
                bullet.transform.rotation = station.rotation;

                xsMissile missileCtrl = xsWeaponCache.getMissile(bullet);
                if (missileCtrl != null)
                {
                    // Every missile of the volley holds this same list object, so null entries one
                    // missile removes are gone for the others too.
                    missileCtrl.targets = targets;
                    missileCtrl.weapon = weapon;
                    missileCtrl.fire_action = true;
                }
            }
        }
    }

    public List<Transform> listBasePoints;
}
