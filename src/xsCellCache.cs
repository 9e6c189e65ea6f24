using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Caches the xsCell component per GameObject so repeated lookups skip GetComponent.
/// </summary>
public class xsCellCache
{
	public static void clear()
	{
		mapCell.Clear();
	}

	public static xsCell getCellFromGo(GameObject go)
	{
		if (mapCell.ContainsKey(go))
		{
			return mapCell[go];
		}
		xsCell xsCell = go.GetComponent<xsCell>();
		if (xsCell != null)
		{
			mapCell[go] = xsCell;
		}
		return xsCell;
	}

	public static Dictionary<GameObject, xsCell> mapCell = new Dictionary<GameObject, xsCell>();
}
