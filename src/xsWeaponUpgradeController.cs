/*
 * Times a weapon's upgrade, applies it when done and swaps the station base sprite to match the
 * new level. While isUpgrading is set, Update counts unpaused time; at the end it clears the flag,
 * upgrades through the weapon controller and disables itself.
 */
using UnityEngine;

public class xsWeaponUpgradeController : MonoBehaviour
{
	public Sprite[] sprites;
	private int currentLevel;
	private xsWeapon weapon;
	[HideInInspector]
	public float upgradeTimeCount;
	private xsGameController gc;
	public xsWeaponUpgradeBar upgradeBar;

	void Start ()
	{
		gc = xsGameController.GetController ();
		weapon = xsWeaponCache.getWeapon (this.gameObject);
		currentLevel = weapon.Level;
	}

	void Update ()
	{
		if (gc != null && gc.isPause ())
			return;

		if (weapon.isUpgrading) {
			upgradeTimeCount += Time.deltaTime;
			// The period is looked up by the level being left, e.g. level 2 waits 7 seconds with
			// the default table.
			float upgradeTime = weapon.getUpgradePeriod (weapon._level);
			if (upgradeTimeCount >= upgradeTime) {
				upgradeTimeCount = 0;
				weapon.isUpgrading = false;
				upgrade ();
				this.enabled = false;
			}
		} else {
			this.enabled = false;
		}
	}

	public void revalidate ()
	{
		if (currentLevel != weapon.Level) {
			currentLevel = weapon.Level;
			updateRender ();
		}
	}

	public void upgrade ()
	{
		xsWeaponController wc = xsWeaponCache.getWeaponController (this.gameObject);
		if (wc != null)
			wc.upgrade ();
		revalidate ();
	}

	public void updateRender ()
	{
		if (sprites == null || sprites.Length == 0)
			return;
		// Sprites start at level 1, so level 1 uses index 0 and higher levels clamp to the last
		// sprite.
		int index = currentLevel - 1;
		if (index > sprites.Length - 1) {
			index = sprites.Length - 1;
		}
		Transform tf = this.transform.Find ("Station").Find ("base");
		if (tf != null) {
			SpriteRenderer r = tf.GetComponent<SpriteRenderer> ();
			if (r != null) {
				r.sprite = sprites [index];
			}
		}
	}

	public float getPercentCompleted ()
	{
		if (!weapon.isUpgrading)
			return 0;
		// Percent uses the stored level, as Update does, e.g. 3.5 seconds into a 7 second upgrade
		// gives 50.
		return upgradeTimeCount * 100 / weapon.getUpgradePeriod (weapon._level);
	}
}
