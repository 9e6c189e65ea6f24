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
		xsCell component = go.GetComponent<xsCell>();
		if (component != null)
		{
			mapCell[go] = component;
		}
		return component;
	}

	public static Dictionary<GameObject, xsCell> mapCell = new Dictionary<GameObject, xsCell>();
}
