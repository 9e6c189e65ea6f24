// Zone1 .. Zone7: a mission. The field is a grid of 4-unit cells (rows 20..29 and columns 17..32 of
// xsSetupUI's 50 x 50 grid are open); enemies enter at the left gate and leave at the right one, and
// jets fly across from the left jet gate to the right one. The HUD lives under the Canvas.
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	const float Cell = 4f;

	/// <summary>
	/// Scene order matters: the environment and gates come first, then the canvas UI, and the menu
	/// manager last. The mission number only picks the prefab set and decides the lock lists.
	/// </summary>
	static void BuildMission(int mission)
	{
		Camera(-2, 100, -2, 28);
		SoundManager();
		// This one prefab set feeds both sides of the scene: cells, gate arrow, pathfinder, waves
		// and dragon go to the environment, and weapons, particles and icons go to the HUD.
		MissionPrefabs prefabs = new MissionPrefabs(mission);

		// The environment: game controller, grid, level data and the A* graph.
		GameObject env = Obj("Environment", null).Tagged(Tags.ENVIRONMENT);
		xsGameController gc = env.Add<xsGameController>();
		env.Add<xsSetupUI>(ui =>
		{
			// 10 and 16 are the counts of the open rows 20..29 (29 − 20 + 1) and columns 17..32
			// (32 − 17 + 1).
			ui.rows = 10;
			ui.columns = 16;
			ui.cell = prefabs.cell;
			// Each mission build creates a fresh "Empty" prefab for the grid.
			ui.empty = Engine.CreatePrefab("Empty");
			ui.groupCells = Obj("Cells", null).transform;
			ui.gateArrow = prefabs.gateArrow;
			ui.prefab_pathfinder = prefabs.pathFinder;
		});
		env.Add<xsSetupLevel>(level => prefabs.SetupWaves(level));
		env.Add<AstarPath>(a =>
		{
			// The graph centre (−2, 0, −2) is the same point as the ground's centre and the
			// camera's x and z, so the A* grid, the collider and the view share one middle.
			a.data.gridGraph.center = new Vector3(-2, 0, -2);
			a.data.gridGraph.collision.mask = Layers.getLayerMask(Layers.OBSTACLES);
		});
		env.Add<AdLevelController>();

		// The exit is built before the entry because the entry's GateTo must already point at it.
		GameObject exit = Gate("ExitGate", 32, false, null);
		GameObject entry = Gate("EntryGate", -36, true, exit);
		GameObject jetEntry = JetGate("JetGateA", -46, true);
		JetGate("JetGateB", 42, false);
		Obj("ObstaclePoint", null, -4, 0, 4).Tagged(Tags.ORSTACLE_POINT)
			.Add<xsObstaclePoint>(o => { o.isLandscape = true; o.length = 2; o.materialDefault = Mat(xsIni.PATH_MATERIAL_UI + "/Cell_Rock"); });
		Obj("MoveablePoint", null, -12, 0, -24).Tagged(Tags.MOVEABLE_POINT)
			.Add<xsMoveablePoint>(m => { m.isLandscape = true; m.length = 4; });
		// A box 80 wide and 56 deep centred on (−2, −2) spans x −42..38 and z −30..26. It takes in
		// both jet gates (−46 and 42 are just outside, their trigger depth fits). The camera
		// controller uses it as its boundary.
		BoxCollider ground = Obj("Ground", null, -2, 0, -2).OnLayer(Layers.GROUND).Add<BoxCollider>(b => b.size = new Vector3(80, 0.1f, 56));
		DragonPaths(prefabs.dragon);

		// Only the entry gate and the left jet gate are handed to the controller. The exit is
		// reached through the entry's GateTo, and JetGateB is not passed here.
		gc.gateEntry = new[] { entry };
		gc.gateJet = new[] { jetEntry };
		gc.source = prefabs.weapons;
		gc.creatorParticleSystem = prefabs.creator;
		// Mission 1 keeps the heavy cannon and the heavy missile storm locked.
		gc.lock_items = mission == 1 ? new[] { prefabs.weapons.Length - 1 } : new int[0];
		gc.lock_extras = mission == 1 ? new[] { 8 } : new int[0];

		GameObject canvas = Canvas();
		// Each Add returns the component, so .gameObject steps back to the object to chain the
		// next component onto it.
		Obj("PlayArea", canvas, 640, 400).Tagged(Tags.PLAYAREA).Add<Button>().gameObject.Add<xsPlayArea>().gameObject.Add<xsDragController>();
		Inventory(canvas, prefabs);
		Extras(canvas, prefabs);
		Hud(canvas, prefabs);
		Obj("CameraControl", canvas, 640, 400).Add<xsCameraController>(c => c.boundary = ground);
		MenuManager(canvas);
	}

	/// <summary>A gate on the left or right edge: six cells of one column, centred on row 25.</summary>
	static GameObject Gate(string name, float x, bool isEntry, GameObject to)
	{
		GameObject gate = Obj(name, null, x, 1, 0).Tagged(Tags.GATE);
		GameObject center = Obj("pos_center", gate);
		// A depth of 24 on z is six cells of 4. The x offset moves the box half a unit outward: to
		// the left for the entry at −36 and to the right for the exit at 32. The centre at z −2
		// lines up with the light child.
		gate.Add<BoxCollider>(b => { b.isTrigger = true; b.center = new Vector3(isEntry ? -0.5f : 0.5f, 0, -2); b.size = new Vector3(3, 4, 24); });
		// pos_center and pos_arrow are both set to the same child object.
		gate.Add<xsGate>(g => { g.isEntry = isEntry; g.GateTo = to; g.direction_left = !isEntry; g.pos_center = center; g.pos_arrow = center; });
		Obj("light", gate, 0, 0.2f, -2).Add<SpriteRenderer>(s => s.sprite = Art("gate_light")).gameObject.Add<xsGateLight>();
		return gate;
	}

	static GameObject JetGate(string name, float x, bool isEntry)
	{
		GameObject gate = Obj(name, null, x, 3, -2).Tagged(Tags.JETGATE);
		// The trigger is 40 deep on z, so the local z span −20..20 covers all three base points.
		gate.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(2, 8, 40); });
		gate.Add<xsJetGate>(g => { g.isEntry = isEntry; g.direction = isEntry ? Vector3.right : -Vector3.right; });
		// For i = 1..3, −20 + 10·i puts base1, base2 and base3 at local z −10, 0 and 10.
		for (int i = 1; i <= 3; i++) Obj("base" + i, gate, 0, 0, -20 + 10 * i);
		return gate;
	}

	static void DragonPaths(GameObject dragon)
	{
		GameObject holder = Obj("DragonPaths", null, 0, 8, 0).Tagged(Tags.PATH_HOLDER_CONTROLLER);
		List<xsPathHolderEditor> paths = new List<xsPathHolderEditor>();
		// Each array lists x, z pairs. The first pair places the path, and every later pair
		// becomes a waypoint. Both paths go round the same rectangle with corners at x −40 / 30
		// and z 20 / −26, in the same turning order, but they start at opposite corners.
		float[][] ways = { new float[] { -40, 20, 30, 20, 30, -26, -40, -26 }, new float[] { 30, -26, -40, -26, -40, 20, 30, 20 } };
		for (int p = 0; p < ways.Length; p++)
		{
			GameObject path = Obj("DragonPath" + (p + 1), holder, ways[p][0], 0, ways[p][1]);
			// Waypoints are stored relative to the path's origin. For path 1, waypoint1 is (30 −
			// (−40), 20 − 20) = (70, 0) locally, which is (30, 20) in world x, z. The holder lifts
			// every path to y 8.
			for (int w = 2; w < ways[p].Length; w += 2) Obj("waypoint" + w / 2, path, ways[p][w] - ways[p][0], 0, ways[p][w + 1] - ways[p][1]);
			paths.Add(path.Add<xsPathHolderEditor>());
		}
		// Both paths share one dragon prefab. The controller is told to use two dragons with an
		// add delay of 10.
		holder.Add<xsPathHolderController>(c => { c.listPath = paths; c.preDragon = dragon; c.numberOfDragon = 2; c.timeAddDelay = 10; });
	}

	/// <summary>The inventory: one item a weapon type, each with its icon, lock and cost.</summary>
	static void Inventory(GameObject canvas, MissionPrefabs prefabs)
	{
		GameObject inventory = Obj("Inventory", canvas, 60, 400).Tagged(Tags.INVENTORY);
		inventory.Add<AudioSource>(a => { a.clip = Sound("put_item"); a.playOnAwake = false; });
		GameObject[] items = new GameObject[prefabs.weapons.Length];
		for (int i = 0; i < items.Length; i++)
		{
			int id = i;
			// Items stack downward 65 px apart under the inventory: item 0 at y 300, item 1 at
			// 235, item 2 at 170.
			GameObject item = Obj(prefabs.weapons[i].name, inventory, 0, 300 - 65 * i);
			Picture(item, "icon", 0, 0, "item_" + prefabs.weapons[i].name);
			Picture(item, "lock", 0, 0, "lock");
			Text cost = Label(item, "cost", string.Empty, 40, -20);
			// item_id is the item's index in prefabs.weapons, the same index the lock_items list
			// uses.
			item.Add<xsItem>(x => { x.item_id = id; x.item_prefabs = prefabs.weapons[id]; x.txtCost = cost; });
			items[i] = item;
		}
		inventory.Add<xsInventoryController>(c => c.items = items);
	}

	/// <summary>The board with its lives bar, the wave, game and selection buttons, and the panels.</summary>
	static void Hud(GameObject canvas, MissionPrefabs prefabs)
	{
		GameObject livesBar = Obj("LivesBar", canvas, 1000, 770);
		// The ten life slots sit at x 20..200 in steps of 20, and the Lives label follows at 230.
		for (int i = 1; i <= 10; i++) Picture(livesBar, "slot" + i, 20 * i, 0, "life");
		Label(livesBar, "Lives", string.Empty, 230, 0);
		livesBar.Add<xsLivesBarManager>(l => l.item_inactive = Art("life_inactive"));
		GameObject board = Obj("Board", canvas, 640, 770).Tagged(Tags.BOARD);
		Text caption = Label(board, "txtCaption", string.Empty, 0, 0);
		Text cash = Label(board, "txtCash", string.Empty, -450, 0);
		Text killed = Label(board, "txtKilled", string.Empty, -250, 0);
		Text wave = Label(board, "txtWave", string.Empty, 200, 0);
		board.Add<xsBoard>(b => { b.txtCaption = caption; b.txtCash = cash; b.txtKilled = killed; b.txtWave = wave; b.livesBar = livesBar; });

		GameObject timer = Obj("WaveTimer", canvas, 1200, 650).Tagged(Tags.WAVE_CONTROL_TIMER);
		Text timerText = timer.Add<Text>();
		timer.Add<xsWaveControlTimer>(t => { t.txtTimer = timerText; t.sound_startWave = Sound("start_wave"); });
		// NextWave and StartWave are placed at the same point, (1200, 700). StartWave holds a
		// reference to the NextWave object.
		Button next = Btn(canvas, "NextWave", 1200, 700);
		// NextWave and xsWaveControlTimer are given the same timer Text.
		next.onClick.AddPersistentListener(next.gameObject.Add<xsBtnSendNextWave>(n => { n.txtTimer = timerText; n.sound_action = Sound("click"); }), "action");
		Button start = Btn(canvas, "StartWave", 1200, 700);
		Picture(start.gameObject, "Fader", 0, 0, "start_fader", 0.5f);
		Label(start.gameObject, "txtLabel", "Start", 0, 0);
		start.gameObject.Add<xsBtnStartWave>(s => { s.btnSendNextWave = next.gameObject; s.sound_action = Sound("click"); });

		Button speed = Btn(canvas, "Speed", 1200, 580);
		Label(speed.gameObject, "Text", string.Empty, 0, 0);
		speed.onClick.AddPersistentListener(speed.gameObject.Add<xsBtnGameSpeed>(), "action");
		Btn(canvas, "Pause", 1200, 510).gameObject.Add<xsBtnStart>(p => { p.image_pause = Art("pause"); p.image_start = Art("start"); });
		Btn(canvas, "MenuButton", 1200, 440).gameObject.Add<xsBtnMenu>();

		GameObject upSell = Obj("UpSell", canvas, 1200, 370).Tagged(Tags.UP_SELL_CONTROLLER);
		Text upCost = Label(upSell, "txtCost", string.Empty, 0, 0);
		Text sellCost = Label(upSell, "txtSell", string.Empty, 0, -30);
		upSell.Add<xsUpSellController>(u => { u.txtCost = upCost; u.txtSell = sellCost; });
		Button up = Btn(canvas, "Up", 1160, 300);
		up.gameObject.Add<AudioSource>(a => { a.clip = Sound("upgrade"); a.playOnAwake = false; });
		up.gameObject.Add<xsBtnUp>();
		Btn(canvas, "Sell", 1240, 300).gameObject.Add<xsBtnSell>(s => { s.sound_action = Sound("sell"); s.destroyParticleSystem = prefabs.destroyer; });
		GameObject upgradeBar = Obj("UpgradeBar", canvas, 1100, 250).Tagged(Tags.UPGRADE_BAR_MANAGER);
		// The ten upgrade slots sit 15 px apart, from x 15 to 150, and all start with the inactive
		// sprite.
		for (int i = 1; i <= 10; i++) Picture(upgradeBar, "slot" + i, 15 * i, 0, "upgrade_inactive");
		upgradeBar.Add<xsUpgradeBarManager>(u => { u.item_active = Art("upgrade_active"); u.item_inactive = Art("upgrade_inactive"); });

		GameObject info = Obj("InfoPanel", canvas, 1120, 150).Tagged(Tags.WEAPON_INFO_PANEL);
		string[] stats = { "Damage", "Range", "Reload" };
		// Rows are 30 px apart and named from the stat. For Range (i = 1), the row at y −30 holds
		// txtRange, imgRangeUp and txtRangeUp.
		for (int i = 0; i < stats.Length; i++)
		{
			Label(info, "txt" + stats[i], string.Empty, 0, -30 * i);
			Picture(info, "img" + stats[i] + "Up", 50, -30 * i, "arrow_up");
			Label(info, "txt" + stats[i] + "Up", string.Empty, 100, -30 * i);
		}
		info.Add<xsWeaponInfoPanel>();
		Obj("FloatPanel", canvas, 640, 400).Tagged(Tags.FLOAT_PANEL).Add<Image>(i => i.sprite = Art("float_panel")).gameObject.Add<xsFloatPanelController>();
		GameObject message = Obj("Message", canvas, 640, 650).Tagged(Tags.MESSAGE);
		message.Add<CanvasGroup>();
		Label(message, "txtMsg", string.Empty, 0, 0);
		message.Add<xsMessage>();
		// The flash image starts disabled.
		Obj("FlashScreen", canvas, 640, 400).Tagged(Tags.FLASH_SCREEN).Add<Image>(i => { i.sprite = Art("flash_screen"); i.enabled = false; })
			.gameObject.Add<xsFlashScreen>();

		GameObject guide = Obj("GuidePanel", canvas, 640, 400);
		Picture(guide, "GuidePicture", 0, 50, "guide");
		Label(guide, "GuideText", "Drag towers from the left onto the field, then tap Start. Enemies must not reach the right gate.", 0, 150);
		GameObject dontShow = Obj("DontShowGuide", guide, -150, -150);
		Label(dontShow, "Label", "Don't show at startup", 100, 0);
		Toggle toggle = dontShow.Add<Toggle>();
		toggle.onValueChanged.AddPersistentListener(dontShow.Add<xsGuideDontShowAtStartup>(), "action");
		// The close button's persistent listener calls "close" on the xsGuidePanelManager that
		// sits on the guide panel itself.
		Btn(guide, "GuideClose", 200, -150, guide.Add<xsGuidePanelManager>(), "close");
	}
}
