/*
 * Static per-type stacks of inactive GameObjects for reuse, keyed by the TYPE_ ids. add
 * deactivates an object and pushes it, creating the stack on first use; get pops the newest one
 * and activates it, or returns null for an empty or unknown type so callers instantiate instead,
 * as xsBtnSell does; clear empties everything.
 */
using System.Collections.Generic;
using UnityEngine;

public class xsPool
{
	public static void clear()
	{
		List<int> types = new List<int>(manager.Keys);
		int i = 0;
		int count = types.Count;
		while (i < count)
		{
			Stack<GameObject> stack = manager[types[i]];
			if (stack != null && stack.Count > 0)
			{
				stack.Clear();
			}
			i++;
		}
		if (manager.Count > 0)
		{
			manager.Clear();
		}
	}

	public static void add(int type, GameObject go)
	{
		if (go != null)
		{
			go.SetActive(false);
		}
		Stack<GameObject> stack = null;
		if (manager.ContainsKey(type))
		{
			stack = manager[type];
		}
		if (stack == null)
		{
			stack = createPool(type);
		}
		if (stack != null)
		{
			stack.Push(go);
		}
	}

	private static Stack<GameObject> createPool(int type)
	{
		Stack<GameObject> stack = new Stack<GameObject>();
		// The stack is registered in manager before being returned, so the next add of this type
		// finds it.
		manager[type] = stack;
		return stack;
	}

	public static GameObject get(int type)
	{
		if (manager.ContainsKey(type))
		{
			Stack<GameObject> stack = manager[type];
			if (stack != null)
			{
				if (stack.Count == 0)
				{
					return null;
				}
				GameObject go = stack.Pop();
				if (go != null)
				{
					go.SetActive(true);
					return go;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Number of idle objects waiting for a type; 0 for a type never added.
	/// </summary>
	public static int count(int type)
	{
		if (manager.ContainsKey(type))
		{
			Stack<GameObject> stack = manager[type];
			if (stack != null)
			{
				return stack.Count;
			}
		}
		return 0;
	}

	public static Dictionary<int, Stack<GameObject>> manager = new Dictionary<int, Stack<GameObject>>();

	/// <summary>
	/// Plain public static ints: every caller using the same id shares one stack, e.g. the destroy
	/// effect uses 10 and enemy born particles 13.
	/// </summary>
	public static int TYPE_WEAPON_CANNON_BULLET = 1;

	public static int TYPE_WEAPON_THUNDER_BULLET = 2;

	public static int TYPE_WEAPON_THUNDER_BULLET_CHILD = 3;

	public static int TYPE_WEAPON_THUNDER_BULLET_EXPLOSION = 4;

	public static int TYPE_WEAPON_LIGHTING = 5;

	public static int TYPE_WEAPON_JET_BULLET = 6;

	public static int TYPE_WEAPON_SAM_BULLET = 7;

	public static int TYPE_WEAPON_SAM_EXPLOSION = 8;

	public static int TYPE_WEAPON_CREATOR_SYSTERM = 9;

	public static int TYPE_WEAPON_DESTROY_SYSTERM = 10;

	public static int TYPE_CASH_FLOAT = 11;

	public static int TYPE_ENEMY_DEATH_PARTICLE = 12;

	public static int TYPE_ENEMY_BORN_PARTICLE = 13;

	public static int TYPE_ENEMY_END_PARTICLE = 14;

	public static int TYPE_ENEMY_WAVE_EFFECT = 15;
}
