// The mission's extras: the five timed ones held by the extras manager, the missile storm, the jet
// support, the dragged tower and (locked in mission 1) the heavy missile storm; and the extra bar.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Extras(GameObject canvas, MissionPrefabs prefabs)
	{
		GameObject extras = Obj("Extras", canvas, 200, 50).Tagged(Tags.EXTRA);
		extras.Add<AudioSource>(a => { a.clip = Sound("put_item"); a.playOnAwake = false; });
		int slot = 0;
		GameObject Holder(string name) => Obj(name, extras, 110 * slot++, 0);

		GameObject speedUp = Holder("SpeedUp");
		xsExtraSpeedUp speed = speedUp.Add<xsExtraSpeedUp>(s => { s.speed_up_time = 10; s.speed_up_rate = 50; });
		ExtraItem(speedUp, 0, 50).Controller<xsExtraSpeedUpController>(c => c.effect = prefabs.speedUpEffect);

		GameObject slowDown = Holder("SlowDown");
		xsExtraSlowDown slow = slowDown.Add<xsExtraSlowDown>(s => { s.slow_down_time = 8; s.slow_down_rate = 50; });
		ExtraItem(slowDown, 1, 40).Controller<xsExtraSlowDownController>(c => c.enemy_effect = prefabs.slowEffect);

		GameObject freezing = Holder("Freeze");
		xsExtraFreeze freeze = freezing.Add<xsExtraFreeze>(f => f.freeze_time = 5);
		ExtraItem(freezing, 2, 60).Controller<xsExtraFreezeController>(c => c.enemy_effect = prefabs.freezeEffect);

		GameObject money = Holder("Money");
		xsExtraAdditionalMoney additional = money.Add<xsExtraAdditionalMoney>(m => { m.additional_time = 15; m.additional_rate = 50; });
		ExtraItem(money, 3, 30).Controller<xsExtraAdditionalMoneyController>();

		GameObject forceUpgrade = Holder("ForceUpgrade");
		xsExtraForceUpgrade upgrade = forceUpgrade.Add<xsExtraForceUpgrade>(u => u.upgrade_time = 10);
		ExtraItem(forceUpgrade, 4, 80).Controller<xsExtraForceUpgradeController>();

		MissileStorm(Holder("MissileStorm"), 5, 100, 6, prefabs);

		ExtraItem(Holder("JetSupport"), 6, 120).Controller<xsExtraJetSupportController>(j =>
		{
			j.jet_prefab = prefabs.supportJet;
			j.NumberOfJets = 3;
			j.time_betwen_jet = 1;
		});

		// Dragged onto the field, it places a nuclear base for the extra's cost.
		GameObject drag = ExtraItem(Holder("DragTower"), 7, 150, false);
		drag.Add<xsExtraDragItem>(d => { d.item_id = 6; d.item_prefabs = prefabs.weapons[6]; });

		MissileStorm(Holder("HeavyMissileStorm"), 8, 200, 12, prefabs);

		extras.Add<xsExtraManager>(m =>
		{
			m.speedup = speed;
			m.slowdown = slow;
			m.freeze = freeze;
			m.additional = additional;
			m.upgrade = upgrade;
		});

		GameObject bar = Obj("ExtraBar", canvas, 300, 700).Tagged(Tags.EXTRABAR);
		for (int i = 1; i <= 5; i++)
		{
			GameObject s = Obj("Slot" + i, bar, 70 * (i - 1), 0);
			s.Add<CanvasGroup>();
			Image icon = Picture(s, "Icon", 0, 0);
			Text time = Label(s, "Time", string.Empty, 0, -30);
			s.Add<xsExtraBarSlot>(x => { x.image = icon; x.txtTime = time; });
		}
		bar.Add<xsExtraBarManager>();
	}

	static void MissileStorm(GameObject holder, int id, int cost, int missiles, MissionPrefabs prefabs)
	{
		GameObject item = ExtraItem(holder, id, cost);
		item.Add<xsWeapon>(w => { w._damage = new float[] { 0, 30 }; w._range = new float[] { 0, 1000 }; w.enemyEffect = new[] { Tags.ENERMY, Tags.JET }; });
		item.Controller<xsExtraMissileStormController>(m => { m.missile = prefabs.missile; m.NumberOfMissile = missiles; m.time_betwen_fire = 0.3f; });
	}

	/// <summary>
	/// An extra's item: tag Item, xsExtraItem with its timer, its "icon", "cost", "lock" and "TimeWait"
	/// children, and a button that calls the controller added next (its action).
	/// </summary>
	static GameObject ExtraItem(GameObject holder, int id, int cost, bool button = true)
	{
		GameObject item = Obj("Item", holder).Tagged(Tags.ITEM);
		item.Add<Image>(i => i.sprite = Art("extra_item"));
		Image icon = Picture(item, "icon", 0, 0, "extra_" + holder.name);
		Label(item, "cost", string.Empty, 0, -40);
		Picture(item, "lock", 0, 0, "lock");
		Label(item, "TimeWait", string.Empty, 0, 0);
		item.Add<AudioSource>(a => { a.clip = Sound("extra"); a.playOnAwake = false; });
		item.Add<xsExtraItem>(x => { x.icon = icon; x.item_id = id; x.Cost = cost; x.time_wait = 15; x.time_delay = 5; });
		item.Add<xsExtraTimer>();
		if (button) item.Add<Button>();
		return item;
	}

	/// <summary>Adds the extra's controller and points the item's button at its action.</summary>
	static T Controller<T>(this GameObject item, System.Action<T> set = null) where T : MonoBehaviour
	{
		T controller = item.Add(set);
		item.GetComponent<Button>().onClick.AddPersistentListener(controller, "action");
		return controller;
	}
}
