/*
 * Finds a shortest path across a square grid, moving in four directions, using a level-by-level
 * breadth-first search. Cells holding 0 are blocked, any other value is walkable, and the first
 * dequeued cell holding 3 is the goal. Each queued cell records its predecessor in a PathStep. The
 * goal's chain is then walked back and reversed to give the path from start to goal.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class xsPathFinding
{
    /// <summary>
    /// Returns the PathStep list from (row, col) to the nearest 3 cell, both ends included, or an
    /// empty list when no goal is reachable. The row count is used as the width too, so each row
    /// needs at least that many columns.
    /// </summary>
    public static ArrayList shortestPath(int[][] matrix, int row, int col)
    {

        int size = matrix.Length;

        PathStep cur = new PathStep(row, col, null);

        LinkedList<PathStep> cur_step = new LinkedList<PathStep>();
        cur_step.AddLast(cur);

        // Visited cells are keyed as size * i + j, so cell (2, 3) in an 8-wide grid becomes 19. A
        // cell is marked when it is queued, which means it is queued at most once.
        HashSet<int> stepped = new HashSet<int>();
        bool found = false;
        while (cur_step.Count > 0 && !found)
        {
            LinkedList<PathStep> next_step = new LinkedList<PathStep>();

            while (cur_step.Count > 0)
            {
                cur = cur_step.First.Value;
                cur_step.RemoveFirst();

                int i = cur.i;
                int j = cur.j;

                // we are done!
                if (matrix[i][j] == 3)
                {
                    // Breaking here leaves cur on the goal, which the reconstruction below relies
                    // on. The outer loop then ends through found.
                    found = true;
                    break;
                }

                // add adjacent steps if they are valid
                if (j > 0 && matrix[i][j - 1] != 0)
                {
                    int hash = size * i + (j - 1);
                    if (!stepped.Contains(hash))
                    {
                        stepped.Add(hash);
                        next_step.AddLast(new PathStep(i, j - 1, cur));
                    }
                }
                if (j < size - 1 && matrix[i][j + 1] != 0)
                {
                    int hash = size * i + (j + 1);
                    if (!stepped.Contains(hash))
                    {
                        stepped.Add(hash);
                        next_step.AddLast(new PathStep(i, j + 1, cur));
                    }
                }
                if (i > 0 && matrix[i - 1][j] != 0)
                {
                    int hash = size * (i - 1) + j;
                    if (!stepped.Contains(hash))
                    {
                        stepped.Add(hash);
                        next_step.AddLast(new PathStep(i - 1, j, cur));
                    }
                }
                if (i < size - 1 && matrix[i + 1][j] != 0)
                {
                    int hash = size * (i + 1) + j;
                    if (!stepped.Contains(hash))
                    {
                        stepped.Add(hash);
                        next_step.AddLast(new PathStep(i + 1, j, cur));
                    }
                }
            }

            cur_step = next_step;
        }

        ArrayList result = new ArrayList();
        if (found)
        {
            // The chain ends at the start step, whose prev is null.
            while (cur != null)
            {
                result.Add(cur);
                cur = cur.prev;
            }

            result.Reverse();
        }

        return result;
    }

    /// <summary>
    /// Starting at (5, 3), the search goes left along row 5 to (5, 0), then down through (6, 0) to
    /// the goal at (7, 0). That gives six steps.
    /// </summary>
    public static void test()
    {
        int[][] matrix = new int[][]{
		    new int[] {1, 1, 1, 1, 1, 1, 1, 1},
		    new int[] {1, 0, 0, 0, 0, 0, 0, 1},
		    new int[] {1, 1, 0, 0, 0, 0, 0, 1},
		    new int[] {0, 1, 1, 1, 0, 0, 0, 1},
		    new int[] {1, 1, 0, 0, 0, 0, 0, 1},
		    new int[] {1, 1, 1, 1, 0, 0, 0, 1},
		    new int[] {1, 0, 0, 0, 0, 0, 0, 1},
		    new int[] {3, 1, 1, 1, 1, 1, 1, 1}
	    };

        shortestPath(matrix, 5, 3);
    }
}

/// <summary>
/// One grid cell in a search, linked to the cell it was reached from. It prints as [i, j].
/// </summary>
class PathStep
{
    public int i;
    public int j;
    public PathStep prev;

    public PathStep(int i, int j, PathStep prev)
    {
        this.i = i;
        this.j = j;
        this.prev = prev;
    }

    public override string ToString()
    {
        return "[" + i + ", " + j + "]";
    }
}
