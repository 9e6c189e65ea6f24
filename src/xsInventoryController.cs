/*
 * Refreshes item status by calling updateStatus on each xsItem among the assigned items and on
 * each xsExtraItem found on objects tagged ITEM. getInventoryController finds the tagged instance
 * once and caches it.
 */
using UnityEngine;

public class xsInventoryController : MonoBehaviour {

    private static xsInventoryController s_cache;

    public GameObject[] items;
	

    public void updateItemsStatus() {
        for (int i = 0; i < items.Length; i++) {
            // Assigned entries without an xsItem are skipped.
            xsItem item = items[i].GetComponent<xsItem>();
            if (item != null) {
                item.updateStatus();
            }
        }

        // Tagged objects are searched again on every call, so items added after startup are
        // included.
        GameObject[] lstObj = GameObject.FindGameObjectsWithTag(Tags.ITEM);
        for (int i = 0; i < lstObj.Length; i++)
        {
            xsExtraItem extItem = lstObj[i].GetComponent<xsExtraItem>();
            if(extItem != null)
            {
                extItem.updateStatus();
            }
        }
    }

    public static xsInventoryController getInventoryController() {
        if(s_cache == null) {
            GameObject go = GameObject.FindGameObjectWithTag(Tags.INVENTORY);
            if(go != null) {
                s_cache = go.GetComponent<xsInventoryController>();
            }
        }
        return s_cache;
    }
	
}
