/*
 * Turns a straight run of cells below this object into obstacles. getLocations builds the same
 * cached "row-col" run as xsMoveablePoint, but only casts against the cell layer. obstacle puts
 * emptyGo on each cell, marks it not empty and moves it to the obstacle layer. It then restyles
 * the cell with materialDefault or removes its mesh renderer.
 */
using System.Collections.Generic;
using UnityEngine;

//An point to set obstacle for a range from this point.
public class xsObstaclePoint : MonoBehaviour
{
    public bool isLandscape;

    public Material materialDefault;

    public int length = 1;

    /// <summary>
    /// A non-empty result is reused; otherwise the ray is cast again on the next call.
    /// </summary>
    private string[] locations;

    public void obstacle(GameObject emptyGo)
    {
        string[] locs = getLocations();
        if (locs != null)
        {
            for (int i = 0; i < locs.Length; i++)
            {
                string loc = locs[i];
                string[] str = loc.Split(new string[] { "-" }, System.StringSplitOptions.RemoveEmptyEntries);
                int row = System.Convert.ToInt32(str[0]);
                int col = System.Convert.ToInt32(str[1]);

                // Positions outside the grid return no cell and are skipped.
                GameObject cellGo = xsSetupUI.GetUI().getCellAt(row, col);
                if (cellGo != null)
                {
                    
                    xsCell cell = xsCellCache.getCellFromGo(cellGo);
                    // The same emptyGo is given to every cell in the run.
                    cell.setObjectOn(emptyGo, false);
                    cell.setEmpty(false);
                    // After this layer change, a cast against only the cell layer no longer hits
                    // the cell; xsMoveablePoint also checks the obstacle layer.
                    cellGo.layer = LayerMask.NameToLayer(Layers.OBSTACLES);

                    MeshRenderer meshRenderer = cellGo.GetComponent<MeshRenderer>();
                    // Cells with no MeshRenderer keep their look and get no special material.
                    if (meshRenderer != null)
                    {
                        if (materialDefault != null)
                        {
                            cell.setSpecialCell(materialDefault);
                        }
                        else
                        {
                            // With no default material, the renderer is destroyed so the cell is
                            // no longer drawn.
                            GameObject.Destroy(meshRenderer);
                        }
                    }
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

        Vector3 pos = gameObject.transform.position;
        pos.y = 100;
        Ray ray = new Ray(pos, Vector3.down);
        RaycastHit hit = new RaycastHit();
        LayerMask layerCell = Layers.getLayerMask(Layers.CELL);
        // If the ray misses, locations stays null and obstacle does nothing.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerCell))
        {
            xsCell cell = xsCellCache.getCellFromGo(hit.collider.gameObject);
            List<string> lstLocs = new List<string>();
            int row = cell.row;
            int col = cell.col;
            if (isLandscape)
            {
                // For row 1, column 0 and length 2, landscape gives "1-0","1-1" and portrait gives
                // "1-0","2-0".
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
