/*
 * Shows a message panel in front of its siblings through showMsg, and the OK button hides it
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsModalPanel : MonoBehaviour {

	private void Start()
	{
		if (btnOK != null) {
			// Clearing first leaves ClosePanel as the only click handler.
			btnOK.onClick.RemoveAllListeners();
			btnOK.onClick.AddListener (ClosePanel);
		} 
	}

	public void showMsg(string text)
	{
		txtInfo.text = text;

		this.gameObject.SetActive (true);
		this.transform.SetAsLastSibling ();
	}

	public Text txtInfo;
	public Button btnOK;

	private void ClosePanel()
	{
		this.gameObject.SetActive (false);
	}

}
