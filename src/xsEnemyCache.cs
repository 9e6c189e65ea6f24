/*
 * Keeps seven static dictionaries that map a GameObject to one of its enemy-related components,
 * one dictionary per component type. Each public getter passes its own dictionary to the shared
 * generic get. That method fills the dictionary on the first GetComponent that finds the component
 * and answers from the dictionary after that. The dictionaries are static, so they keep their
 * entries across scene loads: clear() empties all seven, and clear(go) removes a single object
 * from each.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-GameObject caches of enemy-related components, one dictionary per component type.
/// </summary>
public class xsEnemyCache
{
	public static void clear()
	{
		mapEnemy.Clear();
		mapEnemyController.Clear();
		mapEnemyMovement.Clear();
		mapBornParticle.Clear();
		mapDeathParticle.Clear();
		mapEndParticle.Clear();
		mapCash.Clear();
	}

	/// <summary>
	/// Removes go from every map, so a destroyed enemy leaves no entry behind.
	/// </summary>
	public static void clear(GameObject go)
	{
		// Remove returns false for a missing key rather than throwing, so this is fine for an
		// object that was never looked up or has only some entries.
		mapEnemy.Remove(go);
		mapEnemyController.Remove(go);
		mapEnemyMovement.Remove(go);
		mapBornParticle.Remove(go);
		mapDeathParticle.Remove(go);
		mapEndParticle.Remove(go);
		mapCash.Remove(go);
	}

	/// <summary>
	/// Each getter returns the cached component, or looks it up and caches it when it is not null.
	/// </summary>
	private static T get<T>(Dictionary<GameObject, T> map, GameObject go) where T : Component
	{
		// A null result is never stored. An object that lacks the component is therefore looked up
		// with GetComponent again on every call instead of being remembered as missing.
		if (map.ContainsKey(go))
		{
			return map[go];
		}
		T component = go.GetComponent<T>();
		if (component != null)
		{
			map[go] = component;
		}
		return component;
	}

	public static xsEnemy getEnemy(GameObject go)
	{
		return get(mapEnemy, go);
	}

	public static xsEnemyController getEnemyController(GameObject go)
	{
		return get(mapEnemyController, go);
	}

	public static xsEnemyMovement getEnemyMovement(GameObject go)
	{
		return get(mapEnemyMovement, go);
	}

	public static xsEnemyBornParticleController getBornParticle(GameObject go)
	{
		return get(mapBornParticle, go);
	}

	public static xsEnemyDeathParticleController getDeathParticle(GameObject go)
	{
		return get(mapDeathParticle, go);
	}

	public static xsEnemyEndParticleController getEndParticle(GameObject go)
	{
		return get(mapEndParticle, go);
	}

	public static xsCashFloat getCash(GameObject go)
	{
		return get(mapCash, go);
	}

	/// <summary>
	/// These maps are public, so code outside the getters can read or write them directly.
	/// </summary>
	public static Dictionary<GameObject, xsEnemy> mapEnemy = new Dictionary<GameObject, xsEnemy>();

	public static Dictionary<GameObject, xsEnemyController> mapEnemyController = new Dictionary<GameObject, xsEnemyController>();

	public static Dictionary<GameObject, xsEnemyMovement> mapEnemyMovement = new Dictionary<GameObject, xsEnemyMovement>();

	public static Dictionary<GameObject, xsEnemyBornParticleController> mapBornParticle = new Dictionary<GameObject, xsEnemyBornParticleController>();

	public static Dictionary<GameObject, xsEnemyDeathParticleController> mapDeathParticle = new Dictionary<GameObject, xsEnemyDeathParticleController>();

	public static Dictionary<GameObject, xsEnemyEndParticleController> mapEndParticle = new Dictionary<GameObject, xsEnemyEndParticleController>();

	public static Dictionary<GameObject, xsCashFloat> mapCash = new Dictionary<GameObject, xsCashFloat>();
}
