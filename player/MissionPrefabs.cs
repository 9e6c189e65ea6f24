// The prefabs of a mission, with the values the inspector would hold: the grid cell, the weapons
// (by item_id), the enemies of the waves, bullets, missiles and effects. Stats arrays are indexed by
// level; index 0 is unused, as weapons start at level 1.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The constructor builds every prefab of one mission, in an order where each prefab exists
	/// before another one uses it. The mission number scales enemy health and the waves.
	/// </summary>
	class MissionPrefabs
	{
		/// <summary>
		/// Read by SetupWaves and by the health formulas of Enemy and Jet.
		/// </summary>
		readonly int mission;
		public readonly GameObject cell, gateArrow, pathFinder, dragon, creator, destroyer, missile, supportJet;
		public readonly GameObject slowEffect, freezeEffect, speedUpEffect;
		/// <summary>
		/// The array is indexed by item_id: 0 Cannon through 9 HeavyCannon, in the order built
		/// below.
		/// </summary>
		public readonly GameObject[] weapons;
		readonly GameObject star, upgradeItem, motion, rangeCircle, lightning;
		readonly GameObject tank, crawler, jet, bornEffect, endEffect;

		public MissionPrefabs(int mission)
		{
			this.mission = mission;
			cell = Engine.CreatePrefab("Cell").OnLayer(Layers.CELL);
			// The cell is a flat tile, Cell wide on both x and z and 0.2 high.
			cell.transform.localScale = new Vector3(Cell, 0.2f, Cell);
			cell.Add<MeshRenderer>();
			cell.Add<BoxCollider>();
			cell.Add<xsCell>();
			gateArrow = SpritePrefab("GateArrow", "gate_arrow");
			pathFinder = Engine.CreatePrefab("PathFinder");
			pathFinder.Add<Pathfinding.Seeker>();
			pathFinder.Add<TrailRenderer>();
			pathFinder.Add<SphereCollider>();
			pathFinder.Add<xsPathFinderMovement>(p => p.speed = 50);
			dragon = SpritePrefab("Dragon", "dragon");
			dragon.Add<xsDragonMovement>(d => d.speed = 5);
			creator = Particles("CreatorEffect", 0.5f);
			creator.Add<xsWeaponCreatorSystem>();
			destroyer = Particles("DestroyEffect", 0.5f);
			destroyer.Add<xsWeaponDestroySystem>();
			star = SpritePrefab("Star", "star_black");
			star.Add<xsWeaponStar>(s => { s.star_gold = Art("star_gold"); s.star_black = Art("star_black"); });
			upgradeItem = SpritePrefab("UpgradeItem", "upgrade_item_dark");
			upgradeItem.Add<xsWeaponUpgradeItem>(u => { u.star_gold = Art("upgrade_item_lit"); u.star_black = Art("upgrade_item_dark"); });
			motion = SpritePrefab("SelectionMotion", "selection");
			motion.Add<xsWeaponSelectionMotion>();
			rangeCircle = Engine.CreatePrefab("Range");
			SpriteRenderer rangeRender = rangeCircle.Add<SpriteRenderer>(r => r.sprite = Art("range"));
			rangeCircle.Add<xsWeaponRangeController>(r =>
			{
				// The range circle is half-transparent white normally, and half-transparent red
				// for errorColor.
				r.defaultColor = new Color(1, 1, 1, 0.5f);
				r.errorColor = new Color(1, 0, 0, 0.5f);
				r.RotateSpeed = 20;
				r.render = rangeRender;
			});
			lightning = Engine.CreatePrefab("Lightning");
			lightning.Add<LineRenderer>(l => l.sharedMaterial = Tinted("Lightning"));
			lightning.Add<xsLightning>();
			// The missile must exist before Launcher runs, because Launcher reads this field.
			// Likewise star, upgradeItem, motion, rangeCircle and lightning must exist before the
			// weapons.
			missile = Missile();
			slowEffect = SpritePrefab("SlowEffect", "slow");
			slowEffect.Add<xsEnemySlowdownEffect>();
			freezeEffect = SpritePrefab("FreezeEffect", "freeze");
			freezeEffect.Add<xsEnemyFreezeEffect>();
			speedUpEffect = SpritePrefab("SpeedUpEffect", "speed_up");
			speedUpEffect.Add<xsWeaponSpeedUpEffect>();
			supportJet = SupportJet();
			bornEffect = Particles("BornEffect", 0.5f);
			bornEffect.Add<xsEnemyBornParticleController>(b => b.timeLive = 1);
			endEffect = Particles("EndEffect", 0.5f);
			endEffect.Add<xsEnemyEndParticleController>(e => e.timeLive = 1);
			// SmallCrawler is built first because Crawler splits into it.
			GameObject small = Enemy("SmallCrawler", 20, 8, 5, null);
			crawler = Enemy("Crawler", 80, 5, 15, small);
			tank = Enemy("Tank", 40, 6, 10, null);
			jet = Jet();
			// Reordering this list changes which tower each item_id builds.
			weapons = new[]
			{
				Cannon("Cannon", 1),
				Launcher(),
				Thunder(),
				Laser(),
				Flame(),
				WaveStation(),
				Nuclear(),
				PowerBase(),
				MoneyBuilding(),
				Cannon("HeavyCannon", 2),
			};
		}

		/// <summary>Waves from 1 on (wave 0 stays empty): ground enemies, splitting ones, jets, in turn, more each mission.</summary>
		public void SetupWaves(xsSetupLevel level)
		{
			// Wave arrays get waves + 1 slots, so indices 1 to waves are used and 0 stays empty.
			// Mission 1 has 3 waves and 300 cash.
			int waves = 2 + mission;
			level.cash = 250 + 50 * mission;
			level.lives = 10;
			level.enemies_go = new GameObject[waves + 1];
			level.enemies_qty = new int[waves + 1];
			for (int w = 1; w <= waves; w++)
			{
				// w % 3 cycles tank, crawler, jet for waves 1, 2, 3, then repeats from wave 4.
				level.enemies_go[w] = w % 3 == 1 ? tank : w % 3 == 2 ? crawler : jet;
				// Mission 1 gives wave 1 four tanks (3+1+0), wave 2 two crawlers (1+1+0) and wave
				// 3 five jets (3+1+1).
				level.enemies_qty[w] = (w % 3 == 2 ? 1 : 3) + mission + w / 3;
			}
			level.time_between_enemy = 1f;
			level.time_between_wave = 10f;
			level.enemy_bornParticle = bornEffect;
			level.enemy_endParticle = endEffect;
		}

		static GameObject SpritePrefab(string name, string sprite)
		{
			GameObject p = Engine.CreatePrefab(name);
			p.Add<SpriteRenderer>(s => s.sprite = Art(sprite));
			return p;
		}

		static GameObject Particles(string name, float seconds)
		{
			GameObject p = Engine.CreatePrefab(name);
			// The main module is a struct handle whose setters write to the system. This gives a
			// one-shot burst of the given length.
			p.Add<ParticleSystem>(ps => { var m = ps.main; m.loop = false; m.duration = seconds; m.startLifetime = seconds; });
			return p;
		}

		/// <summary>
		/// Unlike Particles, this makes a child object, and the caller chooses looping and
		/// playOnAwake.
		/// </summary>
		static ParticleSystem ChildParticles(GameObject parent, string name, float seconds, bool loop, bool playOnAwake)
		{
			return Obj(name, parent).Add<ParticleSystem>(ps =>
			{
				var m = ps.main;
				m.loop = loop;
				m.playOnAwake = playOnAwake;
				m.duration = seconds;
				m.startLifetime = seconds;
			});
		}

		/// <summary>A material whose tint the line scripts fade.</summary>
		static Material Tinted(string name)
		{
			Material m = Mat(xsIni.PATH_MATERIAL_WEAPON + "/" + name);
			// The tint starts white, so lines begin fully visible.
			m.SetColor("_TintColor", Color.white);
			return m;
		}

		#region weapons

		/// <summary>
		/// What every weapon has: its stats, range sphere, selection box, station with its base, level
		/// stars, upgrade bar, selection and upgrade controllers.
		/// </summary>
		GameObject Weapon(string name, string tag, float[] damage, float[] range, float[] reload, int[] cost, int[] sell, params string[] effects)
		{
			// This is the shared shell for towers. Callers add their own movement script and parts
			// under "Station".
			GameObject p = Engine.CreatePrefab(name).Tagged(tag).OnLayer(Layers.WEAPON);
			p.Add<xsWeapon>(w =>
			{
				w._damage = damage;
				w._range = range;
				w._reload_time = reload;
				w._cost = cost;
				w._sell = sell;
				// Rotate speed and upgrade time have entries for levels 1 to 5, after the unused
				// slot 0.
				w._rotate_speed = new float[] { 0, 8, 9, 10, 11, 12 };
				w._upgradeTime = new float[] { 0, 2, 3, 4, 5, 6 };
				// With no target tags given, a weapon targets ground enemies only.
				w.enemyEffect = effects.Length > 0 ? effects : new[] { Tags.ENERMY };
			});
			// The trigger sphere is the firing range; the box collider is separate.
			p.Add<SphereCollider>(s => s.isTrigger = true);
			p.Add<BoxCollider>();
			p.Add<AudioSource>(a => { a.clip = Sound(name + "_fire"); a.playOnAwake = false; a.loop = true; });
			p.Add<xsWeaponController>();
			GameObject station = Obj("Station", p);
			Obj("base", station).Add<SpriteRenderer>(s => s.sprite = Art(name + "_level1"));
			Obj("WeaponLevelBar", p, -3, 2, -3).Add<xsWeaponLevelBar>(l => l.prf_star = star);
			xsWeaponUpgradeBar bar = Obj("UpgradeBar", p, -3, 2, -4).Add<xsWeaponUpgradeBar>(u => u.prf_item = upgradeItem);
			p.Add<xsWeaponSelection>(s => { s.prf_motion = motion; s.prf_range = rangeCircle; });
			p.Add<xsWeaponUpgradeController>(u =>
			{
				u.upgradeBar = bar;
				// Sprites have no unused slot: sprites[0] is name_level1 and sprites[4] is
				// name_level5.
				u.sprites = new Sprite[5];
				for (int i = 0; i < 5; i++) u.sprites[i] = Art(name + "_level" + (i + 1));
			});
			return p;
		}

		/// <summary>
		/// Up(14, 1) gives {0, 14, 15, 16, 17, 18}. A negative step shortens reload, so Up(1.2f,
		/// -0.1f) gives roughly 1.2 down to 0.8.
		/// </summary>
		static float[] Up(float first, float step) => new[] { 0f, first, first + step, first + 2 * step, first + 3 * step, first + 4 * step };

		/// <summary>
		/// Integer maths: Price(150) gives {0, 150, 150, 225, 300, 450}.
		/// </summary>
		static int[] Price(int buy) => new[] { 0, buy, buy, buy * 3 / 2, buy * 2, buy * 3 };

		/// <summary>
		/// Multiplying before dividing keeps precision: Refund(100) gives {0, 60, 120, 210, 330,
		/// 510}.
		/// </summary>
		static int[] Refund(int buy) => new[] { 0, buy * 6 / 10, buy * 12 / 10, buy * 21 / 10, buy * 33 / 10, buy * 51 / 10 };

		GameObject Cannon(string name, int power)
		{
			// Power scales damage and price. HeavyCannon, with power 2, gets damage {0, 16, 24,
			// 32, 40, 48} and Price(200).
			GameObject p = Weapon(name, Tags.WEAPON, Up(8 * power, 4 * power), Up(14, 1), Up(1.2f, -0.1f), Price(100 * power), Refund(100 * power));
			Transform station = p.transform.Find("Station");
			Transform muzzle = Obj("muzzle", station.gameObject, 0, 0, 2).transform;
			XsCannonFireEffect flash = Obj("flash", muzzle.gameObject).Add<SpriteRenderer>(s => s.sprite = Art("cannon_flash")).gameObject.Add<XsCannonFireEffect>();
			// The explosion does not play on awake; it is a 0.5 s one-shot under the tower.
			GameObject explosion = ChildParticles(p, "Explosion", 0.5f, false, false).gameObject;
			p.Add<xsCannonMovement>(c =>
			{
				c.station = station;
				c.listBasePoints.Add(muzzle);
				c.listEffects.Add(flash);
				c.listBulletExplosions.Add(explosion);
			});
			return p;
		}

		GameObject Launcher()
		{
			// Passing ENERMY and JET lets the launcher hit jets too.
			GameObject p = Weapon("MissileLauncher", Tags.WEAPON, Up(10, 4), Up(18, 1), Up(2, -0.2f), Price(150), Refund(150), Tags.ENERMY, Tags.JET);
			Transform station = p.transform.Find("Station");
			Obj("radar", station.gameObject, 0, 1, -1).Add<SpriteRenderer>(s => s.sprite = Art("radar")).gameObject.Add<SwingsController>();
			p.Add<xsSAMMovement>(s =>
			{
				s.station = station;
				s.missile = missile;
				// The three launch points sit at x -1, 0 and 1 on the station.
				for (int i = 0; i < 3; i++) s.listBasePoints.Add(Obj("launch" + (i + 1), station.gameObject, -1 + i, 1, 1).transform);
			});
			return p;
		}

		GameObject Missile()
		{
			GameObject explosion = Particles("MissileExplosion", 0.5f);
			explosion.Add<xsMissleExplosionController>();
			GameObject p = Engine.CreatePrefab("Missile");
			p.Add<SpriteRenderer>(s => s.sprite = Art("missile"));
			p.Add<SphereCollider>(s => { s.isTrigger = true; s.radius = 1; });
			p.Add<xsMissile>(m => { m.speed = 20; m.explosion = explosion; });
			return p;
		}

		GameObject Thunder()
		{
			GameObject p = Weapon("Thunder", Tags.WEAPON, Up(12, 5), Up(16, 1), Up(2, -0.2f), Price(180), Refund(180));
			Transform station = p.transform.Find("Station");
			Transform tip = Obj("tip", station.gameObject, 0, 2, 1).transform;
			GameObject explosion = Particles("ThunderExplosion", 0.4f);
			explosion.Add<xsThunderBulletExplosionController>();
			GameObject child = Engine.CreatePrefab("ThunderChild");
			child.Add<MeshRenderer>();
			child.Add<SphereCollider>(s => { s.isTrigger = true; s.radius = 1; });
			child.Add<xsThunderBulletChild>(c => c.speed = 30);
			GameObject bolt = Engine.CreatePrefab("ThunderBolt");
			GameObject model = Obj("Model", bolt);
			model.Add<SpriteRenderer>(s => s.sprite = Art("thunder_bolt"));
			bolt.Add<SphereCollider>(s => { s.isTrigger = true; s.radius = 1.2f; });
			// The bolt releases three child bullets, and its sprite lives on the Model child it is
			// given.
			bolt.Add<xsThunderBullet>(b => { b.speed = 40; b.explosion = explosion; b.childBullet = child; b.NumberOfChilds = 3; b.model = model; });
			p.Add<xsThunderMovement>(t => { t.station = station; t.basepoint = tip; t.bullet = bolt; });
			// An arc between the tower's two poles, struck once when the tower appears.
			GameObject arc = Obj("Arc", p);
			Transform pole1 = Obj("pole1", arc, -1.5f, 2, 0).transform, pole2 = Obj("pole2", arc, 1.5f, 2, 0).transform;
			arc.Add<xsLightningCreator>(l => { l.lightning = lightning; l.startPoint = pole1; l.endPoint = pole2; l.activated = true; });
			return p;
		}

		GameObject Laser()
		{
			GameObject p = Weapon("Laser", Tags.WEAPON, Up(4, 2), Up(12, 1), Up(0.6f, -0.05f), Price(160), Refund(160));
			Transform station = p.transform.Find("Station");
			Transform basePoint = Obj("base_point", station.gameObject, 0, 2, 1).transform;
			p.Add<LineRenderer>(l => l.sharedMaterial = Tinted("LaserRay"));
			p.Add<xsLazerRay>();
			p.Add<xsLaserMovement>(l => { l.station = station; l.base_point = basePoint; });
			return p;
		}

		GameObject Flame()
		{
			GameObject p = Weapon("Flame", Tags.WEAPON, Up(5, 2), Up(10, 1), Up(0.8f, -0.05f), Price(140), Refund(140));
			Transform station = p.transform.Find("Station");
			Transform basePoint = Obj("base_point", station.gameObject, 0, 1, 1).transform;
			// The flame is a looping, self-starting system. Start speed 0 keeps its particles in
			// place at size 2.
			ParticleSystem ray = ChildParticles(station.gameObject, "FlameRay", 1, true, true);
			var main = ray.main;
			main.startSize = 2;
			main.startSpeed = 0;
			p.Add<xsFireStationMovement>(f => { f.station = station; f.base_point = basePoint; f.ray = ray; });
			return p;
		}

		GameObject WaveStation()
		{
			GameObject p = Weapon("WaveStation", Tags.WEAPON, Up(3, 1), Up(12, 1), Up(2, -0.2f), Price(120), Refund(120));
			Transform station = p.transform.Find("Station");
			Transform basePoint = Obj("base_point", station.gameObject, 0, 2, 0).transform;
			GameObject wave = SpritePrefab("WaveEffect", "wave_effect");
			p.Add<xsWaveStationMovement>(w => { w.station = station; w.base_point = basePoint; w.lighting = lightning; w.enemyWaveEffect = wave; w.MaxLightingNumber = 3; });
			return p;
		}

		GameObject Nuclear()
		{
			GameObject p = Weapon("NuclearBase", Tags.WEAPON, Up(15, 6), Up(12, 1), Up(4, -0.3f), Price(250), Refund(250));
			ParticleSystem blast = ChildParticles(p, "Blast", 1, false, false);
			p.Add<xsNuclearBaseMovement>(n => n.effectSystem = blast);
			return p;
		}

		GameObject PowerBase()
		{
			// Six zero entries match slot 0 plus levels 1 to 5. The POWER_BASE tag sets it apart
			// from firing towers.
			GameObject p = Weapon("PowerBase", Tags.POWER_BASE, new float[6], new float[6], new float[6], Price(200), Refund(200));
			GameObject ray = Engine.CreatePrefab("PowerRay");
			ray.Add<LineRenderer>(l => l.sharedMaterial = Tinted("PowerRay"));
			ray.Add<xsPowerBaseRayConnection>();
			p.Add<xsPowerBase>(b => { b.prefab_rayconnection = ray; b.percentPowerIncrease = 20; });
			return p;
		}

		GameObject MoneyBuilding()
		{
			// This tower deals no damage. Its xsBuildingMoney holds money 10 and period 5.
			GameObject p = Weapon("MoneyBuilding", Tags.BUILDING_MONEY, new float[6], new float[6], new float[6], Price(150), Refund(150));
			Obj("fan", p, 0, 2, 0).Add<SpriteRenderer>(s => s.sprite = Art("fan")).gameObject.Add<SwingsController>();
			p.Add<xsBuildingMoney>(m => { m.money = 10; m.period = 5; });
			return p;
		}

		/// <summary>The jet-support extra's jet: it flies across and fires jet bullets at what it has in range.</summary>
		GameObject SupportJet()
		{
			GameObject bullet = Engine.CreatePrefab("JetBullet");
			bullet.Add<MeshRenderer>();
			bullet.Add<SphereCollider>(s => { s.isTrigger = true; s.radius = 1.5f; });
			bullet.Add<xsJetBullet>();
			GameObject p = Engine.CreatePrefab("SupportJet");
			// Built without Weapon, so it has no cost, sell, rotate or upgrade arrays. Up(16, 0)
			// keeps range at 16 on every level.
			p.Add<xsWeapon>(w =>
			{
				w._damage = Up(8, 2);
				w._range = Up(16, 0);
				w._reload_time = Up(0.6f, 0);
				w.enemyEffect = new[] { Tags.ENERMY, Tags.JET };
			});
			p.Add<SphereCollider>(s => s.isTrigger = true);
			p.Add<xsWeaponController>();
			Transform moving = Obj("moving", p).Add<SpriteRenderer>(s => s.sprite = Art("support_jet")).transform;
			Obj("Body", p).Add<BoxCollider>(b => b.size = new Vector3(2, 1, 2)).gameObject.Add<WeaponJetCollision>();
			GameObject explosion = ChildParticles(p, "Explosion", 0.4f, false, false).gameObject;
			p.Add<xsWeaponJetMovement>(j => { j.moving = moving; j.speed = 15; j.bullet = bullet; j.explosion = explosion; });
			return p;
		}

		#endregion

		#region enemies

		/// <summary>A ground enemy walking its A* path; one with a child splits into two of them when it dies.</summary>
		GameObject Enemy(string name, float health, float speed, int cash, GameObject child)
		{
			GameObject p = Engine.CreatePrefab(name).Tagged(Tags.ENERMY).OnLayer(Layers.ENEMY);
			// Health grows 25% per mission after the first: a Crawler has 80 in mission 1 and 120
			// in mission 3. Score equals cash.
			p.Add<xsEnemy>(e => { e._health = health * (1 + 0.25f * (mission - 1)); e._speed = speed; e.cash = cash; e.score = cash; });
			p.Add<BoxCollider>(b => b.size = new Vector3(2.5f, 2, 2.5f));
			Pathfinding.Seeker seeker = p.Add<Pathfinding.Seeker>();
			Transform moving = Obj("moving", p).Add<SpriteRenderer>(s => s.sprite = Art(name)).transform;
			xsEnemyHealthBar bar = HealthBar(p);
			Obj("DamageSmoke", p, 0, 1, 0).Add<SpriteRenderer>(s => s.sprite = Art("smoke")).gameObject.Add<xsEnemyDamageSmokeController>();
			GameObject explosion = Particles(name + "Explosion", 0.5f);
			explosion.Add<xsExplosionController>();
			GameObject death = SpritePrefab(name + "Wreck", "wreck");
			death.Add<xsEnemyDeathParticleController>(d => { d.ListParticle.Add(Art("wreck1")); d.ListParticle.Add(Art("wreck2")); d.timeExists = 3; });
			p.Add<xsEnemyController>(c =>
			{
				c.explosion = explosion;
				c.DeathParticle = death;
				c.healthBar = bar;
				if (child != null)
				{
					// Each split makes two of the child. SmallCrawler has no child, so splitting
					// stops there.
					c.child_enemies = new[] { child };
					c.child_qty = new[] { 2 };
				}
			});
			p.Add<xsEnemyMovement>(m => { m.seeker = seeker; m.moving = moving; });
			return p;
		}

		GameObject Jet()
		{
			GameObject p = Engine.CreatePrefab("Jet").Tagged(Tags.JET).OnLayer(Layers.ENEMY);
			// The jet's 50 health uses the same mission scaling as ground enemies.
			p.Add<xsEnemy>(e => { e._health = 50 * (1 + 0.25f * (mission - 1)); e._speed = 10; e.cash = 20; e.score = 20; });
			p.Add<BoxCollider>(b => b.size = new Vector3(2.5f, 1, 2.5f));
			Transform moving = Obj("moving", p).Add<SpriteRenderer>(s => s.sprite = Art("jet")).transform;
			xsEnemyHealthBar bar = HealthBar(p);
			Obj("OilSmoke", p, 0, 0.5f, -1).Add<SpriteRenderer>(s => s.sprite = Art("oil_smoke")).gameObject.Add<xsEnemyOilSmokeController>();
			GameObject explosion = SpritePrefab("JetExplosion", "jet_explosion");
			explosion.Add<Animator>(a => a.clipLength = 0.6f);
			explosion.Add<xsAnimationAutoDestroy>();
			p.Add<xsEnemyController>(c => { c.explosion = explosion; c.healthBar = bar; });
			p.Add<xsJetMovement>(j => j.moving = moving);
			return p;
		}

		static xsEnemyHealthBar HealthBar(GameObject enemy)
		{
			GameObject bar = Obj("HealthBar", enemy, 0, 2, 1.5f);
			GameObject red = Obj("red", bar);
			red.transform.localScale = new Vector3(2.5f, 0.3f, 1);
			red.Add<SpriteRenderer>(s => s.color = Color.red);
			// Green has the same scale as red and sits 0.01 above it, so it covers red.
			GameObject green = Obj("green", bar, 0, 0.01f, 0);
			green.transform.localScale = new Vector3(2.5f, 0.3f, 1);
			green.Add<SpriteRenderer>(s => s.color = Color.green);
			return bar.Add<xsEnemyHealthBar>(h => { h.red = red; h.green = green; });
		}

		#endregion
	}
}
