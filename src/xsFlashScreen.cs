/*
 * Fades a UI Image from opaque to transparent, then hides it and disables itself. The static
 * flash() finds the component by tag, caches it, resets alpha to 1 and re-enables it so Update
 * runs the fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsFlashScreen : MonoBehaviour
{
	private static xsFlashScreen s_cache;
	float timeCount = 0;
	Image image;
	public float flashSpeed = 1;
	// Use this for initialization
	void Start()
	{
		image = GetComponent<Image>();
	}

	// Update is called once per frame
	void Update()
	{
		if (image == null)
		{
			return;
		}
		// At flashSpeed 1 the fade takes one second; at 2, half a second.
		timeCount -= Time.deltaTime * flashSpeed;
		var color = image.color;
		color.a = timeCount;
		image.color = color;
		if (timeCount <= 0)
		{
			if (image.enabled)
			{
				image.enabled = false;
			}
			// Stops Update until flash() re-enables the component.
			enabled = false;
		}
	}

	public void flashStarting()
	{

		timeCount = 1;
		if (image != null)
		{
			var color = image.color;
			color.a = 1f;
			image.color = color;
			if (!image.enabled)
			{
				image.enabled = true;
			}
		}
	}

	public static void flash()
	{
		var flashScreen = getFlashScreen();
		if (flashScreen != null)
		{
			flashScreen.flashStarting();
			flashScreen.enabled = true;
		}
	}

	public static xsFlashScreen getFlashScreen()
	{
		if (s_cache != null)
		{
			return s_cache;
		}
		var obj = GameObject.FindGameObjectWithTag(Tags.FLASH_SCREEN);
		if (obj != null)
		{
			s_cache = obj.GetComponent<xsFlashScreen>();
		}
		return s_cache;
	}


}
