/*
 * Destroys its game object once the current base-layer animation state has played its full length
 * plus the extra delay.
 */
using UnityEngine;

public class xsAnimationAutoDestroy : MonoBehaviour {

    private float delay;

	void Start () {
        Destroy(this.gameObject, this.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length + delay);
	}
}
