/*
 * Button action for the freeze extra. After the shared gates and payment it starts the
 * xsExtraFreeze timer and updates the extra bar and the item's cooldown. When an enemy effect
 * prefab is set, it also attaches a copy of it to each current enemy not tagged Jet.
 */
using UnityEngine;

public class xsExtraFreezeController : MonoBehaviour {

	xsExtraItem item;
	xsExtraManager manager;
	public GameObject enemy_effect;

	// Use this for initialization
	void Start () {
		item = GetComponent<xsExtraItem> ();
		manager = xsExtraManager.getController ();
	}

	public void action() {
		if (item.locked) {
			return;
		}
		if (item.isWaiting ()) {
			return;
		}
		if (manager.onSelected) {
			return;
		}
		xsBoard board = xsBoard.getBoard ();
		if (board == null) {
			return;
		}
		if (board.CurrentWave == 0) {
			return;
		}
		manager.onSelected = true;
		int cash = board.Cash;
		int cost = GetComponent<xsExtraItem> ().Cost;
		if (cash >= cost) {
			board.addCash (-cost);
			board.updateBoard ();
			xsExtraFreeze freeze = xsExtraManager.getController ().freeze;
			if (freeze != null) {
				freeze.fireFreeze ();
				freeze.enabled = true;
			}
			xsExtraBarManager barmanager = xsExtraBarManager.getManager ();
			if (barmanager != null) {
				barmanager.updateBar ();
			}
			item.fireWaiting (true);
			item.playSound ();
			// Effects are spawned only when the freeze timer exists, because its freeze_time sets
			// each effect's lifetime.
			if (enemy_effect != null && freeze != null) {
				xsGameController gc = xsGameController.GetController ();
				if (gc != null) {
					foreach (GameObject enemy in gc.listCurrentEnemies) {
						if (enemy == null || enemy.tag == Tags.JET) {
							continue;
						}
						Vector3 pos = enemy.transform.position;
						// The effect is placed 0.6 units below the enemy and parented to it, so it
						// follows the enemy's movement.
						pos.y -= 0.6f;
						GameObject go = Instantiate (enemy_effect, pos, enemy_effect.transform.rotation);
						if (go != null) {
							go.transform.parent = enemy.transform;

                            xsEnemyFreezeEffect effect = go.GetComponent<xsEnemyFreezeEffect>();
                            if (effect != null)
                            {
                                // Each effect lasts the full freeze_time, matching the timer
                                // started above.
                                effect.timeExists = freeze.freeze_time;
                                effect.active = true;
                            }
						}
					}
				}
			}
			xsMessage.showMsg ("Frezze system activated");
		}
		manager.onSelected = false;
	}

}
