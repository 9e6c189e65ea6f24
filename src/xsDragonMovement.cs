/*
 * Moves an object along waypoint paths held by xsPathHolderController. On start and after each
 * completed lap it picks a random path and jumps to that path's root. Each frame it then turns
 * toward and steps to the current waypoint at its own height, advancing when closer than
 * nextWaypointDistance.
 */
using UnityEngine;
using System.Collections.Generic;

public class xsDragonMovement : MonoBehaviour {

	[HideInInspector]
	public xsPathHolderEditor path;

	int currentWaypoint = 0;

	public float nextWaypointDistance = 0.5f;
	public float speed = 5;
	public float rotateSpeed = 5f;

	void Start () {
		initPath ();
	}

	void Update() {
		if (path == null) {
			return;
		}
		List<Transform> waypoints = path.GetWayPointList ();
		if (waypoints.Count == 0) {
			return;
		}
		var wp = waypoints [currentWaypoint].position;
		// Flattening the target to the object's current height keeps both turning and movement
		// horizontal.
		wp.y = transform.position.y;
		// RotateTowards turns forward by at most speed*deltaTime radians toward the waypoint, and
		// the Lerp below then eases the actual rotation toward that direction.
		var targetDir = Vector3.RotateTowards (transform.forward, wp - transform.position, speed * Time.deltaTime, 0.1f);
		var targetRotation = Quaternion.LookRotation(targetDir);
		// Smoothly rotate towards the target point.
		transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
			
		transform.position = Vector3.MoveTowards (transform.position, wp, speed * Time.deltaTime);

		//Check if we are close enough to the next waypoint
		if (Vector3.Distance (transform.position, wp) < nextWaypointDistance) {
			currentWaypoint++;
			if (currentWaypoint >= waypoints.Count) {
				currentWaypoint = 0;
				// After the last waypoint the index wraps to 0 and initPath teleports the object
				// to a newly chosen path's root, which is also that path's first waypoint.
				initPath ();
			}
		}
	}

	public void initPath() {
		// this func is called to change direction of dragon
		xsPathHolderController controllerPath = xsPathHolderController.getController ();
		if (controllerPath != null) {
			// Random.Range with integer bounds excludes the upper bound, so any listed path can be
			// chosen.
			path = controllerPath.listPath [Random.Range (0, controllerPath.listPath.Count)];
			if (path != null) {
				transform.position = path.transform.position;
			}
		}
	}
}
