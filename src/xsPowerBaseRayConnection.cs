/*
 * Renders one fixed line between two transforms for a power base link. It pulses the line's
 * _TintColor alpha between 0.1 and 1.0 at 0.5 per second.
 */
using UnityEngine;

public class xsPowerBaseRayConnection : MonoBehaviour {

	private Transform startPoint;
	private Transform endPoint;
	[HideInInspector]
	public LineRenderer ray;
	private bool blurForward;
	private float minAlpha = 0.1f;
	private float maxAlpha = 1.0f;
	private float initWidth = 1.0f;

	// Use this for initialization
	void Start () {
		ray = GetComponent<LineRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (ray != null) {
			Material mat = ray.material;
			if (mat != null) {
				Color color = mat.GetColor ("_TintColor");
				if (blurForward) {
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
				mat.SetColor ("_TintColor", color);
			}
		}
	}

	public void init(Transform start, Transform end) {
		startPoint = start;
		endPoint = end;

		// init can run right after instantiation, before Start, so the LineRenderer is fetched
		// here as well.
		if (ray == null) {
			ray = GetComponent<LineRenderer> ();
		}

		if (ray != null) {
			// calculate height point
			Vector3 pos = startPoint.position;
			// Endpoints are set once from the positions at init time, each 0.1 below its
			// transform; the line does not follow later moves.
			pos.y -= 0.1f;
			ray.SetPosition (0, pos);
			pos = endPoint.position;
			pos.y -= 0.1f;
			ray.SetPosition (1, pos);

			ray.startWidth = initWidth;
			ray.endWidth = initWidth;
		}
	}
}
