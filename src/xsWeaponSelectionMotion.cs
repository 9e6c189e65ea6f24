/*
 * Blinks a sprite by flipping its alpha between 0 and 1 every 0.6 / 5 = 0.12 seconds; any alpha
 * other than 1 becomes 1.
 */
using UnityEngine;

public class xsWeaponSelectionMotion : MonoBehaviour
{
	private float speed = 5;
	private float timecount,timelimit = 0.6f;

	private SpriteRenderer render;

	void Start ()
	{
		render = this.GetComponent<SpriteRenderer> ();
	}

	void Update ()
	{
		if (render != null) {
			timecount += Time.deltaTime * speed;
			if (timecount >= timelimit) {
				timecount = 0;
				Color c = render.color;
				c.a = c.a == 1 ? 0 : 1;
				render.color = c;
			}
		}
	}
}
