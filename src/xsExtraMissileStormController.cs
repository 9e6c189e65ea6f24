/*
 * Buys and runs a missile storm extra. When activated during a wave with enough cash, it charges
 * the cost, starts the item's cooldown and launches a set number of missiles at intervals. Each
 * missile is taken from a pool or created, placed at a random spot and handed the current jets and
 * ground enemies as targets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class xsExtraMissileStormController : MonoBehaviour {
  private xsWeapon weapon;

  private xsExtraItem item;

  private xsExtraManager manager;

  public GameObject missile;

  private xsGameController gc;

  public float time_betwen_fire;

  public int NumberOfMissile;

  private int count;

  void Start() {
    gc = xsGameController.GetController();
    item = GetComponent<xsExtraItem>();
    weapon = xsWeaponCache.getWeapon(this.gameObject);
    manager = xsExtraManager.getController();
  }

  /// <summary>
  /// Does nothing while the item is locked or cooling down, while another extra is mid-purchase, or
  /// before the first wave. With too little cash it also does nothing, and the shared flag is
  /// cleared either way.
  /// </summary>
  public void action() {
    if (item.locked) {
      return;
    }
    if (item.isWaiting()) {
      return;
    }
    if (manager.onSelected) {
      return;
    }
    xsBoard board = xsBoard.getBoard();
    if (board == null) {
      return;
    }
    if (board.CurrentWave == 0) {
      return;
    }
    manager.onSelected = true;
    int current_cash = board.Cash;
    int cost = GetComponent<xsExtraItem>().Cost;
    if (current_cash >= cost) {
      board.addCash(-cost);
      board.updateBoard();
      xsExtraBarManager barManager = xsExtraBarManager.getManager();
      if (barManager != null) {
        barManager.updateBar();
      }
      item.fireWaiting(true);
      item.playSound();
      StartCoroutine(startFire());
      xsMessage.showMsg("Missile system activated");
    }
    manager.onSelected = false;
  }

  private IEnumerator startFire() {
    // The count is reset on each activation. For example, NumberOfMissile 5 with time_betwen_fire
    // 0.5 fires at 0, 0.5, 1, 1.5 and 2 seconds.
    count = NumberOfMissile;
    while (count > 0) {
      count--;
      // The integer Range excludes its upper bound, so x falls in 100 to 199 and z in -70 to 69.
      Vector3 pos = new Vector3(UnityEngine.Random.Range(100, 200), 10, UnityEngine.Random.Range(-70, 70));
      fireTarget(pos);
      yield return new WaitForSeconds(time_betwen_fire);
    }
  }

  private void fireTarget(Vector3 pos) {
    GameObject go = xsPool.get(xsPool.TYPE_WEAPON_SAM_BULLET);
    if (go == null) {
      go = Instantiate(missile, pos, Quaternion.identity);
    }
    if (go != null) {
      go.transform.position = pos;
      go.transform.rotation = Quaternion.identity;
      xsMissile script = xsWeaponCache.getMissile(go);
      if (script != null) {
        List<GameObject> targets = new List<GameObject>();
        List<GameObject> jets = xsWeaponController.getTargets(gc.listCurrentEnemies, Tags.JET);
        if (jets.Count > 0) {
          targets.AddRange(jets);
        }
        List<GameObject> enemies = xsWeaponController.getTargets(gc.listCurrentEnemies, Tags.ENERMY);
        if (enemies.Count > 0) {
          targets.AddRange(enemies);
        }
        script.targets = targets;
        script.weapon = weapon;
        // Jets are listed before ground enemies, and random firing is used only when no jets are
        // present.
        script.fire_random = jets.Count == 0;
        script.fire_all_enemies = true;
        script.fire_action = true;
        script.noCache = true;
      }
    }
  }

}
