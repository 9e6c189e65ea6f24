using UnityEngine;

/// <summary>
/// One of the ten items of a weapon's upgrade progress bar, lit or dark.
/// </summary>
public class xsWeaponUpgradeItem : MonoBehaviour
{
	public Sprite item_active, item_inactive;
	private SpriteRenderer render;

	void Start ()
	{
		render = getRender ();
	}

	/// <summary>
	/// Lazily fetches the renderer so setItemActive works even if called before Start.
	/// </summary>
	public SpriteRenderer getRender ()
	{
		if (render == null) {
			render = this.GetComponent<SpriteRenderer> ();
		}
		return render;
	}

	public void setItemActive (bool b)
	{
		if (getRender () != null) {
			getRender ().sprite = !b ? item_inactive : item_active;
		}
	}
}
