/*
 * Memoizes GetComponent lookups for weapon-related components in eleven static dictionaries keyed
 * by GameObject, one per component type. Every get method returns the cached component when the
 * object is a key, otherwise calls GetComponent and stores the result only when it is non-null, so
 * objects lacking the component are looked up again each time. clear() empties every map, and
 * clear(go) removes one object from all of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class xsWeaponCache
{
	/// <summary>
	/// Empties all eleven maps; nothing else removes entries, so without this or clear(go) they
	/// stay as long as the static fields do.
	/// </summary>
	public static void clear()
	{
		mapWeapon.Clear();
		mapWeaponController.Clear();
		mapWeaponSelection.Clear();
		mapWeaponRange.Clear();
		mapMissile.Clear();
		mapMissileExpController.Clear();
		mapThunderBulletChild.Clear();
		mapParticleSystem.Clear();
		mapThunderBulletExpController.Clear();
		mapWeaponCreator.Clear();
		mapWeaponDestroy.Clear();
	}

	/// <summary>
	/// Removes go from each map where it is a key and leaves the others untouched; go must not be
	/// null, since Dictionary.ContainsKey throws on a null key.
	/// </summary>
	public static void clear(GameObject go)
	{
		if (mapWeapon.ContainsKey(go))
		{
			mapWeapon.Remove(go);
		}
		if (mapWeaponController.ContainsKey(go))
		{
			mapWeaponController.Remove(go);
		}
		if (mapWeaponSelection.ContainsKey(go))
		{
			mapWeaponSelection.Remove(go);
		}
		if (mapWeaponRange.ContainsKey(go))
		{
			mapWeaponRange.Remove(go);
		}
		if (mapMissile.ContainsKey(go))
		{
			mapMissile.Remove(go);
		}
		if (mapMissileExpController.ContainsKey(go))
		{
			mapMissileExpController.Remove(go);
		}
		if (mapThunderBulletChild.ContainsKey(go))
		{
			mapThunderBulletChild.Remove(go);
		}
		if (mapParticleSystem.ContainsKey(go))
		{
			mapParticleSystem.Remove(go);
		}
		if (mapThunderBulletExpController.ContainsKey(go))
		{
			mapThunderBulletExpController.Remove(go);
		}
		if (mapWeaponCreator.ContainsKey(go))
		{
			mapWeaponCreator.Remove(go);
		}
		if (mapWeaponDestroy.ContainsKey(go))
		{
			mapWeaponDestroy.Remove(go);
		}
	}

	/// <summary>
	/// On the first call for a weapon object the component is fetched and stored; later calls
	/// return the stored one. xsBtnSell reads Sell and sets active to false through it.
	/// </summary>
	public static xsWeapon getWeapon(GameObject go)
	{
		if (mapWeapon.ContainsKey(go))
		{
			return mapWeapon[go];
		}
		xsWeapon component = go.GetComponent<xsWeapon>();
		if (component != null)
		{
			mapWeapon[go] = component;
		}
		return component;
	}

	/// <summary>
	/// Backed by mapWeaponController; a missing component yields null and is fetched again next
	/// time.
	/// </summary>
	public static xsWeaponController getWeaponController(GameObject go)
	{
		if (mapWeaponController.ContainsKey(go))
		{
			return mapWeaponController[go];
		}
		xsWeaponController component = go.GetComponent<xsWeaponController>();
		if (component != null)
		{
			mapWeaponController[go] = component;
		}
		return component;
	}

	/// <summary>
	/// Backed by mapWeaponSelection, which both clear overloads empty like every other map.
	/// </summary>
	public static xsWeaponSelection getWeaponSelection(GameObject go)
	{
		if (mapWeaponSelection.ContainsKey(go))
		{
			return mapWeaponSelection[go];
		}
		xsWeaponSelection component = go.GetComponent<xsWeaponSelection>();
		if (component != null)
		{
			mapWeaponSelection[go] = component;
		}
		return component;
	}

	/// <summary>
	/// Stores xsWeaponRangeController under mapWeaponRange, whose name drops the Controller suffix.
	/// </summary>
	public static xsWeaponRangeController getWeaponRangeController(GameObject go)
	{
		if (mapWeaponRange.ContainsKey(go))
		{
			return mapWeaponRange[go];
		}
		xsWeaponRangeController component = go.GetComponent<xsWeaponRangeController>();
		if (component != null)
		{
			mapWeaponRange[go] = component;
		}
		return component;
	}

	/// <summary>
	/// Backed by mapMissile; returns null for objects without an xsMissile, leaving nothing cached.
	/// </summary>
	public static xsMissile getMissile(GameObject go)
	{
		if (mapMissile.ContainsKey(go))
		{
			return mapMissile[go];
		}
		xsMissile component = go.GetComponent<xsMissile>();
		if (component != null)
		{
			mapMissile[go] = component;
		}
		return component;
	}

	/// <summary>
	/// Caches xsMissleExplosionController instances in mapMissileExpController.
	/// </summary>
	public static xsMissleExplosionController getMissileExpController(GameObject go)
	{
		if (mapMissileExpController.ContainsKey(go))
		{
			return mapMissileExpController[go];
		}
		xsMissleExplosionController component = go.GetComponent<xsMissleExplosionController>();
		if (component != null)
		{
			mapMissileExpController[go] = component;
		}
		return component;
	}

	/// <summary>
	/// Backed by mapThunderBulletChild, with the same fetch-once behaviour as the other getters.
	/// </summary>
	public static xsThunderBulletChild getThunderBulletChild(GameObject go)
	{
		if (mapThunderBulletChild.ContainsKey(go))
		{
			return mapThunderBulletChild[go];
		}
		xsThunderBulletChild component = go.GetComponent<xsThunderBulletChild>();
		if (component != null)
		{
			mapThunderBulletChild[go] = component;
		}
		return component;
	}

	/// <summary>
	/// Caches Unity's built-in ParticleSystem rather than a project script, so any object with a
	/// particle system can become a key.
	/// </summary>
	public static ParticleSystem getParticleSystem(GameObject go)
	{
		if (mapParticleSystem.ContainsKey(go))
		{
			return mapParticleSystem[go];
		}
		ParticleSystem particleSystem = go.GetComponent<ParticleSystem>();
		if (particleSystem != null)
		{
			mapParticleSystem[go] = particleSystem;
		}
		return particleSystem;
	}

	/// <summary>
	/// Backed by mapThunderBulletExpController; null results are returned but never stored.
	/// </summary>
	public static xsThunderBulletExplosionController getThunderBulletExpController(GameObject go)
	{
		if (mapThunderBulletExpController.ContainsKey(go))
		{
			return mapThunderBulletExpController[go];
		}
		xsThunderBulletExplosionController component = go.GetComponent<xsThunderBulletExplosionController>();
		if (component != null)
		{
			mapThunderBulletExpController[go] = component;
		}
		return component;
	}

	/// <summary>
	/// Backed by mapWeaponCreator, holding xsWeaponCreatorSystem components.
	/// </summary>
	public static xsWeaponCreatorSystem getWeaponCreator(GameObject go)
	{
		if (mapWeaponCreator.ContainsKey(go))
		{
			return mapWeaponCreator[go];
		}
		xsWeaponCreatorSystem component = go.GetComponent<xsWeaponCreatorSystem>();
		if (component != null)
		{
			mapWeaponCreator[go] = component;
		}
		return component;
	}

	/// <summary>
	/// xsBtnSell calls this on a pooled or new destroy effect and resets the component it returns.
	/// </summary>
	public static xsWeaponDestroySystem getWeaponDestroy(GameObject go)
	{
		if (mapWeaponDestroy.ContainsKey(go))
		{
			return mapWeaponDestroy[go];
		}
		xsWeaponDestroySystem component = go.GetComponent<xsWeaponDestroySystem>();
		if (component != null)
		{
			mapWeaponDestroy[go] = component;
		}
		return component;
	}

	/// <summary>
	/// Static, so each map is shared by every scene and caller until a clear runs.
	/// </summary>
	public static Dictionary<GameObject, xsWeapon> mapWeapon = new Dictionary<GameObject, xsWeapon>();

	public static Dictionary<GameObject, xsWeaponController> mapWeaponController = new Dictionary<GameObject, xsWeaponController>();

	public static Dictionary<GameObject, xsWeaponSelection> mapWeaponSelection = new Dictionary<GameObject, xsWeaponSelection>();

	public static Dictionary<GameObject, xsWeaponRangeController> mapWeaponRange = new Dictionary<GameObject, xsWeaponRangeController>();

	public static Dictionary<GameObject, xsMissile> mapMissile = new Dictionary<GameObject, xsMissile>();

	public static Dictionary<GameObject, xsMissleExplosionController> mapMissileExpController = new Dictionary<GameObject, xsMissleExplosionController>();

	public static Dictionary<GameObject, xsThunderBulletChild> mapThunderBulletChild = new Dictionary<GameObject, xsThunderBulletChild>();

	/// <summary>
	/// Keyed by any object queried through getParticleSystem, not just weapons.
	/// </summary>
	public static Dictionary<GameObject, ParticleSystem> mapParticleSystem = new Dictionary<GameObject, ParticleSystem>();

	public static Dictionary<GameObject, xsThunderBulletExplosionController> mapThunderBulletExpController = new Dictionary<GameObject, xsThunderBulletExplosionController>();

	public static Dictionary<GameObject, xsWeaponCreatorSystem> mapWeaponCreator = new Dictionary<GameObject, xsWeaponCreatorSystem>();

	public static Dictionary<GameObject, xsWeaponDestroySystem> mapWeaponDestroy = new Dictionary<GameObject, xsWeaponDestroySystem>();
}
