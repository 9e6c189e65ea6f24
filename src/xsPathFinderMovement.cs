/*
 * Moves an object from a random point of its entry gate toward a random point of its exit gate
 * along a path from the Pathfinding library's Seeker. StartSeek places the object and requests the
 * path, setting seeking, which holds Update still until OnPathComplete installs the result. Update
 * then walks the waypoints while the controller is not paused. Touching a non-entry gate sends the
 * object back to its entry gate and replays the same path. xsSetupUI registers instances in
 * s_cache so resetPathFinder can re-seek them all.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding;

public class xsPathFinderMovement : MonoBehaviour
{

    private xsGameController gc;

    [HideInInspector()]
    public GameObject gateEntry;
    [HideInInspector()]
    public GameObject gateExit;
    private Seeker seeker;
    [HideInInspector()]
    public Path path;
    public float speed = 50;
    public float nextWaypointDistance = 0.5f;
    private int currentWaypoint = 0;
    [HideInInspector()]
    public bool seeking = false;

    private Vector3 curPos;
    /// <summary>
    /// Stays Vector3.zero until first picked; StartSeek picks an exit point only while it is zero,
    /// so later seeks reuse the same end.
    /// </summary>
    private Vector3 exitPos = Vector3.zero;
    public static List<xsPathFinderMovement> s_cache = new List<xsPathFinderMovement>();
    private TrailRenderer trail;

    public void Start()
    {
        gc = xsGameController.GetController();
        seeker = getSeeker();
        trail = GetComponent<TrailRenderer>();
    }

    /// <summary>
    /// On an error the previous path is kept, but seeking is cleared either way.
    /// </summary>
    public void OnPathComplete(Path p)
    {
        if (!p.error)
        {
            path = p;
            currentWaypoint = 0;
        }
        seeking = false;
    }

    public void Update()
    {
        if (gc == null || gc.isPause())
        {
            return;
        }
        if (path == null)
        {

            return;
        }
        if (currentWaypoint >= path.vectorPath.Count)
        {
            //Reached end of path
            return;
        }
        if (seeking)
        {
            return;
        }
        Vector3 dir = path.vectorPath[currentWaypoint];
        // Flattening the waypoint to the current height keeps movement horizontal.
        dir.y = transform.position.y;
        transform.position = Vector3.MoveTowards(transform.position, dir, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, dir) < nextWaypointDistance)
        {
            currentWaypoint++;
            return;
        }
    }

    public void StartSeek()
    {

        seeking = true;
        if (seeker == null)
        {
            seeker = getSeeker();
        }
        if (gateEntry != null)
        {
            // The trail is disabled and cleared around the jump so it draws no streak from the old
            // position.
            turnOnTrail(false);
            xsGate gate = xsGateCache.getGateFromGo(gateEntry);
            if (gate != null)
            {
                curPos = gate.getRandomPoint();
                transform.position = curPos;
            }
            turnOnTrail(true);
        }
        if (gateExit != null && exitPos == Vector3.zero)
        {
            xsGate gate = xsGateCache.getGateFromGo(gateExit);
            if (gate != null)
            {
                exitPos = gate.getRandomPoint();
            }
        }
        // If gateEntry is null, curPos keeps its previous value, which is zero at first.
        seeker.StartPath(curPos, exitPos, OnPathComplete);
    }

    public Seeker getSeeker()
    {
        if (seeker == null)
        {
            seeker = GetComponent<Seeker>();
        }
        return seeker;
    }

    void turnOnTrail(bool b)
    {
        if (trail != null)
        {
            trail.enabled = b;
            trail.Clear();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.GATE)
        {
            xsGate gate = xsGateCache.getGateFromGo(other.gameObject);
            // Exit gates send the walker to a fresh random entry point and waypoint 0 of the
            // current path; no new path is requested.
            if (!gate.isEntry)
            {
                turnOnTrail(false);
                if (gateEntry != null)
                {
                    xsGate g = xsGateCache.getGateFromGo(gateEntry);
                    if (g != null)
                    {
                        transform.position = g.getRandomPoint();
                    }
                }
                currentWaypoint = 0;                
                turnOnTrail(true);
            }
        }
    }

    public static void resetPathFinder()
    {
        for (int i = 0; i < s_cache.Count; i++)
        {
            if (s_cache[i] != null)
            {
                s_cache[i].StartSeek();
            }
        }
    }
}
