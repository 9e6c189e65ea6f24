/*
 * Fades the fader Image's alpha from 0.5 down to zero over about half a second after each click,
 * then disables itself so Update stops running.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsBtnClickFaderEffect : MonoBehaviour
{
	private void Start()
	{
		if (fader != null)
		{
			imgFader = fader.GetComponent<Image>();
		}
	}

	private void Update()
	{
		if (alpha > 0f)
		{
			alpha -= Time.deltaTime;
			if (imgFader != null)
			{
				Color color = imgFader.color;
				color.a = alpha;
				imgFader.color = color;
				return;
			}
		}
		else
		{
			enabled = false;
		}
	}

	public void click()
	{
		alpha = 0.5f;
		enabled = true;
	}

	private float alpha;

	public GameObject fader;

	private Image imgFader;
}
