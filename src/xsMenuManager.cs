/*
 * Keeps a stack of UI panels under a tagged, cached manager. Each show method instantiates its
 * prefab and passes it to showUI, which parents it to the manager and pushes it onto the list.
 * removeFirst destroys the newest panel, and removeAll empties the stack from newest to oldest. A
 * show does nothing when the manager or its prefab is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class xsMenuManager : MonoBehaviour {

    private static xsMenuManager s_cache;

    public GameObject pref_menu;
    public GameObject pref_main_menu;
    public GameObject pref_loading;
    public GameObject pref_options;
    public GameObject pref_help;
    public GameObject pref_exitDialog;


    /// <summary>
    /// Panels in the order shown, with the last entry on top. Only panels passed through showUI are
    /// tracked.
    /// </summary>
    private List<GameObject> listMenus = new List<GameObject>();
	
	public static void showMainMenu(){
        xsMenuManager inst = getMenuManager();
        if (inst != null && inst.pref_main_menu != null) {
            // Every call makes a new instance, so calling twice stacks two copies.
            GameObject go = Instantiate(inst.pref_main_menu, Vector3.zero, Quaternion.identity);
            if(go != null) {
                showUI(go);
            }            
        }
	}

    public static void showMenu() {
        xsMenuManager inst = getMenuManager();
        if(inst != null && inst.pref_menu != null) {
            GameObject go = Instantiate(inst.pref_menu, Vector3.zero, Quaternion.identity);
            if(go != null) {
                showUI(go);
            }
        }
    }

    public static void showOptions() {
        xsMenuManager inst = getMenuManager();
        if(inst != null && inst.pref_options != null) {
            GameObject go = Instantiate(inst.pref_options, Vector3.zero, Quaternion.identity);
            if(go != null) {
                showUI(go);
            }
        }
    }

    public static void showHelp() {
        xsMenuManager inst = getMenuManager();
        if(inst != null && inst.pref_help != null) {
            GameObject go = Instantiate(inst.pref_help, Vector3.zero, Quaternion.identity);
            if(go != null) {
                showUI(go);
            }
        }
    }

    public static void showExitDialog() {
        xsMenuManager inst = getMenuManager();
        if (inst != null && inst.pref_exitDialog != null)
        {
            GameObject go = Instantiate(inst.pref_exitDialog, Vector3.zero, Quaternion.identity);
            if (go != null)
            {
                showUI(go);
            }
        }
    }

    public static void showLoading() {
        xsMenuManager inst = getMenuManager();
        if(inst != null && inst.pref_loading != null) {
            GameObject go = Instantiate(inst.pref_loading, Vector3.zero, Quaternion.identity);
            if(go != null) {
                showUI(go);
            }
        }
    }
	
	/// <summary>
	/// SetParent with false keeps the prefab's local layout relative to the manager. If no manager
	/// is found, the panel stays unparented and untracked.
	/// </summary>
	public static void showUI(GameObject menu){
        xsMenuManager inst = getMenuManager();
        if (inst != null) {            
            menu.transform.SetParent(inst.transform, false);
            inst.listMenus.Add(menu);
        }
	}

    /// <summary>
    /// Removes the most recently added panel, not the oldest: after showMenu then showOptions, it
    /// destroys the options panel. It does nothing on an empty list.
    /// </summary>
    public static void removeFirst() {
        xsMenuManager inst = getMenuManager();
        if(inst != null && inst.listMenus.Count > 0) {
            GameObject go = inst.listMenus[inst.listMenus.Count - 1];
            inst.listMenus.RemoveAt(inst.listMenus.Count - 1);
            MonoBehaviour.Destroy(go);
        }
    }

    public static void removeAll() {
        xsMenuManager inst = getMenuManager();
        if(inst != null) {
            // Each entry leaves the list before Destroy, which runs at frame end, so the loop ends
            // even though the objects still exist this frame.
            while(inst.listMenus.Count > 0) {
                GameObject go = inst.listMenus[inst.listMenus.Count - 1];
                inst.listMenus.RemoveAt(inst.listMenus.Count - 1);
                MonoBehaviour.Destroy(go);
            }
        }
    }
	
	/// <summary>
	/// Cached after the first successful tag lookup; while none is found, each call searches again.
	/// </summary>
	public static xsMenuManager getMenuManager(){
        if (s_cache == null) {
            GameObject go = GameObject.FindGameObjectWithTag(Tags.MENUMANAGER);
            if(go != null) {
                s_cache = go.GetComponent<xsMenuManager>();
            }
        }
        return s_cache;
	}
}
