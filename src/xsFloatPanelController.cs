/*
 * Static show and hide for a floating panel found by tag and cached. show only activates the panel
 * when a weapon is selected, and places it at that weapon's screen position. hide deactivates the
 * panel only if it is active.
 */
using UnityEngine;

public class xsFloatPanelController : MonoBehaviour {

    private static xsFloatPanelController s_cache;

    public static void show(bool b) {

        if (b) {
            show();
        } else {
            hide();
        }
    }

    public static void show() {
        xsFloatPanelController inst = getController();
        if(inst != null) {
            xsGameController gc = xsGameController.GetController();
            if(gc != null && gc.weaponSelected != null) {
                inst.gameObject.SetActive(true);
                // The selected weapon's world position is converted to screen pixels and used
                // directly as the panel's position.
                Vector3 pos = Camera.main.WorldToScreenPoint(gc.weaponSelected.transform.position);
                inst.gameObject.transform.position = pos;
            }
        }
    }

    public static void hide() {
        xsFloatPanelController inst = getController();
        if(inst != null && inst.gameObject != null && inst.gameObject.activeSelf) {
            inst.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The tag lookup runs only while the cache is null, and FindGameObjectWithTag only finds
    /// active objects. If nothing is found, null is returned and the next call searches again.
    /// </summary>
    public static xsFloatPanelController getController() {
        if(s_cache == null) {
            GameObject go = GameObject.FindGameObjectWithTag(Tags.FLOAT_PANEL);
            if(go != null) {
                s_cache = go.GetComponent<xsFloatPanelController>();
            }
        }
        return s_cache;
    }
	
	
	
}
