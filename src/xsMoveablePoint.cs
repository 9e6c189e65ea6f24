/*
 * Marks a straight run of grid cells as movable, starting from the cell below this object.
 * getLocations finds that cell with a downward ray, builds "row-col" strings for length cells
 * along the row or down the column, and caches them. moveable parses each string, finds the cell
 * and marks it empty, not an obstacle and movable.
 */
using UnityEngine;
using System.Collections.Generic;

//An point to set movable for a range from this point.
public class xsMoveablePoint : MonoBehaviour {

    public bool isLandscape;

    public int length = 1;

    /// <summary>
    /// A non-empty result is reused; an empty or null result is computed again on the next call.
    /// </summary>
    private string[] locations;

    public void moveable()
    {
        string[] locs = getLocations();
        if (locs != null)
        {
            for(int i = 0; i < locs.Length; i ++)
            {
                string loc = locs[i];
                // "3-5" parses to row 3, column 5.
                string[] str = loc.Split(new string[] { "-" }, System.StringSplitOptions.RemoveEmptyEntries);
                int row = System.Convert.ToInt32(str[0]);
                int col = System.Convert.ToInt32(str[1]);

                GameObject cellGo = xsSetupUI.GetUI().getCellAt(row, col);
                // Positions outside the grid return no cell and are skipped, such as a run past
                // the edge.
                if (cellGo != null)
                {
                    xsCell cell = xsCellCache.getCellFromGo(cellGo);
                    cell.setEmpty(true);
                    cell.setObstacles(false);
                    cell.moveable = true;                    
                }
            }
        }
    }

    public string[] getLocations()
    {
        if (locations != null && locations.Length > 0)
        {
            return locations;
        }

        // The ray starts 100 units up, straight above this object, and points down.
        Vector3 pos = gameObject.transform.position;
        pos.y = 100;
        Ray ray = new Ray(pos, Vector3.down);
        RaycastHit hit = new RaycastHit();
        LayerMask layerObstacles = Layers.getLayerMask(Layers.OBSTACLES);
        LayerMask layerCell = Layers.getLayerMask(Layers.CELL);
        // The obstacle layer is tried first and then the cell layer, so a cell that
        // xsObstaclePoint moved to the obstacle layer is still found.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerObstacles) || Physics.Raycast(ray, out hit, Mathf.Infinity, layerCell))
        {
            xsCell cell = xsCellCache.getCellFromGo(hit.collider.gameObject);
            List<string> lstLocs = new List<string>();
            int row = cell.row;
            int col = cell.col;
            if (isLandscape)
            {
                // For row 2, column 4 and length 3, landscape gives "2-4","2-5","2-6" and portrait
                // gives "2-4","3-4","4-4". A length of 0 or less gives an empty array, so the ray
                // is cast again later.
                for (int i = 0; i <= length - 1; i++)
                {
                    lstLocs.Add(row + "-" + (col + i));
                }
            }
            else
            {
                for (int i = 0; i <= length - 1; i++)
                {
                    lstLocs.Add((row + i) + "-" + col);
                }
            }
            locations = lstLocs.ToArray();
        }

        return locations;
    }

}
