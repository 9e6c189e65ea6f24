/*
 * Saves the level-complete and medal config panels, then reports success through the modal dialog;
 * each step is skipped when its GameObject is unset.
 */
using UnityEngine;

public class xsBtnConfigUpdate : MonoBehaviour
{
	public void action()
	{
		if (cfLevelComplete != null)
		{
			cfLevelComplete.GetComponent<xsConfigLevelComplete>().save();
		}
		if (cfStar != null)
		{
			cfStar.GetComponent<xsConfigMedal>().save();
		}
		if (dialog != null)
		{
			dialog.GetComponent<xsModalPanel>().showMsg("Update success");
		}
	}

	public GameObject cfLevelComplete;

	public GameObject cfStar;

	public GameObject dialog;
}
