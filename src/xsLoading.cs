/*
 * Loading panel whose progress bar resets to 0 on each enable. GetLoadingPanel searches by tag on
 * every call and returns null if none is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsLoading : MonoBehaviour {

    public Slider progressBar;

    private void OnEnable()
    {
        if(progressBar != null)
        {
            progressBar.value = 0;
        }
    }

    public static xsLoading GetLoadingPanel()
    {
        GameObject go = GameObject.FindGameObjectWithTag(Tags.LOADING);
        if (go != null)
        {
            return go.GetComponent<xsLoading>();
        }
        return null;
    }
}
