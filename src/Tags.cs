/*
 * Central table of tag strings that other scripts use to find singleton objects, such as the extra
 * bar or the path holder, with FindGameObjectWithTag. They are also used to collect groups, such
 * as weapons or jet gates, and to compare against an object's tag, as freeze does to skip jets.
 */
using UnityEngine;

public class Tags {

	/// <summary>
	/// Values are case-sensitive and must match tags defined in the project exactly.
	/// FindGameObjectWithTag throws for a tag the project does not define, and returns null when a
	/// defined tag is on no object.
	/// </summary>
	public static string PLAYER = "Player";
	public static string ENERMY = "Enemy";
	public static string CELL = "Cell";
	public static string ENVIRONMENT = "Environment";
	public static string ITEM = "Item";
	public static string BOARD = "Board";
	public static string GATE = "Gate";
	public static string MENU = "Menu";
	public static string ORSTACLE_POINT = "ObstaclePoint";
	public static string MOVEABLE_POINT = "MoveablePoint";
	public static string SOUND_MGR = "SoundMgr";
	public static string OPEN_GATE = "OpenGate";
	public static string ADVERTISEMENT = "Advertisement";
	public static string JET = "Jet";
	public static string JETGATE = "JetGate";
	public static string EXTRA = "Extra";
	public static string EXTRABAR = "ExtraBar";
	public static string WEAPON_INFO_PANEL = "WeaponInfoPanel";
	public static string PLAYAREA = "PlayArea";
	public static string MENUMANAGER = "MenuManager";
	public static string POWER_BASE = "PowerBase";
	public static string BUILDING_MONEY = "BuildingMoney";
	public static string LOADING = "Loading";
	public static string INVENTORY = "Inventory";
	public static string MESSAGE = "Message";
	public static string PATH_HOLDER_CONTROLLER = "PathHolderController";
	public static string FLASH_SCREEN = "FlashScreen";
	public static string WEAPON = "Weapon";
	public static string UP_SELL_CONTROLLER = "UpSellController";
	public static string UPGRADE_BAR_MANAGER = "UpgradeBarManager";
	public static string WAVE_CONTROL_TIMER = "WaveControlTimer";
	public static string FLOAT_PANEL = "FloatPanel";

}
