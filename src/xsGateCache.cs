using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Caches the xsGate component per GameObject so repeated lookups skip GetComponent.
/// </summary>
public class xsGateCache
{
	public static void clear()
	{
		mapGate.Clear();
	}

	public static xsGate getGateFromGo(GameObject go)
	{
		if (mapGate.ContainsKey(go))
		{
			return mapGate[go];
		}
		xsGate component = go.GetComponent<xsGate>();
		if (component != null)
		{
			mapGate[go] = component;
		}
		return component;
	}

	public static Dictionary<GameObject, xsGate> mapGate = new Dictionary<GameObject, xsGate>();
}
