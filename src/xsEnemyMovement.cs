/*
 * Moves an enemy along a Seeker path from where it stands to a random point of its exit gate.
 * StartSeek requests the path and blocks movement until OnPathComplete stores it. Update then
 * steps toward each waypoint at the enemy's current speed and turns the moving child to face it.
 * Reaching a non-entry gate costs a life, counts the enemy and its would-be children toward level
 * completion, and destroys the enemy.
 */
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

[RequireComponent(typeof(xsEnemy))]
public class xsEnemyMovement : MonoBehaviour {
	
	xsGameController gc;
	xsSetupLevel level;
	
	[HideInInspector]
	public GameObject gateEntry;
	[HideInInspector]
	public GameObject gateExit;
	
	public Seeker seeker;
	public Transform moving;
	
	[HideInInspector]
	public Path path;
	
	private float nextWaypointDistance = 0.5f;
	private int currentWaypoint = 0;
	
	[HideInInspector]
	public bool seeking = false;
	
	private xsEnemy enemy;
	
	private Vector3 curPos;
	private Vector3 exitPos;
	private Vector3 lastPosition;
	
	[HideInInspector]
	public Vector3 direction;

	public AudioClip sound_enemy_pass;

    public void Start(){
    	if (moving != null && gateEntry != null){
 		   // The moving transform starts out facing along the entry gate's direction.
 		   Vector3 direct = xsGateCache.getGateFromGo(gateEntry).GetDirection();
		   moving.rotation = Quaternion.LookRotation(direct);
		}
		level = xsSetupLevel.GetLevel();
		enemy = xsEnemyCache.getEnemy(gameObject);
		gc = xsGameController.GetController();
    }
    
	public void OnPathComplete(Path p){
		if (!p.error){
			path = p;
			currentWaypoint = 0;
		}
		
		// Cleared even on error, so a failed search leaves the enemy on the path it had.
		seeking = false;
	}
	
	public void Update(){
		if (gc != null && gc.isPause())
			return;	

		if (enemy != null && enemy.active_destroy)
			return;
		
		if (path == null)
			return;
		
		if (currentWaypoint >= path.vectorPath.Count)
			return;
		
		if (seeking)
			return;

		Vector3 waypointPos = path.vectorPath[currentWaypoint];
		Vector3 myPosition = transform.position;
		// The waypoint takes the enemy's own height, so movement stays level.
		waypointPos.y = myPosition.y;

		if (moving != null){
			// The turn step also uses speed, so slowed enemies turn more slowly and frozen ones do
			// not turn.
			Vector3 direct = Vector3.RotateTowards(moving.forward, waypointPos - moving.position, enemy.speed * Time.deltaTime, 0.1f);
		    moving.rotation = Quaternion.LookRotation(direct);
		}

		transform.position = Vector3.MoveTowards(transform.position, waypointPos, enemy.speed * Time.deltaTime);
		// lastPosition holds the previous target waypoint, not the enemy's position, so direction
		// changes only when a new waypoint is taken.
		if (lastPosition != waypointPos){
		   direction = (waypointPos - lastPosition).normalized;
		}
		lastPosition = waypointPos;

		// Within 0.5 units the next waypoint becomes the target; past the last one, Update stops
		// moving the enemy.
		if (Vector3.Distance(transform.position, waypointPos) < nextWaypointDistance)
			currentWaypoint++;
	}

	public void StartSeek(){
		if (seeker == null)
			return;

		seeking = true;
		curPos = transform.position;
		// exitPos is picked once, with zero meaning not yet picked, so a later seek keeps the same
		// exit point.
		if (gateExit != null && exitPos == Vector3.zero){
			xsGate gateExitBehaviour = xsGateCache.getGateFromGo(gateExit);
			if (gateExitBehaviour != null){
				exitPos = gateExitBehaviour.getRandomPoint();
			}
		}
		seeker.StartPath(curPos, exitPos, OnPathComplete);
	}
	
	private void createEndParticle(){
		GameObject _particle = xsPool.get(xsPool.TYPE_ENEMY_END_PARTICLE);
		Vector3 _pos = transform.position;
		_pos.y += 2.0f;
		// A new particle is created from the level's prefab only when the pool has none.
		if (_particle == null){    
		    xsSetupLevel _level = xsSetupLevel.GetLevel();
		    if (_level != null){
		    	GameObject _go_particle = _level.GetEnemyEndParicle();
		    	if (_go_particle != null){
		    		_particle = Instantiate(_go_particle, _pos, Quaternion.identity);
		    	}
		    }
		}
		    
		if (_particle != null){
			_particle.transform.position = _pos;
			xsEnemyEndParticleController _effect = xsEnemyCache.getEndParticle(_particle);
			if (_effect != null){
				_effect.reset();
			}
		}
	}
	
	void OnTriggerEnter(Collider other){
		if (other.tag == Tags.GATE){
			xsGate gateBehavior = xsGateCache.getGateFromGo(other.gameObject);
			
			// Entry gates are ignored; any other gate counts as an exit.
			if (!gateBehavior.isEntry){ 					
				xsBoard board = xsBoard.getBoard();
				if (board != null){
					// effect particle level up lives
					createEndParticle();
				
					gc.listCurrentEnemies.Remove(gameObject);
					board.addLives(-1);
					board.updateBoard();
					
					if (board._lives <= 0){
						gc.GameOver();
					}
					
					if (sound_enemy_pass != null)
			            AudioSource.PlayClipAtPoint(sound_enemy_pass, Camera.main.transform.position, 0.5f);
			
					// It counts with the children it would have split into, as totalEnemy counts them.
					gc.totalEnemyDie += level.countEnemy(gameObject, 1);
					// Completion requires lives left, so losing the last life reports game over
					// without also completing the level.
					if (gc.totalEnemyDie >= level.totalEnemy && board._lives > 0)
						gc.LevelCompleted();
					
					Destroy(gameObject);	// destroy enemy
				}
			}
		}
	}
}
