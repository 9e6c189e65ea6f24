using UnityEngine;

/// <summary>
/// One of the ten items of a weapon's upgrade progress bar: lit or dark, as a level star is gold or
/// black.
/// </summary>
public class xsWeaponUpgradeItem : xsWeaponStar
{
	public void setItemActive (bool b)
	{
		setStarGold (b);
	}
}
