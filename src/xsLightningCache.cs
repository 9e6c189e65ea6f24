/*
 * Caches each GameObject's xsLightning in a static map so repeat lookups skip GetComponent;
 * objects without one are never stored, and clear removes one entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class xsLightningCache
{
	public static void clear(GameObject go)
	{
		if (mapLightning.ContainsKey(go))
		{
			mapLightning.Remove(go);
		}
	}

	public static xsLightning getLightning(GameObject go)
	{
		if (mapLightning.ContainsKey(go))
		{
			return mapLightning[go];
		}
		xsLightning component = go.GetComponent<xsLightning>();
		if (component != null)
		{
			mapLightning[go] = component;
		}
		return component;
	}

	public static Dictionary<GameObject, xsLightning> mapLightning = new Dictionary<GameObject, xsLightning>();
}
