/*
 * One slot of the extra bar. While enabled and the game is not paused, it counts time down each
 * frame and shows whole seconds. When the time passes zero it hides itself and asks the bar
 * manager to lay out the bar again.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsExtraBarSlot : MonoBehaviour {

	private xsGameController gc;
	public Image image;

	public Text txtTime;
	[HideInInspector]
	public float time;

	// Use this for initialization
	void Start () {
		gc = xsGameController.GetController ();
	}

	// Update is called once per frame
	void Update () {
		if (gc != null && gc.isPause ()) {
			return;
		}
		if (time > 0) {
			time -= Time.deltaTime;
			if (time < 0) {
				setSlotActive(false);
				xsExtraBarManager.getManager().updateBar();
			}
			txtTime.text = ((int)time).ToString ();
		}
	}

	public void setSlotActive(bool b) {
		// Hiding sets the CanvasGroup alpha rather than deactivating the object, so the slot keeps
		// its place among the bar's children; disabling the component stops the countdown.
		GetComponent<CanvasGroup> ().alpha = b ? 1 : 0;
		enabled = b;
	}

}
