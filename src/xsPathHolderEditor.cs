/*
 * Builds the ordered waypoint list for one path from this object and its descendants.
 */
using UnityEngine;
using System.Collections.Generic;

public class xsPathHolderEditor : MonoBehaviour {

	private List<Transform> listWayPoint = new List<Transform>();

	/// <summary>
	/// Built on the first call and reused afterwards: the root comes first, then every descendant
	/// Transform in GetComponentsInChildren order. Later hierarchy changes are not picked up.
	/// </summary>
	public List<Transform> GetWayPointList() {
		if (listWayPoint.Count > 0) {
			return listWayPoint;
		}
		// include main object
		listWayPoint.Add(transform);
		Transform[] wayPointList = GetComponentsInChildren<Transform> ();
		for (int i = 0; i < wayPointList.Length; i++) {
			if (wayPointList [i] != transform) {
				listWayPoint.Add (wayPointList [i]);
			}
		}
		return listWayPoint;
	}

}
