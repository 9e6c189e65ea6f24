/*
 * Lets the player drag a placeable extra from the panel onto the play area. Pointer down, when the
 * item is unlocked, affordable and off cooldown, no other extra is selected and a wave has
 * started, shows a reused preview of item_prefabs with its range always shown and hands it to the
 * play area's xsDragController. Pointer up charges Cost and asks xsGameController.putItem to place
 * item_id. It refunds if nothing was placed, otherwise starts the cooldown, and then hides the
 * preview.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent (typeof (xsExtraItem))]
public class xsExtraDragItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	private xsGameController gc;
	private xsDragController dragger;
	public int item_id;
	public GameObject item_prefabs;
	private AudioSource audio_item;

	private xsBoard board;
	private xsExtraItem item;

	private xsExtraManager manager;
	private GameObject curGo;

	void Start() {
		gc = xsGameController.GetController ();
		xsPlayArea pa = xsPlayArea.getController ();
		if (pa != null) {
			dragger = pa.GetComponent<xsDragController> ();
		}
		// The sound is expected on the AudioSource of this object's grandparent.
		audio_item = transform.parent.parent.GetComponent<AudioSource> ();
		board = xsBoard.getBoard ();
		item = GetComponent<xsExtraItem> ();
		manager = xsExtraManager.getController ();
	}

	public void OnPointerDown(PointerEventData eventData) {
		if (item.locked) {
			return;
		}
		if (!item.canBuyItem ()) {
			return;
		}
		if (item.isWaiting()) {
			return;
		}
		if (manager.onSelected) {
			return;
		}
		if (board.CurrentWave <= 0) {
			return;
		}
		if (dragger == null) {
			return;
		}
		manager.onSelected = true;
		// A drag starts only when the dragger holds nothing. The preview is created once, kept,
		// and reactivated on later drags.
		if (dragger.curGo == null && item_prefabs != null) {
			Vector3 mousepos = Input.mousePosition;
			if (curGo == null) {
				curGo = Instantiate (item_prefabs, mousepos, item_prefabs.transform.rotation);	
			}
			if (curGo == null) {
				return;
			}
			if (!curGo.activeSelf) {
				curGo.SetActive (true);
			}
			// The preview's weapon is switched off so that it does not act while being dragged.
			if (xsWeaponCache.getWeapon (curGo) != null) {
				xsWeaponCache.getWeapon (curGo).active = false;
			}
			if (xsWeaponCache.getWeaponSelection (curGo) != null) {
				xsWeaponCache.getWeaponSelection (curGo).alwaysShowRange = true;	
			}
			dragger.curGo = curGo;
			if (gc != null) {
				gc.isDragging = true;
				gc.draggingItem = curGo;	
			}
		}
	}

	public void OnPointerUp(PointerEventData eventData) {
		if (item.locked) {
			return;
		}
		if (dragger == null) {
			return;
		}
		if (!item.canBuyItem ()) {
			return;
		}
		if (dragger.curGo != null) {
			if (gc != null) {
				gc.isDragging = false;
				gc.draggingItem = null;
				int cash = board.Cash;
				int cost = item.Cost;
				// Cash is deducted before placement and given back when putItem returns null, so a
				// failed placement costs nothing and starts no cooldown. For example, with cash
				// 120 and Cost 50, a successful placement leaves 70 and floats "-50$" one unit
				// above the placed object.
				if (cash >= cost) {
					board.addCash (-cost);
					GameObject obj = gc.putItem (item_id);
					if (obj == null) {
						board.addCash (cost);
					} else {
						item.fireWaiting (true);
					}
					board.updateBoard ();
					if (obj != null) {
						Vector3 cashPos = obj.transform.position;
						cashPos.y += 1;
						xsCashFloat.DisplayCashFloat (cashPos, -cost + "$");
						if (audio_item != null) {
							audio_item.Play ();
						}
					}
				}
			}
			// The dragger is cleared and the preview hidden even when cash was too low to buy.
			dragger.curGo = null;
			curGo.SetActive(false);
		}
		manager.onSelected = false;
	}

}
