/*
 * Holds a direction and entry flag for a gate and, at Start, collects its direct children whose
 * names begin with "base" into listBase.
 */
using UnityEngine;
using System.Collections.Generic;

public class xsJetGate : MonoBehaviour
{

    public Vector3 direction;
    public bool isEntry;

    [HideInInspector()]
    public List<Transform> listBase;

    // Use this for initialization
    void Start()
    {
        listBase = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.name.StartsWith("base"))
            {
                listBase.Add(child);
            }
        }
    }
}
