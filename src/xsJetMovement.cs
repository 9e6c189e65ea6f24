/*
 * Moves an enemy jet in a straight line at its enemy speed once activated, freezing while the game
 * is paused, and settles the jet when it reaches an exit gate.
 */
using System;
using UnityEngine;

public class xsJetMovement : MonoBehaviour
{
	private xsGameController gc;

	[HideInInspector]
	private Vector3 direction;

	private xsEnemy enemy;

	public Transform moving;

	[HideInInspector]
	public bool activated;

	public AudioClip sound_enemy_pass;

	public void Start()
	{
		this.enemy = xsEnemyCache.getEnemy(gameObject);
		this.gc = xsGameController.GetController();
	}

	public void Update()
	{
		if (this.gc != null && this.gc.isPause())
		{
			return;
		}
		if (!this.activated)
		{
			return;
		}
		transform.Translate(this.direction * this.enemy.speed * Time.deltaTime);
	}

	public void setDirection(Vector3 direction)
	{
		if (this.moving != null)
		{
			this.moving.transform.rotation = Quaternion.LookRotation(direction);
		}
		this.direction = direction;
	}

	private void OnTriggerEnter(Collider other)
	{
		// A gate that isn't an entry costs one life and counts the jet as finished. Zero lives
		// ends the game, and reaching the level total with lives left completes the level.
		if (other.tag == Tags.JETGATE)
		{
			xsJetGate jetGate = other.GetComponent<xsJetGate>();
			if (!jetGate.isEntry)
			{
				xsBoard board = xsBoard.getBoard();
				if (board != null)
				{
					this.gc.listCurrentEnemies.Remove(gameObject);
					board.addLives(-1);
					board.updateBoard();
					if (board._lives <= 0)
					{
						this.gc.GameOver();
					}
					if (this.sound_enemy_pass != null)
					{
						AudioSource.PlayClipAtPoint(this.sound_enemy_pass, Camera.main.transform.position, 0.5f);
					}
					this.gc.totalEnemyDie++;
					if (this.gc.totalEnemyDie >= xsSetupLevel.GetLevel().totalEnemy && board._lives > 0)
					{
						this.gc.LevelCompleted();
					}
					Destroy(gameObject);
				}
			}
		}
	}
}
