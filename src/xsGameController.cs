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

	private List<xsCell> lastHitCell;

	[HideInInspector]
	public GameObject weaponSelected;

	[HideInInspector]
	public bool isDragging;

	[HideInInspector]
	public GameObject draggingItem;

	public List<GroupCellPath> listGroupCellPath = new List<GroupCellPath>();

	private Dictionary<xsCell, List<xsCell>> mapCellAround = new Dictionary<xsCell, List<xsCell>>();

	[HideInInspector]
	public int waveProcessingCount;

	private bool pause;

	[HideInInspector]
	public int totalEnemyDie;

	public GameObject creatorParticleSystem;

	private void Start()
	{
		// -1 keeps the screen from dimming during play.
		Screen.sleepTimeout = -1;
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
			// Shifts the ray by 7 px plus the drag offsets, so the cell under the dragged item is
			// tested rather than the cell under the pointer.
			float num = 7f;
			float num2 = 7f;
			Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
			position.x += num - xsIni.P_ITEM_DRAG_SPACE_HORIZONTAL;
			position.y += num2 + xsIni.P_ITEM_DRAG_SPACE_VERTICAL;
			Ray ray = Camera.main.ScreenPointToRay(position);
			RaycastHit hitInfo;
			// The CELL layer is tried first. Obstacles are hit only when no free cell lies under
			// the ray.
			if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, (int)Layers.getLayerMask(Layers.CELL)) || Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, (int)Layers.getLayerMask(Layers.OBSTACLES)))
			{
				GameObject go = hitInfo.collider.gameObject;
				xsCell cellFromGo = xsCellCache.getCellFromGo(go);
				List<xsCell> list = this.findCellAround(cellFromGo);
				// An edge block on row 0 or column 0 has fewer than four cells and is never free.
				bool flag = list.Count == 4;
				bool flag2 = false;
				// Results are cached per block, so pathfinding runs once per block and not on
				// every frame of the drag.
				GroupCellPath groupCellPath = this.findGroupCellPath(list);
				if (groupCellPath == null)
				{
					if (list.Count == 4)
					{
						for (int i = 0; i < list.Count; i++)
						{
							if (!list[i].IsEmpty())
							{
								flag = false;
								break;
							}
						}
					}
					if (flag)
					{
						flag2 = this.existPath(list);
					}
					groupCellPath = new GroupCellPath(list, flag, flag2);
					this.listGroupCellPath.Add(groupCellPath);
				}
				flag = groupCellPath.isEmpty;
				flag2 = groupCellPath.canMove;
				// The lists must match in order. If the block is the same as last frame, nothing
				// is recoloured.
				bool flag3 = true;
				if (this.lastHitCell != null)
				{
					if (this.lastHitCell.Count == list.Count)
					{
						for (int j = 0; j < this.lastHitCell.Count; j++)
						{
							if (list[j] != this.lastHitCell[j])
							{
								flag3 = false;
								break;
							}
						}
					}
					else
					{
						flag3 = false;
					}
				}
				else
				{
					flag3 = false;
				}
				if (flag3)
				{
					return;
				}
				if (this.lastHitCell != null)
				{
					this.setCellHighligh(this.lastHitCell, false);
				}
				// A free block with a path gets a highlight, and a blocked block gets the error
				// colour. An occupied block with a path is only cleared.
				if (flag2)
				{
					if (flag)
					{
						this.setCellHighligh(list, true);
						this.changeRangeColor(true);
					}
				}
				else
				{
					this.setCellError(list, true);
					this.changeRangeColor(false);
				}
				this.lastHitCell = list;
			}
			else if (this.lastHitCell != null)
			{
				this.setCellHighligh(this.lastHitCell, false);
				this.lastHitCell.Clear();
			}
		}
	}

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

	public void updateSelection()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] array = Physics.RaycastAll(ray, float.PositiveInfinity, (int)Layers.getLayerMask(Layers.WEAPON));
		bool flag = false;
		if (array != null && array.Length > 0)
		{
			for (int i = array.Length - 1; i >= 0; i--)
			{
				RaycastHit raycastHit = array[i];
				// Only box colliders count, and the last one in the hit array wins.
				if (raycastHit.collider.GetType() == typeof(BoxCollider))
				{
					flag = true;
					this.setWeaponSelection(raycastHit.collider.gameObject);
					break;
				}
			}
		}
		if (!flag)
		{
			this.setWeaponSelection(null);
		}
	}

	/// <summary>
	/// Map values: 1 is walkable, 0 is blocked, 3 is the finish. Every entry gate must still reach
	/// its paired gate with the block filled in. Any gate without a path, or any cell already
	/// blocked, gives false.
	/// </summary>
	private bool existPath(List<xsCell> currentCells)
	{
		int[][] array = this.getCurrentMapCell();
		for (int i = 0; i < currentCells.Count; i++)
		{
			int row = currentCells[i].row;
			int col = currentCells[i].col;
			if (array[row][col] == 0)
			{
				return false;
			}
		}
		for (int j = 0; j < this.gateEntry.Length; j++)
		{
			string[] locCenter = xsGateCache.getGateFromGo(this.gateEntry[j]).getLocCenter();
			string[] locCenter2 = xsGateCache.getGateFromGo(xsGateCache.getGateFromGo(this.gateEntry[j]).GateTo).getLocCenter();
			if (locCenter == null || locCenter2 == null)
			{
				return false;
			}
			bool flag = false;
			// Only the first centre location of each gate is used. Locations have the form
			// "row-col".
			for (int k = 0; k < 1; k++)
			{
				string[] separator = new string[]
				{
					"-"
				};
				string[] array2 = locCenter[k].Split(separator, StringSplitOptions.RemoveEmptyEntries);
				int row2 = Convert.ToInt32(array2[0]);
				int col2 = Convert.ToInt32(array2[1]);
				for (int l = 0; l < 1; l++)
				{
					string[] array3 = locCenter2[l].Split(separator, StringSplitOptions.RemoveEmptyEntries);
					int finishRow = Convert.ToInt32(array3[0]);
					int finishCol = Convert.ToInt32(array3[1]);
					// The map is rebuilt for each gate because createMap writes the finish marker
					// into the array it returns.
					array = this.createMap(finishRow, finishCol);
					for (int m = 0; m < currentCells.Count; m++)
					{
						array[currentCells[m].row][currentCells[m].col] = 0;
					}
					ArrayList arrayList = xsPathFinding.shortestPath(array, row2, col2);
					if (arrayList.Count > 0)
					{
						flag = true;
						break;
					}
				}
				if (flag)
				{
					break;
				}
			}
			if (!flag)
			{
				return false;
			}
		}
		return true;
	}

	public int[][] createMap(int finishRow, int finishCol)
	{
		int[][] array = this.getCurrentMapCell();
		string[] specialCells = this.ui.getSpecialCells();
		if (specialCells != null && specialCells.Length > 0)
		{
			for (int i = 0; i < specialCells.Length; i++)
			{
				string text = specialCells[i];
				string[] separator = new string[]
				{
					"-"
				};
				string[] array2 = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
				int num = Convert.ToInt32(array2[0]);
				int num2 = Convert.ToInt32(array2[1]);
				// Special cells are forced walkable whatever their occupancy.
				array[num][num2] = 1;
			}
		}
		array[finishRow][finishCol] = 3;
		return array;
	}

	public int[][] getCurrentMapCell()
	{
		GameObject[][] array = this.ui.getAllCells();
		int[][] array2 = new int[array.Length][];
		for (int i = 0; i < array.Length; i++)
		{
			array2[i] = new int[array[i].Length];
			for (int j = 0; j < array[i].Length; j++)
			{
				xsCell cellFromGo = xsCellCache.getCellFromGo(array[i][j]);
				if (cellFromGo != null)
				{
					// Cells with no xsCell stay 0 and block the path. Moveable cells count as open
					// even when occupied.
					array2[i][j] = ((cellFromGo.IsEmpty() || cellFromGo.moveable) ? 1 : 0);
				}
			}
		}
		return array2;
	}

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
		GameObject gameObject = null;
		if (canMove && isEmpty)
		{
			// The indices rely on findCellAround's order: cell, left, up-left, up. x is the
			// midpoint of the cell and its left neighbour (x=2 and x=1 give 1.5). z is the
			// midpoint of the cell and the cell above.
			Vector3 vector = new Vector3((this.lastHitCell[0].gameObject.transform.position.x + this.lastHitCell[1].gameObject.transform.position.x) / 2f, xsSetupUI.TARGET_POSITION_Y, (this.lastHitCell[0].gameObject.transform.position.z + this.lastHitCell[3].gameObject.transform.position.z) / 2f);
			gameObject = (UnityEngine.Object.Instantiate(this.source[item_id], vector, this.source[item_id].transform.rotation) as GameObject);
			for (int i = 0; i < this.lastHitCell.Count; i++)
			{
				this.lastHitCell[i].setObjectOn(gameObject);
				// Each cell becomes an obstacle before the A* graph is updated over its bounds, so
				// the graph sees the new blocker.
				this.lastHitCell[i].setObstacles(true);
				AstarPath.active.UpdateGraphs(this.lastHitCell[i].transform.GetComponent<MeshRenderer>().bounds);
			}
			// Enemies re-seek only after every cell is marked, so new paths go around the whole
			// weapon.
			this.recalculateEnemyPath();
			xsPathFinderMovement.resetPathFinder();
			// Power bases recount their neighbours, so a new tower or a new base gets its boost.
			xsPowerBase.revalidateAll();
			this.setWeaponSelection(gameObject);
			// A pooled effect is used first, and a new one is made only when the pool is empty.
			GameObject gameObject2 = xsPool.get(xsPool.TYPE_WEAPON_CREATOR_SYSTERM);
			vector.y -= 0.1f;
			if (gameObject2 == null && this.creatorParticleSystem != null)
			{
				gameObject2 = (UnityEngine.Object.Instantiate(this.creatorParticleSystem, vector, this.creatorParticleSystem.transform.rotation) as GameObject);
			}
			if (gameObject2 != null)
			{
				gameObject2.transform.position = vector;
				xsWeaponCreatorSystem weaponCreator = xsWeaponCache.getWeaponCreator(gameObject2);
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
		// After placement, only blocks that are occupied and have no path stay cached. Entries
		// that were placeable before are dropped because the grid has changed.
		this.removeCellPath_EmptyAndCanMove();
		return gameObject;
	}

	public void setWeaponSelection(GameObject weapon)
	{
		// Only the previous weapon is deselected, so re-selecting the same weapon does not
		// flicker.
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
		xsUpSellController xsUpSellController = xsUpSellController.getController();
		if (xsUpSellController != null)
		{
			xsUpSellController.updateInfo();
		}
		xsUpgradeBarManager cache = xsUpgradeBarManager.getCache();
		if (cache != null)
		{
			cache.fireActive(weapon != null);
		}
		xsFloatPanelController.show(this.weaponSelected != null);
	}

	public void recalculateEnemyPath()
	{
		GameObject[] array = GameObject.FindGameObjectsWithTag(Tags.ENERMY);
		if (array != null && array.Length > 0)
		{
			ArrayList arrayList = new ArrayList(array);
			while (arrayList.Count > 0)
			{
				// Enemies re-seek in random order, not in scene order.
				int index = UnityEngine.Random.Range(0, arrayList.Count);
				xsEnemyMovement enemyMovement = xsEnemyCache.getEnemyMovement((GameObject)arrayList[index]);
				if (enemyMovement != null)
				{
					enemyMovement.StartSeek();
				}
				arrayList.RemoveAt(index);
			}
		}
	}

	/// <summary>
	/// Returns the 2x2 block whose bottom-right corner is this cell, cached per cell. On row 0 or
	/// col 0 the block has fewer than 4 cells.
	/// </summary>
	public List<xsCell> findCellAround(xsCell cell)
	{
		if (this.mapCellAround.ContainsKey(cell))
		{
			List<xsCell> list = this.mapCellAround[cell];
			if (list != null && list.Count > 0)
			{
				return list;
			}
		}
		List<xsCell> list2 = new List<xsCell>();
		GameObject[][] allCells = this.ui.getAllCells();
		int row = cell.row;
		int col = cell.col;
		list2.Add(cell);
		if (col > 0)
		{
			list2.Add(xsCellCache.getCellFromGo(allCells[row][col - 1]));
		}
		if (row > 0 && col > 0)
		{
			list2.Add(xsCellCache.getCellFromGo(allCells[row - 1][col - 1]));
		}
		if (row > 0)
		{
			list2.Add(xsCellCache.getCellFromGo(allCells[row - 1][col]));
		}
		this.mapCellAround[cell] = list2;
		return list2;
	}

	public void GameOver()
	{
		base.StartCoroutine(this._gameover());
	}

	private IEnumerator<float> _gameover()
	{
		// Setting pause first stops drag handling and jet movement while the music fades.
		this.pause = true;
		GameObject soundMgr = GameObject.FindGameObjectWithTag(Tags.SOUND_MGR);
		if (soundMgr != null)
		{
			GameObject sound_bg = soundMgr.transform.Find("sound_bg").gameObject;
			if (sound_bg != null)
			{
				float fadetime = 1f;
				float t = fadetime;
				// Fades from full volume over one second. volume = t/1, so the last step may dip
				// slightly below 0.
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
		base.StartCoroutine(this._completed());
	}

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
					// Fades from the current volume at half speed: a volume of 0.8 takes 1.6 s.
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
		int num = Level.getHighLevel();
		// A stored high level of 0 or less is treated as 1.
		if (num <= 0)
		{
			num = 1;
		}
		// The next level unlocks only when the highest level was just beaten and it is below the
		// maximum.
		if (Current_Level == num && num < Level.getMaxLevel())
		{
			num++;
		}
		Level.setHightLevel(num);
		int passedLevel = Level.getPassedLevel();
		if (Current_Level > passedLevel)
		{
			Level.setPassedLevel(Current_Level);
		}
		Level.addTimesWin();
		xsBoard board = xsBoard.getBoard();
		int livesHigh = Level.getLivesHigh(Current_Level);
		// The best lives count for a level only ever goes up.
		if (board._lives > livesHigh)
		{
			Level.setLivesHigh(Current_Level, board._lives);
		}
		this.endGame();
		SceneManager.LoadSceneAsync(xsSceneConfig.SCENE_NAME_COMPLETE);
		yield break;
	}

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
		// Unity's == treats a destroyed component as null, so after a scene change the controller
		// is looked up again by tag.
		if (xsGameController.gc_cache != null)
		{
			return xsGameController.gc_cache;
		}
		GameObject gameObject = GameObject.FindGameObjectWithTag(Tags.ENVIRONMENT);
		if (gameObject != null)
		{
			xsGameController.gc_cache = gameObject.GetComponent<xsGameController>();
		}
		return xsGameController.gc_cache;
	}

	public void endGame()
	{
		if (this.totalEnemyDie > 0)
		{
			Level.addEnemyKilled(this.totalEnemyDie);
			this.totalEnemyDie = 0;
		}
		xsBoard xsBoard = xsBoard.getBoard();
		Level.setLastLives(xsBoard._lives);
		Level.setLastKilled(xsBoard._killed);
		// Restores the chosen game speed, because setPause(true) leaves timeScale at 0 across the
		// scene load.
		if (this.isPause())
		{
			Time.timeScale = xsBtnGameSpeed.getCurrentGameSpeed();
		}
	}

	public void setPause(bool b)
	{
		this.pause = b;
		Time.timeScale = ((!b) ? xsBtnGameSpeed.getCurrentGameSpeed() : 0f);
	}

	public bool isPause()
	{
		return this.pause;
	}

	public List<GameObject> getRandomTargets()
	{
		List<GameObject> list = new List<GameObject>();
		// Shuffles a copy, so listCurrentEnemies keeps its order.
		List<GameObject> list2 = new List<GameObject>(this.listCurrentEnemies);
		while (list2.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, list2.Count);
			list.Add(list2[index]);
			list2.RemoveAt(index);
		}
		return list;
	}
}
