/*
 * Holds a weapon's level and per-level stat tables, and derives damage, range, reload, cost and
 * upgrade time from them. Most stats read the Level property, which reports the maximum level
 * while a force-upgrade extra is active, and clamp it to each table's last entry. The stored
 * _level drives upgrades and the sell price.
 */
using UnityEngine;

public class xsWeapon : MonoBehaviour
{
	[HideInInspector]
	public bool isUpgrading;
	public float additionDamage = 0;
	public bool active = true;
	public int _MAX_LEVEL = 5;
	public int _level = 1;
	public float[] _rotate_speed = new float[]{ 0, 10, 20, 30, 40 };
	public float[] _reload_time = new float[]{ 0, 1, 2, 3, 4 };
	public float[] _damage = new float[]{ 1, 2, 3, 4, 5 };
	public float[] _range = new float[]{ 10, 20, 30, 40, 50 };
	public int[] _cost = new int[]{ 50, 100, 200, 300, 400 };
	public int[] _sell = new int[]{ 50, 140, 220, 300, 420 };
	public float[] _upgradeTime = new float[]{ 3, 5, 7, 9, 15 };
	private float _next_fire_time;
	public string[] enemyEffect;

	#region --upgrade--
	/// <summary>
	/// Level indexes the tables directly, so level 1 reads each table's second entry; the setter
	/// ignores values above _MAX_LEVEL.
	/// </summary>
	public int Level {
		get {
			xsExtraManager em = xsExtraManager.getController ();
			if (em != null && em.getExtraForceUpgrade () != null && em.getExtraForceUpgrade ().isUpgrade ()) {
				return _MAX_LEVEL;
			}
			return _level;
		}
		set {
			if (value <= _MAX_LEVEL) {
				_level = value;
			}
		}
	}

	public void upgrade ()
	{
		if (_level < _MAX_LEVEL) {
			_level++;
		}
	}

	public float RotateSpeed {
		get {
			return _rotate_speed [this.Level >= _rotate_speed.Length ? _rotate_speed.Length - 1 : this.Level];
		}
	}

	public float ReloadTime {
		get {
			float rt = _reload_time [this.Level >= _reload_time.Length ? _reload_time.Length - 1 : this.Level];
			xsExtraManager em = xsExtraManager.getController ();
			if (em != null && em.getExtraSpeedUp () != null && em.getExtraSpeedUp ().isSpeedUp ()) {
				// Speed-up cuts the reload by speed_up_rate percent, e.g. 2 seconds at rate 25
				// becomes 1.5.
				rt -= rt * em.getExtraSpeedUp ().speed_up_rate / 100;
			}
			return rt;
		}
	}

	public float NextFireTime {
		get {
			return _next_fire_time;
		}
		set {
			_next_fire_time = value;
		}
	}

	public float Damage {
		get {
			// additionDamage is a percent bonus, e.g. level 2 with a bonus of 20 gives 3 * 1.2 =
			// 3.6.
			return _damage [this.Level >= _damage.Length ? _damage.Length - 1 : this.Level] * (1 + (additionDamage) * 0.01f);
		}
	}

	public float Range {
		get {
			return _range [this.Level >= _range.Length ? _range.Length - 1 : this.Level];
		}
	}

	public int Cost {
		get {
			return _cost [this.Level >= _cost.Length ? _cost.Length - 1 : this.Level];
		}
	}

	public int getCostOfLevel (int level)
	{
		return _cost [level >= _cost.Length ? _cost.Length - 1 : level];
	}

	public float getDamage (int level)
	{
		return _damage [level >= _damage.Length ? _damage.Length - 1 : level] * (1 + (additionDamage) * 0.01f);
	}

	public float getRange (int level)
	{
		return _range [level >= _range.Length ? _range.Length - 1 : level];
	}

	public float getReloadTime (int level)
	{
		return _reload_time [level >= _reload_time.Length ? _reload_time.Length - 1 : level];
	}

	public int Sell {
		get {
			// Uses the stored level, so a forced upgrade does not raise the sell price.
			return _sell [_level >= _sell.Length ? _sell.Length - 1 : _level];
		}
	}
	#endregion
	#region --sell--

	#endregion

	public bool effectWithEnemy (string tag)
	{
		// With no tags set, the field itself is replaced by the single enemy tag, so later calls
		// match only that tag.
		if (enemyEffect == null || enemyEffect.Length == 0) {
			enemyEffect = new string[]{ Tags.ENERMY };
		}
		for (int i = 0; i < enemyEffect.Length; i++) {
			if (tag == enemyEffect [i])
				return true;
		}
		return false;
	}

	public float getUpgradePeriod (int level)
	{
		return _upgradeTime [level >= _upgradeTime.Length ? _upgradeTime.Length - 1 : level];
	}
}
