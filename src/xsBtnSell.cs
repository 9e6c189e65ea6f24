/*
 * Sells the selected weapon: frees the grid cells it occupies and updates the pathfinding graph
 * there, plays a sound and destroy effect, destroys it, rebuilds enemy paths, refunds its sell
 * value and clears the selection. Clicks do nothing while paused or during a re-entrant call; the
 * info panel resets even with nothing selected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class xsBtnSell : MonoBehaviour
{
	private void Start()
	{
		this.gc = xsGameController.GetController();
		this.board = xsBoard.getBoard();
		GetComponent<Button>().onClick.AddListener(delegate()
		{
			this.Sell();
		});
	}

	public void Sell()
	{
		if (this.gc != null && this.gc.isPause())
		{
			return;
		}
		if (this.processing)
		{
			return;
		}
		this.processing = true;
		if (this.gc != null && this.gc.weaponSelected != null)
		{
			xsSetupUI ui = xsSetupUI.GetUI();
			GameObject[][] allCells = ui.getAllCells();
			// Every cell is checked rather than stopping at a match, so each cell holding this
			// weapon is unblocked and its renderer bounds are sent to the graph.
			int i = 0;
			while (i < allCells.Length)
			{
				int j = 0;
				while (j < allCells[i].Length)
				{
					if (xsCellCache.getCellFromGo(allCells[i][j]).getObjectOn() == this.gc.weaponSelected)
					{
						xsCellCache.getCellFromGo(allCells[i][j]).setObstacles(false);
						AstarPath.active.UpdateGraphs(allCells[i][j].GetComponent<MeshRenderer>().bounds);
					}
					j++;
				}
				i++;
			}
			xsWeapon weapon = xsWeaponCache.getWeapon(this.gc.weaponSelected);
			int refund = 0;
			if (weapon != null)
			{
				// The weapon is deactivated before it is destroyed below; refund stays 0 if it has no
				// xsWeapon.
				weapon.active = false;
				refund = weapon.Sell;
			}
			if (this.sound_action != null)
			{
				AudioSource.PlayClipAtPoint(this.sound_action, Camera.main.transform.position, 0.5f);
			}
			// Reuses a pooled destroy effect when one is free, else instantiates the prefab;
			// either way it is moved to the weapon and reset.
			GameObject effect = xsPool.get(xsPool.TYPE_WEAPON_DESTROY_SYSTERM);
			if (effect == null && this.destroyParticleSystem != null)
			{
				effect = Instantiate(this.destroyParticleSystem, this.gc.weaponSelected.transform.position, this.destroyParticleSystem.transform.rotation);
			}
			if (effect != null)
			{
				effect.transform.position = this.gc.weaponSelected.transform.position;
				xsWeaponDestroySystem weaponDestroy = xsWeaponCache.getWeaponDestroy(effect);
				if (weaponDestroy != null)
				{
					weaponDestroy.reset();
				}
			}
			Vector3 cashPos = this.gc.weaponSelected.transform.position;
			cashPos.y += 1f;
			Destroy(this.gc.weaponSelected);
			// Paths are rebuilt after the cells were unblocked above, then the refund is added and
			// shown, e.g. "40$" for a Sell of 40.
			this.gc.removeCellPath_NotEmptyAndCanMove();
			this.gc.recalculateEnemyPath();
			if (this.board != null)
			{
				this.board.addCash(refund);
				this.board.updateBoard();
				xsCashFloat.DisplayCashFloat(cashPos, refund + "$");
			}
			xsPathFinderMovement.resetPathFinder();
			this.gc.setWeaponSelection(null);
		}
		xsWeaponInfoPanel.getInfoPanel().resetInfo();
		this.processing = false;
	}

	private xsGameController gc;

	private xsBoard board;

	private bool processing;

	public AudioClip sound_action;

	public GameObject destroyParticleSystem;
}
