/*
 * Scales the green part of an enemy's health bar to the parent enemy's health, relative to the
 * health read at Start. It also shifts the green bar so it stays aligned to the left side of the
 * red bar.
 */
using UnityEngine;

public class xsEnemyHealthBar : MonoBehaviour {

	xsEnemy enemy;

	public GameObject red;
	public GameObject green;
	public float currentHealth;
	public float max_health;

	Vector3 max_scale;
	Vector3 max_size;
	Vector3 pos_red;
	
	// Use this for initialization
	void Start () {
       	enemy = xsEnemyCache.getEnemy(transform.parent.gameObject);
       	if (enemy != null){
	       max_health = enemy.health;
	    }

	    max_scale = red.transform.localScale;
		max_size = red.GetComponent<SpriteRenderer>().bounds.size;
		pos_red = red.transform.localPosition;
		
		updateBar();
	}
	
	public void updateBar(){
		// The bar is redrawn only when health has changed since the last draw.
		if (currentHealth != enemy.health){
			currentHealth = enemy.health;

		    Vector3 scale = new Vector3(max_scale.x, max_scale.y, max_scale.z);

			float percent_health = 0.0f;
			if (max_health > 0.0f)
				percent_health = currentHealth/max_health;
			
			scale.x *= percent_health;

			green.transform.localScale = scale;

	        Vector3 _pos = green.transform.localPosition;
		    // Example: with a red bar 2 units wide at half health, green moves 0.5 left, so its
		    // left edge meets red's when both bars start with the same size and centre.
		    _pos.x = pos_red.x - (1.0f - percent_health) * max_size.x/2.0f;
	        green.transform.localPosition = _pos;
        }
	}
}
