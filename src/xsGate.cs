/*
 * Describes a gate lying across the cell grid and turns its placement into grid data. The two
 * location methods cast a ray straight down from the center or arrow marker onto the cell layer.
 * Each then lists the hit cell's row-col key plus neighbours along the gate's axis, and caches
 * that list once it is non-empty. The size method measures the world distance between the
 * outermost arrow keys, and the random-point method uses that width to spread points around the
 * center marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class xsGate : MonoBehaviour {

    /// <summary>
    /// When true the gate runs along a row, so its cells vary by column and world x; otherwise it
    /// runs along a column and world z. This flag drives the lists, direction, size axis and random
    /// spread.
    /// </summary>
    public bool isLandscape = false;
    public bool direction_left = false;
    public bool direction_top = false;    
    public bool isEntry = false;
    public GameObject GateTo;
    /// <summary>
    /// Cells added on each side of the two-cell core, so every location list holds 2 + 2 * radius
    /// keys; the default 2 gives six.
    /// </summary>
    public int radius = 2;

    private string[] loc_center;
    private string[] loc_arrows;

    public GameObject pos_center;
    public GameObject pos_arrow;

    private float sizeOfGate;

	// Use this for initialization
	void Start () {
        if (pos_center != null)
        {
            Vector3 pos = pos_center.transform.position;
            pos.y = xsSetupUI.TARGET_POSITION_Y;
            pos_center.transform.position = pos;            
        }
	}

    public string[] getLocCenter()
    {
        if (loc_center != null && loc_center.Length > 0)
        {
            return loc_center;
        }
        Vector3 pos = getPosCenter();
        // The ray always starts at height 100, so the marker's own y has no effect on which cell
        // is hit.
        pos.y = 100;
        Ray ray = new Ray(pos, Vector3.down);
        RaycastHit hit;
        // On a miss the cache stays null and the method returns null, so the raycast is tried
        // again on the next call.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, Layers.getLayerMask(Layers.CELL)))
        {
            GameObject hitedGameobject = hit.collider.gameObject;
            xsCell cd = xsCellCache.getCellFromGo(hitedGameobject);
            List<string> locs = new List<string>();
            locs.Add(cd.row + "-" + cd.col);
            // Example: hit cell 5-7, landscape, radius 2 gives 5-7, 5-6, 5-5, 5-8, 5-4, 5-9,
            // covering columns 4 to 9 around the hit cell and the one before it.
            if (isLandscape)
            {
                locs.Add(cd.row + "-" + (cd.col - 1));
                for (int i = 1; i <= radius; i++)
                {
                    locs.Add(cd.row + "-" + (cd.col - 1 - i));
                    locs.Add(cd.row + "-" + (cd.col + i));
                }
            }
            else
            {
                locs.Add((cd.row - 1) + "-" + cd.col);
                for (int i = 1; i <= radius; i++)
                {
                    locs.Add((cd.row - 1 - i) + "-" + cd.col);
                    locs.Add((cd.row + i) + "-" + cd.col);
                }
            }            
            loc_center = locs.ToArray();
        }
        return loc_center;
    }

    /// <summary>
    /// Built the same way as getLocCenter but cast from the arrow marker and cached separately;
    /// xsSetupUI places arrows on these keys and getGateSize reads them.
    /// </summary>
    public string[] getArrowLocations()
    {
        if (loc_arrows != null && loc_arrows.Length > 0)
        {
            return loc_arrows;
        }
        Vector3 pos = getPosArrow();
        pos.y = 100;
        Ray ray = new Ray(pos, Vector3.down);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, Layers.getLayerMask(Layers.CELL)))
        {
            GameObject hitedGameobject = hit.collider.gameObject;
            xsCell cd = xsCellCache.getCellFromGo(hitedGameobject);
            List<string> locs = new List<string>();
            locs.Add(cd.row + "-" + cd.col);
            if (isLandscape)
            {
                locs.Add(cd.row + "-" + (cd.col - 1));                
                for (int i = 1; i <= radius; i++)
                {
                    locs.Add(cd.row + "-" + (cd.col - 1 - i));
                    locs.Add(cd.row + "-" + (cd.col + i));
                }
            }
            else
            {
                locs.Add((cd.row - 1) + "-" + cd.col);
                for (int i = 1; i <= radius; i++)
                {
                    locs.Add((cd.row - 1 - i) + "-" + cd.col);
                    locs.Add((cd.row + i) + "-" + cd.col);
                }
            }
            loc_arrows = locs.ToArray();
        }
        return loc_arrows;
    }

    /// <summary>
    /// Landscape gates point along world z, positive when direction_top; others point along world
    /// x, negative when direction_left. Either way the direction runs across the gate's own axis.
    /// </summary>
    public Vector3 GetDirection()
    {
        Vector3 ret = Vector3.forward;
        if (isLandscape)
        {
            ret = (direction_top ? 1 : -1) * Vector3.forward;
        }
        else
        {
            ret = (direction_left ? -1 : 1) * Vector3.right;
        }
        return ret;
    }

    public Vector3 getPosCenter()
    {
        if (pos_center != null)
        {
            return pos_center.transform.position;
        }
        return transform.position;
    }

    public Vector3 getPosArrow()
    {
        if (pos_arrow != null)
        {
            return pos_arrow.transform.position;
        }
        return transform.position;
    }

    /// <summary>
    /// Needs loc_arrows already filled by getArrowLocations. The last two keys are the outermost
    /// pair: with radius 2 around column c they are c+2 and c-3, so with unit cell width the size
    /// is 5. The result is cached once positive.
    /// </summary>
    public float getGateSize()
    {
        if (sizeOfGate > 0) return sizeOfGate;
        string p1 = loc_arrows[loc_arrows.Length - 1];
        string p2 = loc_arrows[loc_arrows.Length - 2];
        GameObject g1 = xsSetupUI.GetUI().getCellAt(
            int.Parse(p1.Split(new string[] { "-" }, System.StringSplitOptions.RemoveEmptyEntries)[0]),
            int.Parse(p1.Split(new string[] { "-" }, System.StringSplitOptions.RemoveEmptyEntries)[1]));
        GameObject g2 = xsSetupUI.GetUI().getCellAt(
            int.Parse(p2.Split(new string[] { "-" }, System.StringSplitOptions.RemoveEmptyEntries)[0]),
            int.Parse(p2.Split(new string[] { "-" }, System.StringSplitOptions.RemoveEmptyEntries)[1]));
        float x1 = isLandscape ? g1.transform.position.x : g1.transform.position.z;
        float x2 = isLandscape ? g2.transform.position.x : g2.transform.position.z;
        sizeOfGate = Mathf.Abs(x1 - x2);
        return sizeOfGate;
    }

    /// <summary>
    /// Picks a uniform point within half the gate size either side of the center along the gate's
    /// axis, keeping the other coordinates; center x 10 and size 5 give x in 7.5 to 12.5.
    /// </summary>
    public Vector3 getRandomPoint()
    {
        Vector3 pos = transform.position;
        if (pos_center != null)
        {
            pos = pos_center.transform.position;
        }
        if (isLandscape)
        {
            pos.x = Random.Range(pos.x - getGateSize() / 2, pos.x + getGateSize() / 2);
        }
        else
        {
            pos.z = Random.Range(pos.z - getGateSize() / 2, pos.z + getGateSize() / 2);
        }
        return pos;
    }
}
