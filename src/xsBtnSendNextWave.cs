/*
 * Sends waves on demand: action returns while paused or once every wave in enemies_go is used,
 * else plays a sound and starts startWave. That static coroutine advances CurrentWave and, while
 * waves are left, stops the wave timer, waits, and spawns the wave's enemies one by one.
 * waveProcessingCount counts waves still spawning, so the timer restarts only when none remain.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class xsBtnSendNextWave : MonoBehaviour
{
	private void Start()
	{
		this.gc = xsGameController.GetController();
		this.level = xsSetupLevel.GetLevel();
		this.board = xsBoard.getBoard();
		this.board.updateWave();
		// Shows the current wave on the board, then starts hidden.
		gameObject.SetActive(false);
	}

	public void action()
	{
		if (this.gc != null && this.gc.isPause())
		{
			return;
		}
		if (this.board.CurrentWave >= this.level.enemies_go.Length)
		{
			return;
		}
		if (this.sound_action != null)
		{
			AudioSource.PlayClipAtPoint(this.sound_action, Camera.main.transform.position, 0.5f);
		}
		StartCoroutine(xsBtnSendNextWave.startWave());
	}

	/// <summary>
	/// Fetches gc, board and level itself rather than using the instance fields.
	/// </summary>
	public static IEnumerator startWave()
	{
		xsGameController gc = xsGameController.GetController();
		if (gc == null)
		{
			yield return 0f;
		}
		xsBoard board = xsBoard.getBoard();
		if (board == null)
		{
			yield return 0f;
		}
		xsSetupLevel level = xsSetupLevel.GetLevel();
		if (level == null)
		{
			yield return 0f;
		}
		// Incremented before the spawn delay, so overlapping coroutines each count while spawning.
		gc.waveProcessingCount++;
		board.CurrentWave++;
		if (board.CurrentWave == 1)
		{
			board.addCash(0);
		}
		// Spawns only while the new CurrentWave indexes enemies_go; with 5 entries, waves 1 to 4
		// spawn.
		if (board.CurrentWave < level.enemies_go.Length)
		{
			board.updateWave();
			// One random gate serves the whole wave; the int Range excludes its upper bound.
			int index = UnityEngine.Random.Range(0, gc.gateEntry.Length);
			xsGate gate = xsGateCache.getGateFromGo(gc.gateEntry[index]);
			int qty = level.GetQty(board.CurrentWave);
			GameObject em = level.GetEnemy(board.CurrentWave);
			GameObject pt_BornParticle = level.GetEnemyBornParicle();
			xsWaveControlTimer wct = xsWaveControlTimer.getCache();
			if (wct != null)
			{
				wct.stopTimer();
				AudioSource.PlayClipAtPoint(wct.sound_startWave, Camera.main.transform.position, 0.3f);
			}
			yield return new WaitForSeconds(2.5f);
			for (int i = 0; i < qty; i++)
			{
				Vector3 position = gate.getRandomPoint();
				GameObject enemy = Instantiate(em, position, Quaternion.identity);
				// Ground enemies get a born particle two units up, from the pool or a new copy,
				// then seek from the gate toward its GateTo; jets move to a random base of a
				// random jet gate and fly in its direction.
				if (enemy.tag == Tags.ENERMY)
				{
					if (pt_BornParticle != null)
					{
						GameObject bornParticle = xsPool.get(xsPool.TYPE_ENEMY_BORN_PARTICLE);
						Vector3 bornPos = position;
						bornPos.y += 2f;
						if (bornParticle == null)
						{
							bornParticle = Instantiate(pt_BornParticle, bornPos, Quaternion.identity);
						}
						if (bornParticle != null)
						{
							bornParticle.transform.position = bornPos;
							xsEnemyBornParticleController enemyBornParticle = xsEnemyCache.getBornParticle(bornParticle);
							if (enemyBornParticle != null)
							{
								enemyBornParticle.reset();
							}
						}
					}
					xsEnemyMovement enemyMovement = xsEnemyCache.getEnemyMovement(enemy);
					enemyMovement.gateEntry = gate.gameObject;
					enemyMovement.gateExit = gate.GateTo;
					enemyMovement.StartSeek();
				}
				else if (enemy.tag == Tags.JET)
				{
					GameObject jetGateGo = gc.gateJet[UnityEngine.Random.Range(0, gc.gateJet.Length)];
					xsJetGate jetGate = jetGateGo.GetComponent<xsJetGate>();
					Vector3 basePos = jetGate.listBase[UnityEngine.Random.Range(0, jetGate.listBase.Count)].position;
					enemy.transform.position = basePos;
					xsJetMovement jetMovement = enemy.GetComponent<xsJetMovement>();
					jetMovement.setDirection(jetGate.direction);
					jetMovement.activated = true;
				}
				// No delay follows the last enemy, so the counter drops as soon as it spawns.
				if (i < qty - 1)
				{
					yield return new WaitForSeconds(level.GetTimeBetweenEnemy(board.CurrentWave));
				}
			}
		}
		gc.waveProcessingCount--;
		// The timer counts down only while a later wave is left; LevelCount is the last wave's index.
		if (board.CurrentWave < level.LevelCount)
		{
			xsWaveControlTimer wct = xsWaveControlTimer.getCache();
			if (wct != null && gc.waveProcessingCount <= 0)
			{
				wct.startTimer();
			}
		}
		yield return 0f;
	}

	private xsGameController gc;

	private xsSetupLevel level;

	public Text txtTimer;

	private xsBoard board;

	public AudioClip sound_action;
}
