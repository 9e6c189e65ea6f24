/*
 * One toggle per level, named cbPassM0 plus the number, shows and edits the passed-level count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class xsConfigLevelComplete : MonoBehaviour
{
	private void Start()
	{
		fields = new List<Toggle>();
		int passedLevel = Level.getPassedLevel();
		for (int i = 1; i <= Level.getMaxLevel(); i++)
		{
			Toggle toggle = transform.Find("cbPassM0" + i).GetComponent<Toggle>();
			toggle.isOn = (passedLevel >= i);
			fields.Add(toggle);
		}
	}

	public void save()
	{
		int passed = 0;
		// The highest checked toggle wins: toggles 1 and 3 on give passed 3 and high level 4; none
		// on gives 0 and 1.
		for (int i = fields.Count - 1; i >= 0; i--)
		{
			Toggle toggle = fields[i];
			if (toggle != null && toggle.isOn)
			{
				passed = i + 1;
				break;
			}
		}
		Level.setPassedLevel(passed);
		Level.setHightLevel(passed + 1);
	}

	private List<Toggle> fields;
}
