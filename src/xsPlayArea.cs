/*
 * Handles a full-area button: a click asks the game controller to update the selection. It does
 * nothing when the game is paused or no controller was found at Start. getController caches the
 * tagged instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsPlayArea : MonoBehaviour {
    
    private static xsPlayArea s_cache;
    private xsGameController gc;

	// Use this for initialization
	void Start () {
        gc = xsGameController.GetController();

        // Start requires a Button on the same object.
        Button btn = GetComponent<Button>();

        btn.onClick.AddListener(() => { action(); });

	}
	
	public void action() {
        if(gc == null || gc.isPause()) {
            return;
        }
        gc.updateSelection();
    }

    public static xsPlayArea getController() {
        if(s_cache == null) {
            GameObject go = GameObject.FindGameObjectWithTag(Tags.PLAYAREA);
            if(go != null) {
                s_cache = go.GetComponent<xsPlayArea>();
            }
        }
        return s_cache;
    }

}
