/*
 * Holds the list of dragon paths and spawns numberOfDragon copies of preDragon at its own position
 * as its children, one every timeAddDelay seconds. getController finds and caches the instance
 * tagged PathHolderController for the dragons to query.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class xsPathHolderController : MonoBehaviour {

	public static xsPathHolderController s_cache;

	public List<xsPathHolderEditor> listPath = new List<xsPathHolderEditor> ();
	public GameObject preDragon;
	public int numberOfDragon = 2;
	public float timeAddDelay = 10;


	void Start () {
		StartCoroutine (initDragons ());
	}

	IEnumerator initDragons() {
		// The wait also follows the last spawn. With 2 dragons and a delay of 10, the second
		// dragon appears at 10 seconds and the coroutine ends at about 20 seconds.
		for (int i = 1; i <= numberOfDragon; i++) {
			if (preDragon != null) {
				GameObject go = Instantiate (preDragon, transform.position, Quaternion.identity);
				if (go != null) {
					go.transform.parent = this.transform;	
				}
			}
			yield return new WaitForSeconds (timeAddDelay);
		}
		yield return (0f);
	}

	public static xsPathHolderController getController() {
		if (s_cache == null) {
			GameObject obj = GameObject.FindGameObjectWithTag (Tags.PATH_HOLDER_CONTROLLER);
			if (obj != null) {
				s_cache = obj.GetComponent<xsPathHolderController> ();
			}
		}
		return s_cache;
	}

}
