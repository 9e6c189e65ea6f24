/*
 * Switches a star sprite between gold and black; the renderer is looked up lazily so setStarGold
 * works even before Start runs.
 */
using UnityEngine;

public class xsWeaponStar : MonoBehaviour
{
	public Sprite star_gold, star_black;
	private SpriteRenderer render;

	void Start ()
	{
		render = getRender ();
	}

	public SpriteRenderer getRender ()
	{
		if (render == null) {
			render = this.GetComponent<SpriteRenderer> ();
		}
		return render;
	}

	public void setStarGold (bool b)
	{
		if (getRender () != null) {
			getRender ().sprite = !b ? star_black : star_gold;
		}
	}
}
