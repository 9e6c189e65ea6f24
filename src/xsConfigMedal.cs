/*
 * One input field per level, named ipStarM0 plus the number, shows medals for passed levels and 0
 * for others; save converts medals back to lives-high values through xsMedalBar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class xsConfigMedal : MonoBehaviour
{
	public void Start()
	{
		fields = new List<InputField>();
		int passedLevel = Level.getPassedLevel();
		for (int i = 1; i <= Level.getMaxLevel(); i++)
		{
			InputField field = transform.Find("ipStarM0" + i).GetComponent<InputField>();
			field.text = ((passedLevel >= i) ? xsMedalBar.getNumberOfMedal(Level.getLivesHigh(i)) : 0) + string.Empty;
			fields.Add(field);
		}
	}

	public void save()
	{
		int passedLevel = Level.getPassedLevel();
		for (int i = 0; i < fields.Count; i++)
		{
			// Empty or non-numeric text, or a value beyond the Int16 range, counts as 0 medals.
			int livesHigh = short.TryParse(fields[i].text, out short medals) ? medals : 0;
			// Fields beyond the passed level save 0 whatever was typed; with passed 2, level 3
			// stores 0.
			livesHigh = ((passedLevel >= i + 1) ? xsMedalBar.getLivesFromMedal(livesHigh) : 0);
			Level.setLivesHigh(i + 1, livesHigh);
		}
	}

	private List<InputField> fields;
}
