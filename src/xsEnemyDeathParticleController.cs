/*
 * Runs a death decal. It picks a random sprite and rotation, then waits timeExists seconds of
 * unpaused time. It then fades alpha by one per second and returns to the pool at zero. reset
 * restores the starting alpha and the timer on reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class xsEnemyDeathParticleController : MonoBehaviour {
	public List<Sprite> ListParticle = new List<Sprite>();
	public float timeExists = 6.0f;
	
	private xsGameController gc;
	private float timeCount = 0.0f;
	private SpriteRenderer render;
	private float alpha = 1.0f;

	// Use this for initialization
	void Start () {
		render = GetComponent<SpriteRenderer>();
		if (render != null && ListParticle.Count > 0){
			Color _color = render.color;
			// The starting alpha is saved only when a renderer and sprite list exist; otherwise
			// reset restores 1.
			alpha = _color.a;
			if (ListParticle.Count > 0)
		        render.sprite = ListParticle[Random.Range(0, ListParticle.Count)];
		}

		transform.Rotate(Vector3.up * Random.Range(0, 360), Space.World);

	   	gc = xsGameController.GetController();
	}

	void Update () {
		if (gc != null && gc.isPause())
			return;	
		
	    timeCount += Time.deltaTime;
	    
	    if (timeCount >= timeExists){
		    Color _color = render.color;
		    // Example: a starting alpha of 1 fades out in about one second, whatever the frame
		    // rate.
		    _color.a -= Time.deltaTime;
		    render.color = _color;
		    if (_color.a <= 0.0f)
		       addToPool();
		}
	}

	public void addToPool(){
		xsPool.add(xsPool.TYPE_ENEMY_DEATH_PARTICLE, gameObject);
	}
	
	public void reset(){
		Color _color = render.color;
		_color.a = alpha;
		render.color = _color;
		timeCount = 0.0f;
	}

}
