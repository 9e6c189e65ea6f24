/*
 * Shop slot for one weapon item that the player drags from the UI onto the play area. A press
 * creates or reuses a preview instance of the prefab, disables its weapon and shows its range. It
 * then hands the preview to the xsDragController and the game controller as the dragged object. A
 * release charges the cost from the board and asks the game controller to place item_id, refunding
 * if nothing was placed; it then shows a cash float, plays a sound and hides the preview.
 * updateStatus greys the icon when the board's cash can't pay, while items in the controller's
 * lock_items stay black and ignore input.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class xsItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	xsGameController gc;
	xsDragController dragger;
	
	public int item_id;
	public GameObject item_prefabs;
	
	AudioSource audio_item;
	xsBoard board;
	Image icon;
	/// <summary>
	/// Starts true, so the icon stays white until updateStatus finds the item can't be afforded.
	/// </summary>
	bool canBuy = true;
	
	public Text txtCost;
	int Cost;
	
	/// <summary>
	/// Preview instance created on the first press and kept for reuse: it is deactivated on release
	/// and reactivated on the next press.
	/// </summary>
	GameObject curGo = null;
	
	bool locked;
	
	// Use this for initialization
	void Start () {
		gc = xsGameController.GetController ();
		
		// get dragger
		xsPlayArea paControl = xsPlayArea.getController ();
		if (paControl != null) {
			dragger = paControl.GetComponent<xsDragController>();
		}
		
		// get item lock status
		locked = isItemLocked ();
		
		// get audio
		audio_item = transform.parent.GetComponent<AudioSource>();
		
		// get board
		board = xsBoard.getBoard ();
		
		// get icon
		Transform iconTrans = transform.Find ("icon");
		if (iconTrans != null) {
			icon = iconTrans.GetComponent<Image> ();
			
			if(locked) {
				// set color
				icon.color = Color.black;
			}
		}
		
		// update cost string
		if(txtCost != null) {
			// The cost is also cached from the prefab's weapon below, so canBuyItem needs no
			// lookup on each check.
			txtCost.text = Convert.ToString(xsWeaponCache.getWeapon(item_prefabs).Cost);
		}
		
		xsWeapon pWeapon = xsWeaponCache.getWeapon (item_prefabs);
		if (pWeapon != null) {
			Cost = pWeapon.Cost;
		}
		
		if (!locked) {
			// try to close lock
			Transform lockTrans = transform.Find ("lock");
			if(lockTrans != null) {
				Image lockIcon = lockTrans.GetComponent<Image>();
				if(lockIcon != null) {
					lockIcon.enabled = false;
				}
			}
		}
	}
	
	bool isItemLocked() {
		// An item is locked when its item_id appears in the game controller's lock_items.
		foreach (int id in gc.lock_items) {
			if(id == item_id) {
				return true;
			}
		}
		return false;
	}
	
	public void updateStatus() {
		
		if (locked) {
			return;
		}
		
		bool status = canBuyItem ();
		// Acts only when affordability changes, so the icon colour isn't set on every call.
		if (status == canBuy) {
			return;
		}
		canBuy = status;
		// set icon status
		if (icon != null) {
			Color color = canBuy ? Color.white : new Color (0.2f, 0.2f, 0.2f, 1f);
			if (icon.color != color) {
				icon.color = color;
			}
		}
	}
	
	public bool canBuyItem() {
		// check cash
		if (board.Cash <= 0) {
			return false;
		}
		
		if (Cost > board.Cash) {
			return false;
		}
		return true;
	}
	
	public void OnPointerDown (PointerEventData eventData)
	{
		if(dragger == null) {
			return;
		}
	
		if(locked) {
			return;
		}
		
		if(!canBuy) {
			return;
		}
		
		// Starts a drag only when the dragger holds nothing, so a second slot can't replace an
		// object already being dragged.
		if(dragger.curGo == null && item_prefabs != null) {
			Vector3 position = Input.mousePosition;
			
			if (curGo == null) {
				curGo = GameObject.Instantiate(item_prefabs, position, item_prefabs.transform.rotation);
			}
			
			if(curGo == null) {
				return;
			}
			
			curGo.transform.position = position;
			
			if (!curGo.activeSelf) {
				curGo.SetActive(true);
			}
			
			xsWeapon weapon = xsWeaponCache.getWeapon(curGo);
			if(weapon != null) {
				// The preview must not act as a live weapon while it is being dragged.
				weapon.active = false;
			}
			
			// get weapon selection
			xsWeaponSelection selection = xsWeaponCache.getWeaponSelection (curGo);
			if (selection != null) {
				selection.alwaysShowRange = true;
			}
			
			dragger.curGo = curGo;
			
			if (gc != null) {
				gc.isDragging = true;
				gc.draggingItem = curGo;
			}
		}
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		if(dragger == null) {
			return;
		}
		
		if(locked) {
			return;
		}
		
		if(dragger.curGo != null) {
			
			if(gc != null) {
				gc.isDragging = false;
				gc.draggingItem = null;
				
				// get board
				xsBoard board = xsBoard.getBoard();
				
				if(board != null) {
					// check money
					int cash = board.Cash;
					// Here the cost comes from the dragged instance, not from the cached Cost.
					int weaponCost = xsWeaponCache.getWeapon(dragger.curGo).Cost;
						
					if(cash >= weaponCost) {
						// Cash is taken before placing, and the same amount is added back if
						// putItem returns null, so a failed placement leaves the cash unchanged.
						board.addCash(-weaponCost);
							// put down weapon
						GameObject go = gc.putItem(item_id);
							
						if(go == null) {
							// restore money
							board.addCash (weaponCost);
						}
							
						// update board
						board.updateBoard();
						
						if(go != null) {
							Vector3 position = go.transform.position;
							position.y += 1f;
							xsCashFloat.DisplayCashFloat(position, (-weaponCost) + "$");
							
							if(audio_item != null) {
								audio_item.Play();
							}
						}
					}
				}
			}
			// The drag ends whether or not the purchase succeeded; the preview is hidden, not
			// destroyed, so it can be reused.
			dragger.curGo =	null;
			curGo.SetActive(false);
		}
	}
}
