/*
 * Buys and starts the slow-down extra. With a wave running and enough cash, it charges the cost,
 * restarts the slow-down countdown, starts the item's cooldown and attaches a timed effect to each
 * current non-jet enemy. Purchases are guarded by the manager's shared onSelected flag.
 */
using UnityEngine;

public class xsExtraSlowDownController : MonoBehaviour {
  private xsExtraItem item;

  private xsExtraManager manager;

  public GameObject enemy_effect;

  void Start() {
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
      xsExtraSlowDown slowdown = xsExtraManager.getController().slowdown;
      if (slowdown != null) {
        slowdown.fireSlowDown();
        // The countdown component disables itself at zero, so it is re-enabled here for its Update
        // to run.
        slowdown.enabled = true;
      }
      xsExtraBarManager barManager = xsExtraBarManager.getManager();
      if (barManager != null) {
        barManager.updateBar();
      }
      item.fireWaiting(true);
      item.playSound();
      if (enemy_effect != null && slowdown != null) {
        xsGameController gc = xsGameController.GetController();
        if (gc != null) {
          foreach (GameObject obj in gc.listCurrentEnemies) {
            // Destroyed entries and jets are skipped. Each effect is parented to its enemy 0.6
            // units below it and lasts as long as the slow-down.
            if (obj == null || obj.tag == Tags.JET) {
                continue;
            }
            Vector3 pos = obj.transform.position;
            pos.y = pos.y - 0.6f;
            GameObject go = Instantiate(enemy_effect, pos, enemy_effect.transform.rotation);
            if (go != null) {
              go.transform.parent = obj.transform;
              xsEnemySlowdownEffect script = go.GetComponent<xsEnemySlowdownEffect>();
              if (script != null) {
                script.timeExists = slowdown.slow_down_time;
                script.active = true;
              }
            }
          }
        }
      }
      xsMessage.showMsg("Slow-down system activated");
    }
    manager.onSelected = false;
  }

}
