/*
 * Spawns lightning between startPoint and endPoint while activated: each frame it takes a pooled
 * lightning object, or instantiates the prefab if the pool has none, passes it the endpoints and
 * width through createLine, and then sets it activated. A frame counter limits how many strikes
 * one creator makes before it destroys its own object.
 */
using UnityEngine;

public class xsLightningCreator : MonoBehaviour
{
    public GameObject lightning;
    public Transform startPoint, endPoint;
    public bool activated;
    int lightningCount;

    private int NumberOfLightning = 1; // The amount of lightning in this system

    [HideInInspector]
    public float light_width = 1;

    void Update()
    {
        if (!activated) return;

        if (endPoint == null)
        {
            Destroy(gameObject);
        }
        lightningCount++; // Lightning counter
        // With NumberOfLightning at 1, the first active frame raises the count to 1 and spawns a
        // strike. The second raises it to 2 and destroys the creator.
        if (lightningCount > NumberOfLightning)
        {
            Destroy(gameObject);
            return;
        }
        GameObject model = xsPool.get(xsPool.TYPE_WEAPON_LIGHTING);
        if (model == null)
        {
            model = Instantiate(lightning, Vector3.zero, lightning.transform.rotation); 
        }
        if (model != null)
        {
            model.transform.position = Vector3.zero;
        }
        xsLightning l = xsLightningCache.getLightning(model);
        if (l != null)
        {
            l.createLine(startPoint, endPoint, light_width);
            l.activated = true;
        }      
    }
}
