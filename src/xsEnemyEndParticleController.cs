/*
 * Times the pooled particle shown when an enemy leaves through an exit gate. After reset, Update
 * counts up and returns the object to the pool once timeLive seconds pass.
 */
using UnityEngine;

public class xsEnemyEndParticleController : MonoBehaviour {
	public float timeLive;
	private float timecount = 0.0f;
	
	[HideInInspector]
	public bool active = false;

	// Update is called once per frame
	void Update () {
		if (active){
			timecount += Time.deltaTime;
			if (timecount >= timeLive){
				xsPool.add(xsPool.TYPE_ENEMY_END_PARTICLE, gameObject);
			}
		}
	}
	
	public void reset(){
		timecount = 0.0f;
		active = true;
	}
}
