/*
 * Flashes a sprite: fire() shows it at random opacity and random horizontal flip, then Update
 * fades it out and disables the component once fully transparent.
 */
using UnityEngine;

public class XsCannonFireEffect : MonoBehaviour {
	SpriteRenderer render;
	float speed = 5.0f;
	// Use this for initialization
	void Start () {
		render = GetComponent<SpriteRenderer> ();
		if (render != null) {
			Color a = render.color;
			a.a = 0.0f;
			render.color = a;

		}
	}
	
	// Update is called once per frame
	void Update () {
		if (render != null) {
			Color a=render.color;
			// At speed 5, alpha 1.0 reaches zero in about 0.2 seconds.
			a.a -= speed * Time.deltaTime;
			if (a.a <= 0) {
				a.a = 0;
			}
			render.color = a;
			if(a.a==0){
				// Disabling stops Update calls until fire() re-enables the component.
				enabled = false;
			}
		}
	}


	public void fire(){
		enabled = true;
		if (render != null) {
			Color a=render.color;
			a.a = Random.Range (0.8f, 1.0f);
			render.color=a;
			// The integer range excludes 2, so this yields 0 or 1, an even chance of flipping.
			render.flipX=Random.Range(0,2)==1;


		}
	}
}
