/*
 * Runs an enemy's life cycle. It registers in the controller's list of current enemies and takes
 * damage or healing through addHealth. On death it awards score and cash plus any extra-money
 * bonus, spawns child enemies, plays explosion and death effects and shows floating cash. It also
 * returns attached wave effects to the pool, counts the kill toward level completion and destroys
 * itself. OnDestroy removes it from the list and the enemy cache whatever the cause.
 */
using System.Collections.Generic;
using UnityEngine;

public class xsEnemyController : MonoBehaviour {

	xsGameController gc;
	xsEnemy enemy;
	xsBoard board;
	xsSetupLevel level;
	
	public GameObject explosion;
	public GameObject DeathParticle;
	public xsEnemyHealthBar healthBar;
	public AudioClip sound_explosion;
	
	public GameObject[] child_enemies;
	
	public int[] child_qty;
	
	[HideInInspector]
	public List<GameObject> listWaveEffect = new List<GameObject>();

	// Use this for initialization
	void Start () {
		gc = xsGameController.GetController();
		level = xsSetupLevel.GetLevel();
		enemy = xsEnemyCache.getEnemy(gameObject);
		board = xsBoard.getBoard();
		gc.listCurrentEnemies.Add(gameObject);
	}
	
	private void explodeChild(){
		
		xsEnemyMovement _enemy_movement = xsEnemyCache.getEnemyMovement(gameObject);
		
		for (int i=0; i< child_enemies.Length; i++){
			int _qty = 0;
			// When child_qty is shorter than child_enemies, its last value is reused. For example,
			// child_qty {2} with three child prefabs spawns two of each.
			if (i < child_qty.Length)
				_qty = child_qty[i];
			else{
				_qty = child_qty[child_qty.Length-1];
			}
			for (int j = 0; j < _qty; j++){
				Vector3 _pos = transform.position;
				float offset = 3.5f;
				// Children scatter within 3.5 units on x and z around the parent.
				_pos.x += Random.Range(-offset, offset);
				_pos.z += Random.Range(-offset, offset);

				GameObject child = Instantiate(child_enemies[i], _pos, Quaternion.identity);

				// Only children tagged as enemies inherit the parent's gates and start a path
				// search; other prefabs are just placed.
				if (child.tag == Tags.ENERMY){
					xsEnemyMovement _child_movement = xsEnemyCache.getEnemyMovement(child);
					_child_movement.gateEntry = _enemy_movement.gateEntry;
					_child_movement.gateExit = _enemy_movement.gateExit;
					_child_movement.StartSeek();
				}
			}
		}
	}
	
	public void detachWaveEffect(){
		if (listWaveEffect.Count > 0){
			for (int i=0; i<listWaveEffect.Count; i++){
				// Unparenting comes first because destroying the enemy would take its child
				// objects with it, including the pooled effects.
				listWaveEffect[i].transform.parent = null;
				xsPool.add(xsPool.TYPE_ENEMY_WAVE_EFFECT, listWaveEffect[i]);
			}
			listWaveEffect.Clear();
		}
	}
	
	public void attachWaveEffect(GameObject effect){
		listWaveEffect.Add(effect);
	}
	
	void OnDestroy(){
		xsEnemyCache.clear(gameObject);
		if (gc != null && gc.listCurrentEnemies.Contains(gameObject))
			gc.listCurrentEnemies.Remove(gameObject);
	}

	/// <summary>
	/// Negative values deal damage.
	/// </summary>
	public void addHealth(float health){
		if (enemy != null){
			// A dying enemy ignores further hits, so enemyDie runs once even when several hits
			// land before Destroy takes effect.
			if (enemy.active_destroy)
				return;
				
			enemy._health += health;

			if (healthBar != null)
				healthBar.updateBar();

			if (enemy.health <= 0){
				enemyDie();
			}
		}
	}
	
	public void enemyDie(){
		enemy.active_destroy = true;
		int _get_cash = enemy.cash;
		int _additional_moneny = 0;
		
		xsExtraManager extraManager = xsExtraManager.getController();
		if (extraManager != null && extraManager.getExtraAdditionalMoney() != null
		    && extraManager.getExtraAdditionalMoney().isAdditional()){
		    // Example: cash 10 at a 50 percent rate adds 5; the cast truncates, so cash 3 at 50
		    // percent adds 1.
		    _additional_moneny = (int)(_get_cash * extraManager.getExtraAdditionalMoney().additional_rate/100.0f);
		}

		if (board != null){
			board.addScore(enemy.score);
			board.addCash(_get_cash + _additional_moneny);
			board.updateBoard();
		}
		gc.listCurrentEnemies.Remove(gameObject);
		
		// explode child
		if (child_enemies != null && child_enemies.Length > 0 
		   && child_qty != null && child_qty.Length > 0){
		    explodeChild();
		}

		// sound explosion
		if (sound_explosion != null)
			AudioSource.PlayClipAtPoint(sound_explosion, Camera.main.transform.position, 0.1f);
			
		if (explosion != null)
			Instantiate(explosion, transform.position, explosion.transform.rotation);
			
		if (DeathParticle != null){
			GameObject _particle = xsPool.get(xsPool.TYPE_ENEMY_DEATH_PARTICLE);
			Vector3 _pos = transform.position;
			_pos.y -= 0.6f + Random.Range(0.0f, -0.0001f);
			if (_particle != null){
				_particle.transform.position = _pos;
				xsEnemyDeathParticleController _effect = xsEnemyCache.getDeathParticle(_particle);
				if (_effect != null){
					_effect.reset();
				}
			}else{
				Instantiate(DeathParticle, _pos, DeathParticle.transform.rotation);
			}
		}
		
		// display float cash
		string _cash_str = (enemy.cash+ _additional_moneny) + (_additional_moneny > 0 ? (" (+" + _additional_moneny + ")") : string.Empty) + "$";
		xsCashFloat.DisplayCashFloat(transform.position,  _cash_str);

	    gc.totalEnemyDie ++;
		
		detachWaveEffect();

		// totalEnemyDie also grows when enemies escape, so whichever enemy is counted last, killed
		// or escaped, can trigger completion.
		if (gc.totalEnemyDie >= level.totalEnemy)
			gc.LevelCompleted();

		Destroy(gameObject);	// destroy enemy
	}
}
