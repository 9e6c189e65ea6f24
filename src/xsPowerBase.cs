/*
 * Gives a power bonus to weapons placed next to this base on the cell grid. The base finds its own
 * cells by scanning the grid, then collects distinct active, damaging neighbours from the four
 * orthogonal cells of each one, skipping power bases and money buildings. revalidate sets each
 * neighbour's additionDamage to percentPowerIncrease and draws a ray connection to it;
 * revalidateAll repeats this for every power base in the scene. On destruction the base flags
 * itself, clears its neighbours' bonus and then revalidates the remaining bases, so a neighbour
 * shared with another base keeps its bonus.
 */
using System.Collections.Generic;
using UnityEngine;

public class xsPowerBase : MonoBehaviour {

	private List<xsCell> listCellOn;
	[HideInInspector]
	public bool activeDestroy;

	private List<GameObject> listNeighbor;
	public GameObject prefab_rayconnection;
	public List<GameObject> listRayConnection;
	/// <summary>
	/// This value is assigned to each neighbour's additionDamage, not added to it. A weapon next to
	/// two bases therefore still gets 20 by default.
	/// </summary>
	public float percentPowerIncrease = 20;

	/// <summary>
	/// With reload, the cached list is cleared first. An empty cache is always rebuilt, so a base
	/// with no neighbours rescans the grid on each call.
	/// </summary>
	public List<GameObject> getNeighbor(bool reload) {
		if (reload && listNeighbor != null) {
			listNeighbor.Clear ();
		}
		if (listNeighbor != null && listNeighbor.Count > 0) {
			return listNeighbor;
		}

		listNeighbor = new List<GameObject> ();
		List<xsCell> listCell = getListCellOn ();
		for (int i = 0; i < listCell.Count; i++) {
			xsCell cell = listCell [i];
			// top
			GameObject temp = xsSetupUI.GetUI ().getCellAt (cell.row - 1, cell.col);
			if (temp != null) {
				xsCell cellObj = xsCellCache.getCellFromGo (temp);
				// Skips empty cells, the base itself and tags refused by effectWithTags.
				// Neighbours with zero Damage or an inactive weapon are also left out below.
				if (cellObj != null && cellObj.getObjectOn () != null && cellObj.getObjectOn () != this.gameObject && effectWithTags(cellObj.getObjectOn().tag)) {
					xsWeapon weapon = xsWeaponCache.getWeapon (cellObj.getObjectOn ());
					if (weapon != null && weapon.Damage != 0 && weapon.active) {
						// check duplicate
						bool isDup = false;
						for (int k = 0; k < listNeighbor.Count; k++) {
							if (listNeighbor [k] == cellObj.getObjectOn ()) {
								isDup = true;
								break;
							}
						}
						if (!isDup) {
							listNeighbor.Add (cellObj.getObjectOn ());
						}
					}
				}
			}
			// bottom
			temp = xsSetupUI.GetUI ().getCellAt (cell.row + 1, cell.col);
			if (temp != null) {
				xsCell cellObj = xsCellCache.getCellFromGo (temp);
				if (cellObj != null && cellObj.getObjectOn () != null && cellObj.getObjectOn () != this.gameObject && effectWithTags(cellObj.getObjectOn().tag)) {
					xsWeapon weapon = xsWeaponCache.getWeapon (cellObj.getObjectOn ());
					if (weapon != null && weapon.Damage != 0 && weapon.active) {
						// check duplicate
						bool isDup = false;
						for (int k = 0; k < listNeighbor.Count; k++) {
							if (listNeighbor [k] == cellObj.getObjectOn ()) {
								isDup = true;
								break;
							}
						}
						if (!isDup) {
							listNeighbor.Add (cellObj.getObjectOn ());
						}
					}
				}
			}
			// left
			temp = xsSetupUI.GetUI ().getCellAt (cell.row, cell.col - 1);
			if (temp != null) {
				xsCell cellObj = xsCellCache.getCellFromGo (temp);
				if (cellObj != null && cellObj.getObjectOn () != null && cellObj.getObjectOn () != this.gameObject && effectWithTags(cellObj.getObjectOn().tag)) {
					xsWeapon weapon = xsWeaponCache.getWeapon (cellObj.getObjectOn ());
					if (weapon != null && weapon.Damage != 0 && weapon.active) {
						// check duplicate
						bool isDup = false;
						for (int k = 0; k < listNeighbor.Count; k++) {
							if (listNeighbor [k] == cellObj.getObjectOn ()) {
								isDup = true;
								break;
							}
						}
						if (!isDup) {
							listNeighbor.Add (cellObj.getObjectOn ());
						}
					}
				}
			}
			// right
			temp = xsSetupUI.GetUI ().getCellAt (cell.row, cell.col + 1);
			if (temp != null) {
				xsCell cellObj = xsCellCache.getCellFromGo (temp);
				if (cellObj != null && cellObj.getObjectOn () != null && cellObj.getObjectOn () != this.gameObject && effectWithTags(cellObj.getObjectOn().tag)) {
					xsWeapon weapon = xsWeaponCache.getWeapon (cellObj.getObjectOn ());
					if (weapon != null && weapon.Damage != 0 && weapon.active) {
						// check duplicate
						bool isDup = false;
						for (int k = 0; k < listNeighbor.Count; k++) {
							if (listNeighbor [k] == cellObj.getObjectOn ()) {
								isDup = true;
								break;
							}
						}
						if (!isDup) {
							listNeighbor.Add (cellObj.getObjectOn ());
						}
					}
				}
			}
		}
		return listNeighbor;
	}

