/*
 * Runs a slowdown effect sprite with a random image and rotation. Once active is set, it destroys
 * itself after timeExists seconds; paused time does not count.
 */
using System.Collections.Generic;
using UnityEngine;

public class xsEnemySlowdownEffect : MonoBehaviour {
	public List<Sprite> ListParticle = new List<Sprite>();
	public float timeExists = 6.0f;
	private xsGameController gc;
	private float timeCount = 0.0f;
	
	[HideInInspector]
	public bool active = false;
	
	private SpriteRenderer render;

	// Use this for initialization
	void Start () {
		render = GetComponent<SpriteRenderer>();
		if (render != null && ListParticle.Count > 0){
	        render.sprite = ListParticle[Random.Range(0, ListParticle.Count)];
		}

		transform.Rotate(Vector3.up * Random.Range(0, 360), Space.World);
		
		gc = xsGameController.GetController();
	}

	// Update is called once per frame
	void Update () {
		// Nothing is counted until active is set, so an inactive effect stays until something else
		// removes it.
		if (!active)
		    return;
			
		if (gc != null && gc.isPause())
			return;	
			
	    timeCount += Time.deltaTime;
	    
	    if (timeCount >= timeExists){
		    Destroy(gameObject);
		}
	}
	
	
}
