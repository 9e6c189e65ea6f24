/*
 * Spins a randomly chosen sprite from a random start angle and destroys it after timeExists
 * seconds, counting only the time while it is active and the game is unpaused.
 */
using UnityEngine;
using System.Collections.Generic;

public class xsWeaponSpeedUpEffect : MonoBehaviour
{
	private xsGameController gc;
	private float timeCount;

	[HideInInspector]
	public float timeExists = 6;
	private SpriteRenderer render;
	[HideInInspector]
	public bool active;
	public List<Sprite> ListParticle = new List<Sprite>();
	public float rotateSpeed = 100;

	void Start ()
	{
		render = this.GetComponent<SpriteRenderer> ();
		// An empty list keeps the renderer's existing sprite.
		if (render != null && ListParticle.Count > 0) {
			render.sprite = ListParticle [Random.Range (0, ListParticle.Count)];
		}
		this.transform.Rotate (Vector3.up * Random.Range (0, 360));
		gc = xsGameController.GetController ();
	}

	void Update ()
	{
		// Nothing happens until active is set, so the lifetime starts counting then.
		if (!active)
			return;
		if (gc != null && gc.isPause())
			return;
		
		this.transform.Rotate (Vector3.up * Time.deltaTime * rotateSpeed);
		 
		timeCount += Time.deltaTime;
		if (timeCount >= timeExists) {
			Destroy (this.gameObject);
		}
	}
}
