/*
 * Draws a two-point line from startPoint to endPoint and pulses the material's _TintColor alpha
 * between 0.3 and 1.0. It switches itself off when the two points are the same transform.
 */
using UnityEngine;

public class xsLazerRay : MonoBehaviour {

	[HideInInspector]
	public Transform startPoint;
	[HideInInspector]
	public Transform endPoint;
	[HideInInspector]
	public LineRenderer ray;
	private bool blurForward;
	private float minAlpha = 0.3f;
	private float maxAlpha = 1.0f;
	private float initWidth = 1.2f;

	// Use this for initialization
	void Start () {
		ray = GetComponent<LineRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (endPoint == null && endPoint != startPoint) {
			endPoint = startPoint;
		}

		if (ray != null) {
			ray.SetPosition (0, startPoint.position);
			ray.SetPosition (1, endPoint.position);
			if (ray.material != null) {
				Color color = ray.material.GetColor ("_TintColor");
				if (blurForward) {
					// Alpha changes by 0.5 per second, so a full sweep from 0.3 to 1.0 takes 1.4
					// seconds.
					color.a += Time.deltaTime * 0.5f;
				} else {
					color.a -= Time.deltaTime * 0.5f;
				}
				if (color.a <= minAlpha) {
					blurForward = true;
				}
				if (color.a >= maxAlpha) {
					blurForward = false;
				}
				ray.material.SetColor ("_TintColor", color);
			}
		}

		if (startPoint == endPoint) {
			enabled = false;
		}
	}

	public void upgrade(int level) {
		// Width grows linearly with level: level 3 gives a width of 3.6.
		float width = initWidth * level;
		ray.startWidth = width;
		ray.endWidth = width;
	}
}
