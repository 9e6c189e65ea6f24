/*
 * Shows the level-completed screen: a banner ad, plus the current mission number in the label and
 * its shadow text, for example "Mission 3 completed".
 */
using UnityEngine.UI;
using UnityEngine;

public class xsLevelCompleted : MonoBehaviour {
	public Text txtLabel;
	public Text txtShadow;

    // Use this for initialization
    void Start() {
        AdController.showBanner();

		int _current_level = Level.getCurrentLevel();
		
		string _caption = "Mission " + _current_level + " completed";
		if (txtLabel != null)
			txtLabel.text = _caption;
			
		if (txtShadow != null)
			txtShadow.text = _caption;
    }
	
}
