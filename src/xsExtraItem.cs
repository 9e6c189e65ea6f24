/*
 * Shared state for one extra in the panel: lock status from xsGameController.lock_extras, cost
 * label, cooldown through an xsExtraTimer on the same object, icon tint and sound. Controllers use
 * canBuyItem and isWaiting as gates and call fireWaiting(true) after a purchase. That call
 * restarts the cooldown, counts the use and tints the icon again.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsExtraItem : MonoBehaviour {

	private xsGameController gc;
	public Image icon;
	private bool canBuy;
	private Text txtCost;

	public int item_id;
	[HideInInspector]
	public bool locked;

	public int Cost;

	public float time_wait;
	public float time_delay;
	[HideInInspector]
	public float active_times;

	private xsExtraTimer timer;

	// Use this for initialization
	void Start () {
		gc = xsGameController.GetController ();
		board = xsBoard.getBoard ();
		getIcon ();
		audioSource = GetComponent<AudioSource> ();
		timer = GetComponent<xsExtraTimer> ();
		locked = isItemLocked ();
		// show cost
		Transform child = transform.Find ("cost");
		if (child != null) {
			txtCost = child.GetComponent<Text> ();
			if (txtCost != null) {
				// A Cost of zero or less shows an empty label.
				txtCost.text = Cost <= 0 ? string.Empty : Cost + string.Empty;
			}
		}
        // convert icon to black
		if (locked && icon != null) {
			icon.color = Color.black;
		}
        if (!locked)
        {
            child = transform.Find("lock");
            if(child != null)
            {
                Image img = child.GetComponent<Image>();
                if (img != null)
                {
                    img.enabled = false;
                }
            }
        }
	}

	private bool isItemLocked() {
		foreach (int id in gc.lock_extras) {
			if (id == item_id) {
				return true;
			}
		}
		return false;
	}

	public void updateStatus() {
		if (locked) {
			return;
		}
		canBuy = canBuyItem ();
		// The icon is white only when the item is affordable, off cooldown and a wave has started;
		// otherwise it is dark grey. Locked items return early and stay black from Start.
		Color col = (canBuy && !isWaiting() && board.CurrentWave > 0)  ? Color.white : new Color(0.15f ,0.15f , 0.15f , 1);
		if (getIcon () != null && getIcon ().color != col) {
			getIcon ().color = col;
		}
	}

	public bool canBuyItem() {
		if (board == null) {
			return false;
		}
		// Zero or negative cash blocks buying, even for an item that costs nothing.
		if (board.Cash <= 0) {
			return false;
		}
		if (Cost > board.Cash) {
			return false;
		}
		return true;
	}

	public bool isWaiting() {
		// Without an xsExtraTimer the item always counts as waiting, so every controller's gate
		// rejects it.
		if (timer == null || timer.time_wait_count > 0) {
			return true;
		}
		return false;
	}

	public void fireWaiting(bool b) {
		if (b) {
			if (timer != null) {
				timer.time_wait_count = getTimeWait ();
				timer.enabled = true;
			}
			active_times++;
		} else {
			if (timer != null) {
				timer.enabled = false;
				timer.time_wait_count = 0;
			}
		}
		updateStatus ();
	}

	public float getTimeWait() {
		// Cooldown grows linearly with use. With time_wait 10 and time_delay 5, the first three
		// uses wait 10, 15 and 20 seconds, since fireWaiting reads this value before incrementing
		// active_times.
		return time_wait + time_delay * active_times;
	}

	private xsBoard board;
	private AudioSource audioSource;

	public void playSound() {
		if (audioSource != null && !audioSource.isPlaying) {
			audioSource.Play ();
		}
	}

	public Image getIcon() {
		if (icon == null) {
			// When no icon is assigned, takes the Image on the child named icon and caches it.
			icon = transform.Find ("icon").GetComponent<Image> ();
		}
		return icon;
	}

}
