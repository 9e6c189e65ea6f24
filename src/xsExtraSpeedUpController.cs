/*
 * Buys and starts the speed-up extra. With a wave running and enough cash, it charges the cost,
 * restarts the speed-up countdown, starts the item's cooldown and attaches a timed effect to every
 * object tagged as a weapon. Purchases are guarded by the manager's shared onSelected flag.
 */
using UnityEngine;

public class xsExtraSpeedUpController : MonoBehaviour {
  private xsExtraItem item;

  private xsExtraManager manager;

  public GameObject effect;

  void Start () {
    item = GetComponent<xsExtraItem>();
    manager = xsExtraManager.getController();
  }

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
      xsExtraSpeedUp speedup = xsExtraManager.getController().speedup;
      if (speedup != null) {
        speedup.fireSpeedUp();
        // The countdown component disables itself at zero, so it is re-enabled here for its Update
        // to run.
        speedup.enabled = true;
      }
      xsExtraBarManager barManager = xsExtraBarManager.getManager();
      if (barManager != null) {
        barManager.updateBar();
      }
      item.fireWaiting(true);
      item.playSound();
      if (effect != null && speedup != null) {
        xsGameController gc = xsGameController.GetController();
        if (gc != null) {
          // Weapons are found by a fresh tag search on each purchase. Each effect sits 0.6 units
          // below its weapon, is parented to it and lasts the speed-up duration.
          GameObject[] weapons = GameObject.FindGameObjectsWithTag(Tags.WEAPON);
          foreach (GameObject obj in weapons) {
            if (obj == null || obj.tag == Tags.JET) {
              continue;
            }
            Vector3 pos = obj.transform.position;
            pos.y = pos.y - 0.6f;
            GameObject go = Instantiate(effect, pos, effect.transform.rotation);
            if (go != null) {
              go.transform.parent = obj.transform;
              xsWeaponSpeedUpEffect script = go.GetComponent<xsWeaponSpeedUpEffect>();
              if (script != null) {
                script.timeExists = speedup.speed_up_time;
                script.active = true;
              }
            }
          }
        }
      }
      xsMessage.showMsg("Speed-Up system activated");
    }
    manager.onSelected = false;
  }
}