	public List<xsCell> getListCellOn() {
		// The list is cached once it is non-empty; a base found on no cell rescans the whole grid
		// on every call.
		if (listCellOn != null && listCellOn.Count > 0) {
			return listCellOn;
		}

		listCellOn = new List<xsCell> ();
		GameObject[][] cells = xsSetupUI.GetUI ().getAllCells ();
		for (int i = 0; i < cells.Length; i++) {
			for (int j = 0; j < cells [i].Length; j++) {
				GameObject tempCell = cells [i] [j];
				if (tempCell != null) {
					xsCell cell = xsCellCache.getCellFromGo (tempCell);
					if (cell != null && cell.getObjectOn () == this.gameObject) {
						listCellOn.Add (cell);
					}
				}
			}
		}
		return listCellOn;
	}

	public void OnDestroy() {
		// Set first so that revalidateAll below skips this base instead of re-applying its bonus.
		activeDestroy = true;
		List<xsCell> listCellOn = getListCellOn ();
		if (listCellOn != null && listCellOn.Count > 0) {
			List<GameObject> listNeighbor = getNeighbor (false);
			for (int i = 0; i < listNeighbor.Count; i++) {
				GameObject neighbor = listNeighbor [i];
				if (neighbor != null) {
					xsWeapon weapon = xsWeaponCache.getWeapon (neighbor);
					if (weapon != null) {
						// Clears the bonus from every neighbour, including those that other bases
						// also power; revalidateAll then restores the bonus for those.
						weapon.additionDamage = 0;
					}
				}
			}
			// reload all 
			revalidateAll();
		}
	}

	public void revalidate() {
		if (listRayConnection == null) {
			listRayConnection = new List<GameObject>();
		}
		// Old connections are destroyed before the neighbour list is rebuilt, so each revalidate
		// leaves one ray per powered neighbour.
		for (int i = 0; i < listRayConnection.Count; i++) {
			Destroy (listRayConnection[i]);
		}
		listRayConnection.Clear ();

		List<GameObject> neighbor = getNeighbor (true);
		for (int i = 0; i < neighbor.Count; i++) {
			GameObject go = neighbor [i];
			if (go != null && go.tag != Tags.POWER_BASE) {
				xsWeapon weapon = xsWeaponCache.getWeapon (go);
				if (weapon != null) {
					weapon.additionDamage = percentPowerIncrease;
					if (prefab_rayconnection != null) {
						GameObject gOn = Instantiate (prefab_rayconnection, transform.position, Quaternion.identity);
						if (gOn != null) {
							// The ray is parented to the base, so the rays are destroyed along
							// with it.
							gOn.transform.parent = transform;
							xsPowerBaseRayConnection rayCon = gOn.GetComponent<xsPowerBaseRayConnection> ();
							if (rayCon != null) {
								rayCon.init (this.transform, weapon.gameObject.transform);
								listRayConnection.Add(gOn);
							}
						}
					}
				}
			}
		}
	}

	public bool effectWithTags(string tag) {
		// Null or empty tags are accepted; only power bases and money buildings are refused.
		if (tag == null || tag == string.Empty) {
			return true;
		}
		if (tag == Tags.POWER_BASE || tag == Tags.BUILDING_MONEY) {
			return false;
		}
		return true;
	}

	public static void revalidateAll() {
		// FindGameObjectsWithTag returns only active objects, so disabled bases are not
		// revalidated.
		GameObject[] allObjects = GameObject.FindGameObjectsWithTag (Tags.POWER_BASE);
		if (allObjects != null && allObjects.Length > 0) {
			for (int i = 0; i < allObjects.Length; i++) {
				GameObject obj = allObjects [i];
				if (obj != null) {
					// A base whose own xsWeapon is inactive keeps its previous rays and bonuses
					// untouched.
					if (xsWeaponCache.getWeapon (obj) != null && xsWeaponCache.getWeapon (obj).active == false) {
						// disable effect
						continue;
					}

					xsPowerBase objCon = obj.GetComponent<xsPowerBase> ();
					if (objCon != null) {
						if (objCon.activeDestroy == false) {
							objCon.revalidate ();
						}
					}
				}
			}
		}
	}

}
