/*
 * Spins a range sprite about the vertical axis from a random start angle at RotateSpeed degrees
 * per second, and tints it with errorColor when setColor gets false.
 */
using UnityEngine;

public class xsWeaponRangeController : MonoBehaviour
{
	public Color defaultColor;
	public Color errorColor;
	public float RotateSpeed;
	public SpriteRenderer render;

	void Start ()
	{
		this.transform.Rotate (Vector3.up * Random.Range (0, 360));
	}

	void Update ()
	{
		this.transform.Rotate (Vector3.up * Time.deltaTime * RotateSpeed);
	}

	public void setColor (bool isDefaultColor)
	{
		if (render != null) {
			render.color = !isDefaultColor ? errorColor : defaultColor;
		}
	}
}
