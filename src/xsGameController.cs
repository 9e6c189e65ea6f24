/*
 * Runs one level's board. While an item is dragged, it finds the 2×2 block of cells under it,
 * decides whether a tower may go there and colors the block; putItem then builds on that same
 * block. A block qualifies when its four cells are free and every entry gate still reaches its
 * paired gate, tested on an integer map with xsPathFinding. Results are cached per block and
 * partly dropped after each placement attempt. The class also handles weapon selection, pausing,
 * enemy re-pathing and the end of a level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class xsGameController : MonoBehaviour
{
	private xsSetupUI ui;

	private static xsGameController gc_cache;

	public GameObject[][] locations;

	public GameObject[] gateEntry;

	public GameObject[] gateJet;

	public GameObject[] source;

	public int[] lock_items;

	public int[] lock_extras;

	[HideInInspector]
	public List<GameObject> listCurrentEnemies;

	/// <summary>
	/// The block under the dragged item in the last frame. Update compares against it, and putItem
	/// places onto it.
	/// </summary>
	private List<xsCell> lastHitCell;

	[HideInInspector]
	public GameObject weaponSelected;

	[HideInInspector]
	public bool isDragging;

	[HideInInspector]
	public GameObject draggingItem;

	/// <summary>
	/// Evaluated blocks, found by cell positions, so the path search isn't repeated every frame.
	/// </summary>
	public List<GroupCellPath> listGroupCellPath = new List<GroupCellPath>();

	private Dictionary<xsCell, List<xsCell>> mapCellAround = new Dictionary<xsCell, List<xsCell>>();

	[HideInInspector]
	public int waveProcessingCount;

	/// <summary>
	/// While true, Update returns at once.
	/// </summary>
	private bool pause;

	/// <summary>
	/// Counts enemies that have left play; xsJetMovement adds one per jet reaching an exit gate.
	/// </summary>
	[HideInInspector]
	public int totalEnemyDie;

	public GameObject creatorParticleSystem;

	private void Start()
	{
		// Keeps the screen from dimming during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		this.ui = xsSetupUI.GetUI();
		Level.addTimesPlayed();
		xsWaveStationMovement.EnemyEffectCount = 0;
	}

	private void Update()
	{
		if (this.pause)
		{
			return;
		}
		if (this.isDragging)
		{
			// The ray starts a fixed 7 pixels plus the configured drag spacing away from the
			// pointer, so the cell tested lies under the dragged item.
			float offsetHorizontal = 7f;
			float offsetVertical = 7f;
			Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
			position.x += offsetHorizontal - xsIni.P_ITEM_DRAG_SPACE_HORIZONTAL;
			position.y += offsetVertical + xsIni.P_ITEM_DRAG_SPACE_VERTICAL;
			Ray ray = Camera.main.ScreenPointToRay(position);
			RaycastHit hitInfo;
			// The obstacle layer is cast only when no cell is hit, so occupied squares still yield
			// a block to mark as an error.
			if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, Layers.getLayerMask(Layers.CELL)) || Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, Layers.getLayerMask(Layers.OBSTACLES)))
			{
				GameObject go = hitInfo.collider.gameObject;
				xsCell cell = xsCellCache.getCellFromGo(go);
				List<xsCell> block = this.findCellAround(cell);
				// An edge block on row 0 or column 0 has fewer than four cells and is never free.
				bool isEmpty = block.Count == 4;
				bool canMove = false;
				// A cached record is reused; otherwise emptiness and the path check run once and
				// the result is stored.
				GroupCellPath groupCellPath = this.findGroupCellPath(block);
				if (groupCellPath == null)
				{
					if (block.Count == 4)
					{
						for (int i = 0; i < block.Count; i++)
						{
							if (!block[i].IsEmpty())
							{
								isEmpty = false;
								break;
							}
						}
					}
					if (isEmpty)
					{
						// The path search runs only for a block whose four cells are all free.
						canMove = this.existPath(block);
					}
					groupCellPath = new GroupCellPath(block, isEmpty, canMove);
					this.listGroupCellPath.Add(groupCellPath);
				}
				isEmpty = groupCellPath.isEmpty;
				canMove = groupCellPath.canMove;
				bool sameBlock = true;
				if (this.lastHitCell != null)
				{
					if (this.lastHitCell.Count == block.Count)
					{
						for (int j = 0; j < this.lastHitCell.Count; j++)
						{
							if (block[j] != this.lastHitCell[j])
							{
								sameBlock = false;
								break;
							}
						}
					}
					else
					{
						sameBlock = false;
					}
				}
				else
				{
					sameBlock = false;
				}
				if (sameBlock)
				{
					// Nothing is repainted while the pointer stays on the same block, compared
					// cell by cell by reference.
					return;
				}
				if (this.lastHitCell != null)
				{
					// Turning highlight off restores the default or occupied material, which also
					// clears an earlier error color.
					this.setCellHighligh(this.lastHitCell, false);
				}
				// Records built above get canMove only when isEmpty is true. Any other block shows
				// the error color, and the range gets the non-default color.
				if (canMove)
				{
					if (isEmpty)
					{
						this.setCellHighligh(block, true);
						this.changeRangeColor(true);
					}
				}
				else
				{
					this.setCellError(block, true);
					this.changeRangeColor(false);
				}
				this.lastHitCell = block;
			}
			else if (this.lastHitCell != null)
			{
				this.setCellHighligh(this.lastHitCell, false);
				this.lastHitCell.Clear();
			}
		}
	}

	/// <summary>
	/// Passes the flag to the dragged item's range controller; a missing item, selection, range or
	/// controller ends the call without effect.
	/// </summary>
	public void changeRangeColor(bool DefaultColor)
	{
		if (this.draggingItem != null)
		{
			xsWeaponSelection weaponSelection = xsWeaponCache.getWeaponSelection(this.draggingItem);
			if (weaponSelection != null)
			{
				GameObject range = weaponSelection.getRange();
				if (range != null)
				{
					xsWeaponRangeController weaponRangeController = xsWeaponCache.getWeaponRangeController(range);
					if (weaponRangeController != null)
					{
						weaponRangeController.setColor(DefaultColor);
					}
				}
			}
		}
	}

	private void setCellHighligh(List<xsCell> listCell, bool highlight)
	{
		for (int i = 0; i < listCell.Count; i++)
		{
			listCell[i].setHighligh(highlight);
		}
	}

	private void setCellError(List<xsCell> listCell, bool error)
	{
		for (int i = 0; i < listCell.Count; i++)
		{
			listCell[i].setError(error);
		}
	}

	/// <summary>
	/// Scans weapon hits from the end of the array and selects the first one with a BoxCollider;
	/// other collider types are ignored, and no match clears the selection.
	/// </summary>
	public void updateSelection()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray, float.PositiveInfinity, Layers.getLayerMask(Layers.WEAPON));
		bool selected = false;
		if (hits != null && hits.Length > 0)
		{
			for (int i = hits.Length - 1; i >= 0; i--)
			{
				RaycastHit raycastHit = hits[i];
				if (raycastHit.collider.GetType() == typeof(BoxCollider))
				{
					selected = true;
					this.setWeaponSelection(raycastHit.collider.gameObject);
					break;
				}
			}
		}
		if (!selected)
		{
			this.setWeaponSelection(null);
		}
	}

	/// <summary>
	/// Map values are 1 for passable, 0 for blocked and 3 for the finish. The check fails if any
	/// block cell is blocked now, or if any entry gate loses its route once the block is walled
	/// off.
	/// </summary>
	private bool existPath(List<xsCell> currentCells)
	{
		int[][] map = this.getCurrentMapCell();
		for (int i = 0; i < currentCells.Count; i++)
		{
			int row = currentCells[i].row;
			int col = currentCells[i].col;
			if (map[row][col] == 0)
			{
				return false;
			}
		}
		for (int j = 0; j < this.gateEntry.Length; j++)
		{
			// Locations are row-col strings, such as "4-7" giving row 4 and column 7. A missing
			// center fails the check, and only the first center of each gate is tried.
			string[] locCenter = xsGateCache.getGateFromGo(this.gateEntry[j]).getLocCenter();
			string[] locCenterTo = xsGateCache.getGateFromGo(xsGateCache.getGateFromGo(this.gateEntry[j]).GateTo).getLocCenter();
			if (locCenter == null || locCenterTo == null)
			{
				return false;
			}
			bool found = false;
			for (int k = 0; k < 1; k++)
			{
				string[] separator = new string[]
				{
					"-"
				};
				string[] start = locCenter[k].Split(separator, StringSplitOptions.RemoveEmptyEntries);
				int startRow = Convert.ToInt32(start[0]);
				int startCol = Convert.ToInt32(start[1]);
				for (int l = 0; l < 1; l++)
				{
					string[] finish = locCenterTo[l].Split(separator, StringSplitOptions.RemoveEmptyEntries);
					int finishRow = Convert.ToInt32(finish[0]);
					int finishCol = Convert.ToInt32(finish[1]);
					// The map is rebuilt for each gate because createMap writes the finish marker
					// into the map it returns.
					map = this.createMap(finishRow, finishCol);
					for (int m = 0; m < currentCells.Count; m++)
					{
						// Walls off the block, as if the tower already stood there.
						map[currentCells[m].row][currentCells[m].col] = 0;
					}
					ArrayList path = xsPathFinding.shortestPath(map, startRow, startCol);
					if (path.Count > 0)
					{
						found = true;
						break;
					}
				}
				if (found)
				{
					break;
				}
			}
			if (!found)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Starts from the live occupancy map, sets each special cell to 1 even when occupied, and
	/// marks the finish with 3.
	/// </summary>
	public int[][] createMap(int finishRow, int finishCol)
	{
		int[][] map = this.getCurrentMapCell();
		string[] specialCells = this.ui.getSpecialCells();
		if (specialCells != null && specialCells.Length > 0)
		{
			for (int i = 0; i < specialCells.Length; i++)
			{
				string loc = specialCells[i];
				string[] separator = new string[]
				{
					"-"
				};
				string[] parts = loc.Split(separator, StringSplitOptions.RemoveEmptyEntries);
				int row = Convert.ToInt32(parts[0]);
				int col = Convert.ToInt32(parts[1]);
				map[row][col] = 1;
			}
		}
		map[finishRow][finishCol] = 3;
		return map;
	}

	public int[][] getCurrentMapCell()
	{
		// Returns a fresh grid shaped like the UI cell array: 1 for an empty or moveable cell, 0
		// for an occupied or obstacle cell and for any slot without an xsCell.
		GameObject[][] allCells = this.ui.getAllCells();
		int[][] map = new int[allCells.Length][];
		for (int i = 0; i < allCells.Length; i++)
		{
			map[i] = new int[allCells[i].Length];
			for (int j = 0; j < allCells[i].Length; j++)
			{
				xsCell cell = xsCellCache.getCellFromGo(allCells[i][j]);
				if (cell != null)
				{
					map[i][j] = ((cell.IsEmpty() || cell.moveable) ? 1 : 0);
				}
			}
		}
		return map;
	}

	/// <summary>
	/// Returns the new tower, or null. Whether or not it places one, it unhighlights and empties
	/// lastHitCell and drops every cached record with isEmpty or canMove set, because occupancy may
	/// have changed.
	/// </summary>
	public GameObject putItem(int item_id)
	{
		if (item_id >= this.source.Length || this.lastHitCell == null)
		{
			return null;
		}
		GroupCellPath groupCellPath = this.findGroupCellPath(this.lastHitCell);
		if (groupCellPath == null)
		{
			return null;
		}
		bool isEmpty = groupCellPath.isEmpty;
		bool canMove = groupCellPath.canMove;
		GameObject item = null;
		if (canMove && isEmpty)
		{
			// A free block has four cells in findCellAround order: anchor, left, upper-left, up.
			// Cells 0 and 1 differ by column and cells 0 and 3 by row, so their midpoints give the
			// block center.
			Vector3 position = new Vector3((this.lastHitCell[0].gameObject.transform.position.x + this.lastHitCell[1].gameObject.transform.position.x) / 2f, xsSetupUI.TARGET_POSITION_Y, (this.lastHitCell[0].gameObject.transform.position.z + this.lastHitCell[3].gameObject.transform.position.z) / 2f);
			item = Instantiate(this.source[item_id], position, this.source[item_id].transform.rotation);
			for (int i = 0; i < this.lastHitCell.Count; i++)
			{
				this.lastHitCell[i].setObjectOn(item);
				this.lastHitCell[i].setObstacles(true);
				// The A* graph is rescanned over each cell's mesh bounds so enemy paths see the
				// new obstacle.
				AstarPath.active.UpdateGraphs(this.lastHitCell[i].transform.GetComponent<MeshRenderer>().bounds);
			}
			this.recalculateEnemyPath();
			xsPathFinderMovement.resetPathFinder();
			// Power bases recount their neighbours, so a new tower or a new base gets its boost.
			xsPowerBase.revalidateAll();
			this.setWeaponSelection(item);
			// A pooled creator effect is reused when one is available, or else instantiated. It is
			// placed 0.1 below the tower and reset.
			GameObject creator = xsPool.get(xsPool.TYPE_WEAPON_CREATOR_SYSTERM);
			position.y -= 0.1f;
			if (creator == null && this.creatorParticleSystem != null)
			{
				creator = Instantiate(this.creatorParticleSystem, position, this.creatorParticleSystem.transform.rotation);
			}
			if (creator != null)
			{
				creator.transform.position = position;
				xsWeaponCreatorSystem weaponCreator = xsWeaponCache.getWeaponCreator(creator);
				if (weaponCreator != null)
				{
					weaponCreator.reset();
				}
			}
		}
		if (this.lastHitCell != null)
		{
			for (int j = 0; j < this.lastHitCell.Count; j++)
			{
				this.lastHitCell[j].setHighligh(false);
			}
		}
		this.lastHitCell.Clear();
		this.removeCellPath_EmptyAndCanMove();
		return item;
	}

	/// <summary>
	/// Deselects the previous weapon if it differs, selects the new one and refreshes the dependent
	/// panels; null clears the selection.
	/// </summary>
	public void setWeaponSelection(GameObject weapon)
	{
		if (this.weaponSelected != null && this.weaponSelected != weapon)
		{
			xsWeaponSelection weaponSelection = xsWeaponCache.getWeaponSelection(this.weaponSelected);
			if (weaponSelection != null)
			{
				weaponSelection.setSelected(false);
			}
		}
		this.weaponSelected = weapon;
		if (this.weaponSelected != null && xsWeaponCache.getWeaponSelection(this.weaponSelected) != null)
		{
			xsWeaponCache.getWeaponSelection(this.weaponSelected).setSelected(true);
		}
		xsWeaponInfoPanel.getInfoPanel().resetInfo();
		xsUpSellController upSellController = xsUpSellController.getController();
		if (upSellController != null)
		{
			upSellController.updateInfo();
		}
		xsUpgradeBarManager upgradeBarManager = xsUpgradeBarManager.getCache();
		if (upgradeBarManager != null)
		{
			upgradeBarManager.fireActive(weapon != null);
		}
		xsFloatPanelController.show(this.weaponSelected != null);
	}

	/// <summary>
	/// Each tagged enemy restarts seeking once, in random order, by taking a random index from the
	/// remaining list and removing it.
	/// </summary>
	public void recalculateEnemyPath()
	{
		GameObject[] enemies = GameObject.FindGameObjectsWithTag(Tags.ENERMY);
		if (enemies != null && enemies.Length > 0)
		{
			ArrayList remaining = new ArrayList(enemies);
			while (remaining.Count > 0)
			{
				int index = UnityEngine.Random.Range(0, remaining.Count);
				xsEnemyMovement enemyMovement = xsEnemyCache.getEnemyMovement((GameObject)remaining[index]);
				if (enemyMovement != null)
				{
					enemyMovement.StartSeek();
				}
				remaining.RemoveAt(index);
			}
		}
	}

	/// <summary>
	/// Returns a cached block if it has cells. Otherwise it builds the block toward lower row and
	/// column indices: cell (2,3) gives (2,3), (2,2), (1,2) and (1,3), while (0,3) gives only (0,3)
	/// and (0,2).
	/// </summary>
	public List<xsCell> findCellAround(xsCell cell)
	{
		if (this.mapCellAround.ContainsKey(cell))
		{
			List<xsCell> cached = this.mapCellAround[cell];
			if (cached != null && cached.Count > 0)
			{
				return cached;
			}
		}
		List<xsCell> cells = new List<xsCell>();
		GameObject[][] allCells = this.ui.getAllCells();
		int row = cell.row;
		int col = cell.col;
		cells.Add(cell);
		if (col > 0)
		{
			cells.Add(xsCellCache.getCellFromGo(allCells[row][col - 1]));
		}
		if (row > 0 && col > 0)
		{
			cells.Add(xsCellCache.getCellFromGo(allCells[row - 1][col - 1]));
		}
		if (row > 0)
		{
			cells.Add(xsCellCache.getCellFromGo(allCells[row - 1][col]));
		}
		this.mapCellAround[cell] = cells;
		return cells;
	}

	public void GameOver()
	{
		StartCoroutine(this._gameover());
	}

	/// <summary>
	/// Fades the music from full volume to silence over one second, whatever its starting level,
	/// then saves stats and loads the game-over scene.
	/// </summary>
	private IEnumerator<float> _gameover()
	{
		this.pause = true;
		GameObject soundMgr = GameObject.FindGameObjectWithTag(Tags.SOUND_MGR);
		if (soundMgr != null)
		{
			GameObject sound_bg = soundMgr.transform.Find("sound_bg").gameObject;
			if (sound_bg != null)
			{
				float fadetime = 1f;
				float t = fadetime;
				while (t > 0f)
				{
					yield return 0f;
					t -= Time.deltaTime;
					sound_bg.GetComponent<AudioSource>().volume = t / fadetime;
				}
			}
		}
		this.endGame();
		xsMenuManager.showLoading();
		SceneManager.LoadSceneAsync(xsSceneConfig.SCENE_NAME_OVER);
		yield break;
	}

	public void LevelCompleted()
	{
		StartCoroutine(this._completed());
	}

	/// <summary>
	/// Fades the music from its current volume at half a unit per second, so 0.8 takes 1.6 seconds.
	/// </summary>
	private IEnumerator _completed()
	{
		this.pause = true;
		GameObject soundMgr = GameObject.FindGameObjectWithTag(Tags.SOUND_MGR);
		if (soundMgr != null)
		{
			GameObject sound_bg = soundMgr.transform.Find("sound_bg").gameObject;
			if (sound_bg != null)
			{
				AudioSource source = sound_bg.GetComponent<AudioSource>();
				if (source != null)
				{
					float fadetime = source.volume;
					float t = fadetime;
					while (t > 0f)
					{
						yield return null;
						t -= Time.deltaTime * 0.5f;
						source.volume = ((t >= 0f) ? t : 0f);
					}
				}
			}
		}
		xsMenuManager.showLoading();
		int Current_Level = Level.getCurrentLevel();
		int highLevel = Level.getHighLevel();
		// Finishing the highest unlocked level unlocks the next, up to the maximum: current 3,
		// high 3 and max 10 give 4.
		if (highLevel <= 0)
		{
			highLevel = 1;
		}
		if (Current_Level == highLevel && highLevel < Level.getMaxLevel())
		{
			highLevel++;
		}
		Level.setHightLevel(highLevel);
		int passedLevel = Level.getPassedLevel();
		if (Current_Level > passedLevel)
		{
			Level.setPassedLevel(Current_Level);
		}
		Level.addTimesWin();
		xsBoard board = xsBoard.getBoard();
		int livesHigh = Level.getLivesHigh(Current_Level);
		// The lives left become this level's best only if they beat the saved value.
		if (board._lives > livesHigh)
		{
			Level.setLivesHigh(Current_Level, board._lives);
		}
		this.endGame();
		SceneManager.LoadSceneAsync(xsSceneConfig.SCENE_NAME_COMPLETE);
		yield break;
	}

	/// <summary>
	/// Searches the cached records in order, matching by cell positions; returns null when the
	/// block hasn't been evaluated.
	/// </summary>
	public GroupCellPath findGroupCellPath(List<xsCell> listCell)
	{
		for (int i = 0; i < this.listGroupCellPath.Count; i++)
		{
			if (this.listGroupCellPath[i].equals(listCell))
			{
				return this.listGroupCellPath[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Keeps only records that are both free and passable.
	/// </summary>
	public void removeCellPath_NotEmptyAndCanMove()
	{
		for (int i = this.listGroupCellPath.Count - 1; i >= 0; i--)
		{
			GroupCellPath groupCellPath = this.listGroupCellPath[i];
			if (!groupCellPath.isEmpty || !groupCellPath.canMove)
			{
				this.listGroupCellPath.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Keeps only records that are neither free nor passable.
	/// </summary>
	public void removeCellPath_EmptyAndCanMove()
	{
		for (int i = this.listGroupCellPath.Count - 1; i >= 0; i--)
		{
			GroupCellPath groupCellPath = this.listGroupCellPath[i];
			if (groupCellPath.isEmpty || groupCellPath.canMove)
			{
				this.listGroupCellPath.RemoveAt(i);
			}
		}
	}

	public static xsGameController GetController()
	{
		// A destroyed component compares equal to null in Unity, so after a scene change the tag
		// lookup runs again.
		if (xsGameController.gc_cache != null)
		{
			return xsGameController.gc_cache;
		}
		GameObject environment = GameObject.FindGameObjectWithTag(Tags.ENVIRONMENT);
		if (environment != null)
		{
			xsGameController.gc_cache = environment.GetComponent<xsGameController>();
		}
		return xsGameController.gc_cache;
	}

	public void endGame()
	{
		// Zeroing the counter means a second call doesn't add it twice. Time.timeScale survives a
		// scene load, so a paused game gets its chosen speed back.
		if (this.totalEnemyDie > 0)
		{
			Level.addEnemyKilled(this.totalEnemyDie);
			this.totalEnemyDie = 0;
		}
		xsBoard board = xsBoard.getBoard();
		Level.setLastLives(board._lives);
		Level.setLastKilled(board._killed);
		if (this.isPause())
		{
			Time.timeScale = xsBtnGameSpeed.getCurrentGameSpeed();
		}
	}

	public void setPause(bool b)
	{
		this.pause = b;
		// A scale of 0 halts deltaTime-driven movement; unpausing restores the chosen game speed.
		Time.timeScale = (b ? 0f : xsBtnGameSpeed.getCurrentGameSpeed());
	}

	public bool isPause()
	{
		return this.pause;
	}

	/// <summary>
	/// Returns a shuffled copy of the current enemies and leaves the list itself unchanged.
	/// </summary>
	public List<GameObject> getRandomTargets()
	{
		List<GameObject> targets = new List<GameObject>();
		List<GameObject> remaining = new List<GameObject>(this.listCurrentEnemies);
		while (remaining.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, remaining.Count);
			targets.Add(remaining[index]);
			remaining.RemoveAt(index);
		}
		return targets;
	}
}
