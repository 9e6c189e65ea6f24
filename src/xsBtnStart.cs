/*
 * Toggles pause on click and swaps the button sprite: image_start shows while paused, image_pause
 * while running. Start calls refresh so the sprite matches the initial state.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsBtnStart : MonoBehaviour
{
	private void Start()
	{
		this.gc = xsGameController.GetController();
		this.refresh();
		GetComponent<Button>().onClick.AddListener(delegate()
		{
			this.action();
		});
	}

	public void action()
	{
		if (this.gc == null)
		{
			return;
		}
		this.gc.setPause(!this.gc.isPause());
		this.refresh();
	}

	public void refresh()
	{
		GetComponent<Image>().sprite = (this.gc.isPause() ? this.image_start : this.image_pause);
	}

	private xsGameController gc;

	public Sprite image_pause;

	public Sprite image_start;
}
