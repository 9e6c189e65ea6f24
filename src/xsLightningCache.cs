using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Caches the xsLightning component per GameObject so repeated lookups skip GetComponent.
/// </summary>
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
		// A missing component is not cached, so objects without one are searched again on every
		// call.
		xsLightning xsLightning = go.GetComponent<xsLightning>();
		if (xsLightning != null)
		{
			mapLightning[go] = xsLightning;
		}
		return xsLightning;
	}

	public static Dictionary<GameObject, xsLightning> mapLightning = new Dictionary<GameObject, xsLightning>();
}
