/*
 * Destroys the parent object when this collider enters a jet gate marked as entry.
 */
using UnityEngine;

public class WeaponJetCollision : MonoBehaviour {

	public WeaponJetCollision() {

	}

	private void OnTriggerEnter(Collider other) {
		if (other.tag == Tags.JETGATE) {
			xsJetGate jet = other.GetComponent<xsJetGate>();
			if (jet.isEntry) {
				Destroy(transform.parent.gameObject);
			}
		}
	}

}
