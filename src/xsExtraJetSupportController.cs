/*
 * Button action for the jet-support extra. After the shared gates and payment it starts a
 * coroutine that launches NumberOfJets copies of jet_prefab, one every time_betwen_jet seconds.
 * Each jet starts at a random base of a random non-entry jet gate and flies in that gate's
 * direction. It then refreshes the bar, starts the item's cooldown and shows a message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class xsExtraJetSupportController : MonoBehaviour {

	xsExtraItem item;
	xsExtraManager manager;

	public GameObject jet_prefab;
	public float time_betwen_jet;
	public int NumberOfJets;
	private int count;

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
			// The coroutine runs on this MonoBehaviour, so deactivating or destroying this object
			// stops any launches not yet made.
			StartCoroutine (startFire ());
			xsExtraBarManager barmanager = xsExtraBarManager.getManager ();
			if (barmanager != null) {
				barmanager.updateBar ();
			}
			item.fireWaiting (true);
			item.playSound ();
			xsMessage.showMsg ("Jet-Support system activated");
		}
		manager.onSelected = false;
	}

	public IEnumerator startFire() {
		// count is reset to NumberOfJets on each start. With 3 jets and 2 seconds spacing,
		// launches happen at 0, 2 and 4 seconds, and the coroutine ends after a final 2 second
		// wait.
		count = NumberOfJets;
		while (count > 0) {
			count--;
			GameObject jet_gate = getRandomJetGate ();
			xsJetGate jg = jet_gate.GetComponent<xsJetGate> ();
			Vector3 pos_jet_base = jg.listBase [Random.Range (0, jg.listBase.Count)].position;
			GameObject jet = Instantiate (jet_prefab, pos_jet_base, Quaternion.identity);
			xsWeaponJetMovement move = jet.GetComponent<xsWeaponJetMovement> ();
			move.setDirection (jg.direction);
			move.activated = true;
			yield return new WaitForSeconds (time_betwen_jet);
		}
	}

	/// <summary>
	/// Collects the objects tagged JetGate whose xsJetGate is not an entry gate and returns one at
	/// random; the integer Random.Range excludes its upper bound, so every index can be chosen.
	/// </summary>
	public GameObject getRandomJetGate() {
		GameObject[] arr = GameObject.FindGameObjectsWithTag (Tags.JETGATE);
		List<GameObject> list = new List<GameObject> ();
		for (int i = 0; i < arr.Length; i++) {
			if (!arr [i].GetComponent<xsJetGate> ().isEntry) {
				list.Add (arr [i]);
			}
		}
		return list [Random.Range (0, list.Count)];
	}

}
