/*
 * Caches, for one block of grid cells, whether it was free and whether enemies could still pass
 * with it filled.
 */
using System;
using System.Collections.Generic;

public class GroupCellPath
{
	public List<xsCell> listCell = new List<xsCell>();

	public bool isEmpty;

	public bool canMove;

	public GroupCellPath(List<xsCell> listCell, bool isEmpty, bool canMove)
	{
		this.listCell = listCell;
		this.isEmpty = isEmpty;
		this.canMove = canMove;
	}

	/// <summary>
	/// Compares cell positions pairwise and in order; an empty list on either side never matches.
	/// </summary>
	public bool equals(List<xsCell> listTo)
	{
		if (this.listCell.Count == 0 || listTo.Count == 0)
		{
			return false;
		}
		if (this.listCell.Count != listTo.Count)
		{
			return false;
		}
		for (int i = 0; i < this.listCell.Count; i++)
		{
			if (this.listCell[i].row != listTo[i].row || this.listCell[i].col != listTo[i].col)
			{
				return false;
			}
		}
		return true;
	}
}
