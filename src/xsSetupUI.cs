/*
 * Builds the play field at Start: a square grid of cell objects around the world origin, of which
 * a rows by columns block in the middle stays open. MakeUI fills the outer ring with an empty
 * marker, keeping gate cells on the cell layer and moving the rest to the obstacle layer. It then
 * places gate arrows, spawns path walkers at entry gates and hides obstacle cells. Next it applies
 * obstacle and moveable points, deactivates far cells, and resizes and scans the grid graph. GetUI
 * finds the instance by tag, and OnDestroy clears the shared caches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;

public class xsSetupUI : MonoBehaviour
{
    public static float TARGET_POSITION_Y = 1.0f;
    private static xsSetupUI s_cache = null;

    [HideInInspector()]
    public float CELL_WIDTH;
    [HideInInspector()]
    public float CELL_HEIGHT;
    public int rows = 20;
    public int columns = 10;
    [HideInInspector()]
    public int NUMBER_OF_CELLS = 50;
    public GameObject cell;
    public GameObject empty;
    [HideInInspector()]
    public string[] specialCells;
    public Transform groupCells;
    /// <summary>
    /// Indexed [row][col]; rows run along world z and columns along world x.
    /// </summary>
    private GameObject[][] listCells;
    public GameObject gateArrow;
    public GameObject prefab_pathfinder;

    void Start()
    {
        xsIni.init();
        StartCoroutine(MakeUI());
    }

    IEnumerator<float> MakeUI()
    {
        CELL_WIDTH = cell.GetComponent<Renderer>().bounds.size.x;
        CELL_HEIGHT = cell.GetComponent<Renderer>().bounds.size.z;
        /* update the number of cells */
        NUMBER_OF_CELLS = Mathf.Max(NUMBER_OF_CELLS, Mathf.Max(rows, columns) + 2);
        // The grid side is at least two more than the larger of rows and columns, and never below
        // its starting value: rows 20 and columns 10 give max(50, 22) = 50.
        listCells = new GameObject[NUMBER_OF_CELLS][];
        for (int i = 0; i < NUMBER_OF_CELLS; i++)
        {
            listCells[i] = new GameObject[NUMBER_OF_CELLS];
            for (int j = 0; j < NUMBER_OF_CELLS; j++)
            {
                // Cells are offset by half the grid: with 50 cells of width 1, column 0 sits at x
                // -25 and column 25 at x 0.
                float x = -(NUMBER_OF_CELLS / 2f) * CELL_WIDTH + j * CELL_WIDTH;
                float z = -(NUMBER_OF_CELLS / 2f) * CELL_HEIGHT + i * CELL_HEIGHT;

                Vector3 pos = new Vector3(x, 0, z);
                GameObject go = Instantiate(cell, pos, cell.transform.rotation);
                go.transform.parent = groupCells;
                /* add data to model Cell */
                xsCell data = xsCellCache.getCellFromGo(go);
                data.row = i;
                data.col = j;

                go.name = "cell [" + data.row + "," + data.col + "]";
                listCells[i][j] = go;
            }
        }
        // One shared empty object is set into every outer cell and later handed to the obstacle
        // points.
        GameObject emptyGo = Instantiate(empty, transform.position, Quaternion.identity);
        emptyGo.transform.parent = transform;
        /* vo hieu cac o ben ngoai */
        for (int row = 0; row < NUMBER_OF_CELLS; row++)
        {
            for (int col = 0; col < NUMBER_OF_CELLS; col++)
            {
                // Integer division picks the outer ring: with 50 cells, 20 rows and 10 columns,
                // rows 0-14 and 35-49 and columns 0-19 and 30-49 qualify, leaving rows 15-34 and
                // columns 20-29 open.
                if (row <= (NUMBER_OF_CELLS - rows) / 2 - 1 ||
                    row >= (NUMBER_OF_CELLS + rows) / 2 ||
                    col <= (NUMBER_OF_CELLS - columns) / 2 - 1 ||
                    col >= (NUMBER_OF_CELLS + columns) / 2)                    
                {
                    xsCell cd = xsCellCache.getCellFromGo(listCells[row][col]);
                    cd.setObjectOn(emptyGo, false);
                    cd.setEmpty(true);
                    // Outer cells listed as gate centers keep the cell layer; every other outer
                    // cell goes on the obstacle layer.
                    bool isWay = isSpecialCells(row, col);
                    listCells[row][col].layer = LayerMask.NameToLayer(isWay ? Layers.CELL : Layers.OBSTACLES);
                }
            }
        }
        /**
         * get all locations of the cells in the Gate to mark these cells
         */
        GameObject[] gates = GameObject.FindGameObjectsWithTag(Tags.GATE);
        for (int i = 0; i < gates.Length; i++)
        {
            // Arrow placement calls getArrowLocations, which fills the gate cache that getGateSize
            // reads during StartSeek below.
            createGateArrow(xsGateCache.getGateFromGo(gates[i]));
        }

        /**
         * Generate path findder obj.
         */
        for (int i = 0; i < gates.Length; i++)
        {
            xsGate gate = xsGateCache.getGateFromGo(gates[i]);
            // Only entry gates get a walker, and only when a pathfinder prefab is set. The walker
            // seeks only when the gate has a GateTo, but it is registered in s_cache either way.
            if (gate != null && gate.isEntry && prefab_pathfinder != null)
            {
                GameObject go = Instantiate(prefab_pathfinder, gate.gameObject.transform.position, Quaternion.identity);
                if (go != null)
                {
                    xsPathFinderMovement pf = go.GetComponent<xsPathFinderMovement>();
                    if (pf != null)
                    {
                        pf.gateEntry = gate.gameObject;
                        pf.gateExit = gate.GateTo;
                        if (gate.gameObject != null && gate.GateTo != null)
                        {
                            pf.StartSeek();
                        }
                        xsPathFinderMovement.s_cache.Add(pf);
                    }
                }
            }
        }

        for (int i = 0; i < listCells.Length; i++)
        {            
            for (int j = 0; j < listCells[i].Length; j++)
            {
                GameObject go = listCells[i][j];
                // Obstacle cells lose only their MeshRenderer, so they stop drawing but keep their
                // object and layer; Destroy takes effect at the end of the frame.
                if (go && go.layer == LayerMask.NameToLayer(Layers.OBSTACLES) && go.GetComponent<MeshRenderer>() != null)
                {
                    Destroy(go.GetComponent<MeshRenderer>());
                }
            }
        }

        GameObject[] obstacle_points = GameObject.FindGameObjectsWithTag(Tags.ORSTACLE_POINT);
        if (obstacle_points != null && obstacle_points.Length > 0)
        {
            for (int i = 0; i < obstacle_points.Length; i++)
            {
                // Obstacle points must carry xsObstaclePoint, and moveable points xsMoveablePoint.
                obstacle_points[i].GetComponent<xsObstaclePoint>().obstacle(emptyGo);
            }
        }

        GameObject[] moveable_points = GameObject.FindGameObjectsWithTag(Tags.MOVEABLE_POINT);
        if (moveable_points != null && moveable_points.Length > 0)
        {
            for (int i = 0; i < moveable_points.Length; i++)
            {
                moveable_points[i].GetComponent<xsMoveablePoint>().moveable();
            }            
        }

        /* vo hieu tren map cac o khong phai may */
        for (int row = 0; row < NUMBER_OF_CELLS; row++)
        {
            for (int col = 0; col < NUMBER_OF_CELLS; col++)
            {
                // This margin is wider than the first pass: with the same numbers, rows 13-36 and
                // columns 18-32 stay active. Outside them, only gate center cells or moveable
                // cells remain active.
                if (row < (NUMBER_OF_CELLS - rows) / 2 - 2 ||
                    row > (NUMBER_OF_CELLS + rows) / 2 + 1 ||
                    col < (NUMBER_OF_CELLS - columns) / 2 - 2 ||
                    col > (NUMBER_OF_CELLS + columns) / 2 + 2)
                {
                    xsCell cd = xsCellCache.getCellFromGo(listCells[row][col]);
                    if (!isSpecialCells(cd.row, cd.col) && !cd.moveable)
                    {
                        cd.gameObject.SetActive(false);
                    }
                }
            }
        }
        
        GridGraph graph = AstarPath.active.data.gridGraph;        
        
        if (graph != null)
        {            
            // Graph size is the cell size times the play block plus four, truncated to int: width
            // 1 with 10 columns gives 14, and 20 rows give 24; the node size is kept.
            graph.width = (int)(CELL_WIDTH * (columns + 4));
            graph.depth = (int)(CELL_HEIGHT * (rows + 4));
            graph.SetDimensions(graph.width, graph.depth, graph.nodeSize);
        }
        AstarPath.active.Scan();
        // Everything above runs when StartCoroutine is called; this lone yield only ends the
        // coroutine.
        yield return 0;
    }

    private void createGateArrow(xsGate gate)
    {
        string[] loc_arrows = gate.getArrowLocations();
        if (loc_arrows != null)
        {
            for (int i = 0; i < loc_arrows.Length; i++)
            {
                string loc = loc_arrows[i];
                string[] parts = loc.Split(new string[] { "-" }, System.StringSplitOptions.RemoveEmptyEntries);
                int row = System.Convert.ToInt32(parts[0]);
                int col = System.Convert.ToInt32(parts[1]);

                GameObject go = null;
                float angle = 0;
                if (gate.isLandscape)
                {
                    // Arrow yaw is -90 or 90 for landscape gates, by direction_top, and 180 or 0
                    // for the others, by direction_left. Exit gates add 180 so their arrows point
                    // the other way.
                    angle = gate.direction_top ? -90 : 90;
                }
                else
                {
                    angle = gate.direction_left ? 180 : 0;
                }
                go = getCellAt(row, col);
                if (!gate.isEntry) angle += 180;
                if (go != null)
                {
                    Vector3 pos = new Vector3(go.transform.position.x, go.transform.position.y, go.transform.position.z);
                    pos.y += 0.1f;

                    Quaternion rotation = gateArrow.transform.rotation;
                    Vector3 euler = rotation.eulerAngles;
                    euler.y = angle;
                    rotation.eulerAngles = euler;
                    
                    GameObject new_go = GameObject.Instantiate(gateArrow, pos, rotation);
                    new_go.transform.parent = gate.transform;
                }                
            }            
        }
    }

    /**
     * 1. get special cell on map, which is gate center
     *    type: rows - cols
     *          x: row, y: col, comap to delimiter()
     */
    public string[] getSpecialCells()
    {
        // Built once by joining every gate's center keys with commas and splitting again, so keys
        // 5-7, 5-6 and 10-3 give three entries. It is rebuilt only while empty, and gates without
        // a raycast hit add nothing.
        if (specialCells == null || specialCells.Length == 0)
        {
            string tmp = string.Empty;
            GameObject[] gates = GameObject.FindGameObjectsWithTag(Tags.GATE);
            foreach (GameObject gate in gates)
            {
                xsGate g = xsGateCache.getGateFromGo(gate);
                if (g == null || g.getLocCenter() == null || g.getLocCenter().Length == 0) continue;
                string[] loc = g.getLocCenter();
                if (loc != null && loc.Length > 0)
                {
                    for (int i = 0; i < loc.Length; i++)
                    {
                        if (loc[i] != null && loc[i].Length > 0)
                        {
                            tmp += ((tmp.Length <= 0) ? string.Empty : ",") + loc[i];
                        }                        
                    }
                }               
            }
            specialCells = tmp.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
        }
        return specialCells;
    }

    public bool isSpecialCells(int row, int col)
    {
        // Each call parses every stored row-col key and compares both numbers; a key not in that
        // format makes Convert throw.
        specialCells = getSpecialCells();
        if (specialCells != null)
        {
            for (int i = 0; i < specialCells.Length; i++)
            {
                string tmp = specialCells[i];
                string[] locs = tmp.Split(new string[] { "-" }, System.StringSplitOptions.RemoveEmptyEntries);
                int x = System.Convert.ToInt32(locs[0]);
                int y = System.Convert.ToInt32(locs[1]);
                if (x == row && y == col) return true;
            }
        }
        return false;
    }

    /**
     * return array [][]
     */
    public GameObject[][] getAllCells()
    {
        return listCells;
    }

    /**
     * return Game object of the Cell at (row, col)
     */
    public GameObject getCellAt(int row, int col)
    {
        // Needs listCells built by MakeUI. The grid is square, so the first row's length bounds
        // columns, and any out-of-range pair returns null.
        if (row < 0 || row >= listCells.Length || col < 0 || col >= listCells[0].Length)
        {
            return null;
        }
        return listCells[row][col];
    }

    private void OnDestroy()
    {
        xsCellCache.clear();
        xsWeaponCache.clear();
        xsPool.clear();
        xsEnemyCache.clear();
        xsGateCache.clear();
    }

    public static xsSetupUI GetUI()
    {
        // Found once via the Tags.ENVIRONMENT tag and kept statically; it stays null if no such
        // object or component exists, and is looked up again on the next call.
        if (s_cache == null)
        {
            GameObject go = GameObject.FindGameObjectWithTag(Tags.ENVIRONMENT);
            if (go != null)
            {
                s_cache = go.GetComponent<xsSetupUI>();
            }
        }
        return s_cache;
    }
}
