/*
 * Holds the Unity layer names the game uses and turns a layer name into a one-bit LayerMask.
 */
using UnityEngine;

public class Layers {

	public static string DEFAULT = "Default";
	public static string CELL = "Cell";
	public static string ITEM = "Item";
	public static string GROUND = "Ground";
	public static string OBSTACLES = "Obstacles";
	public static string MOVEABLES = "Moveables";
	public static string ENEMY = "Enemy";
	public static string WEAPON = "Weapon";
	public static string MENU = "Menu";
	public static string CONTROL = "Control";
	public static string PLAYAREA = "PlayArea";

	
	public static LayerMask getLayerMask (string name)
	{
		// NameToLayer gives the layer index, and shifting 1 by it sets only that bit, so layer 8
		// gives 256.
		return 1 << LayerMask.NameToLayer (name);
	}
}
