/*
 * Times a pooled spawn particle. After reset activates it, Update counts up and hands the object
 * back to the pool once timeLive seconds pass.
 */
using UnityEngine;

public class xsEnemyBornParticleController : MonoBehaviour {
	public float timeLive;
	private float timecount = 0.0f;
	[HideInInspector]
	public bool active = false;
	
	void Update () {
		if (active){
			timecount += Time.deltaTime;
			if (timecount >= timeLive){
				xsPool.add(xsPool.TYPE_ENEMY_BORN_PARTICLE, gameObject);
			}
		}
	}
	
	public void reset(){
		timecount = 0.0f;
		active = true;
	}
}
