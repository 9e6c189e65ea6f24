/*
 * Holds an enemy's kill reward, base speed and health. The speed property applies slowdown and
 * freeze from the global extras manager.
 */
using UnityEngine;

public class xsEnemy : MonoBehaviour {
	
	public int cash;	// money when enemy is killed
	public int score;	// point when enemy is killed
	
	public float _speed;
	public float _health;
	
	[HideInInspector]
	public bool active_destroy = false;
	
	[HideInInspector]
	public float speed_percent_decrease = 0.0f;

	public float speed{
		get{
			float current_speed = _speed;
	  		float current_percent_slow = speed_percent_decrease;
	  		xsExtraManager _extraManager = xsExtraManager.getController();
	  		if (_extraManager != null){
	  			if (_extraManager.getExtraSlowDown() != null && _extraManager.getExtraSlowDown().isSlowDown()){
	  				// The stronger of the enemy's own slow and the global slowdown rate wins; the
	  				// two do not add up.
	  				if (current_percent_slow < _extraManager.getExtraSlowDown().slow_down_rate)
	  				    current_percent_slow = _extraManager.getExtraSlowDown().slow_down_rate;
	  			}

	  			// current is freezing
	  			if (_extraManager.getExtraFreeze() != null && _extraManager.getExtraFreeze().isFreeze()){
	  				current_percent_slow = 100.0f;
	  			}
	  		}

	       // Example: _speed 4 with a 25 percent slow gives 4 - 1 = 3; a freeze sets 100 percent
	       // and gives 0.
	       current_speed -= current_speed * (current_percent_slow)/100.0f;

	       if (current_speed < 0.0f)
	           current_speed = 0.0f;

			return current_speed;
		}
	}

	public float health {
	  get {
	  	return _health;
	  }
	}
	
}
