/*
 * Pulses the alpha of this GameObject's Image between minFader and maxFader at fadeSpeed per
 * second while startFading is true, and holds alpha at zero once it is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsBtnFader : MonoBehaviour {

	private Image image;

	public float minFader = 0.0f;
	public float maxFader = 0.5f;
	public float fadeSpeed = 1.0f;

	public bool startFading = true;

	private bool fadeForward = true;


	// Use this for initialization
	void Start () {
		image = GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update () {

		if (startFading) {
			Color tmpColor = image.color;
			tmpColor.a += (fadeForward == false ? -1 : 1) * fadeSpeed * Time.deltaTime;

			image.color = tmpColor;

			// Direction flips only after alpha crosses a bound, so alpha may overshoot it by one
			// frame's step.
			if (tmpColor.a <= minFader)
				fadeForward = true;
			if (tmpColor.a >= maxFader)
				fadeForward = false;
		} else {
			if (image != null) {
				if (image.color.a != 0) {
					Color c = image.color;
					c.a = 0;
					image.color = c;
				}
			}
		}
	}
}
