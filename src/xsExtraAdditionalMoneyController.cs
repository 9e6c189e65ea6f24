using UnityEngine;

public class xsExtraAdditionalMoneyController : MonoBehaviour {

	xsExtraItem item;
	xsExtraManager manager;

	// Use this for initialization
	void Start () {
		item = GetComponent<xsExtraItem> ();
		manager = xsExtraManager.getController ();
	}

	/// <summary>
	/// Checks run in this order: locked, still on cooldown, another extra in use, no board, or
	/// before the first wave. onSelected stays true only while the purchase runs.
	/// </summary>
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
			xsExtraAdditionalMoney additional = xsExtraManager.getController ().additional;
			if (additional != null) {
				additional.fireAdditional ();
				additional.enabled = true;
			}
			xsExtraBarManager barmanager = xsExtraBarManager.getManager ();
			if (barmanager != null) {
				barmanager.updateBar ();
			}
			item.fireWaiting (true);
			item.playSound ();
			xsMessage.showMsg ("Money-Add system activated");
		}
		manager.onSelected = false;
	}

}
