/*
 * Shows a timed message that fades out. showMessage sets the text, makes it fully opaque and
 * starts a TimeLives-second countdown. Update counts down, feeds the remaining time to alpha and
 * then disables itself. showMsg reaches the tagged, cached instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsMessage : MonoBehaviour {

    private static xsMessage s_cache;

    public float TimeLives = 5f;
	
	private float timecount;
	private CanvasGroup cvg;
	private Text txtMsg;
	
	
	// Use this for initialization
	void Start () {
		cvg = GetComponent<CanvasGroup> ();
		if(cvg != null){
			cvg.alpha = 0;
		}
		
		// Requires a child named txtMsg with a Text component.
		txtMsg = transform.Find("txtMsg").GetComponent<Text> ();
		
	}
	
	// Update is called once per frame
	void Update () {
		// The check comes before the decrement, so the frame that reaches zero still sets alpha
		// and the next frame disables the component.
		if(timecount <= 0){
			enabled = false;
		}
	
		if(timecount > 0){
			timecount -= Time.deltaTime;
			// The remaining seconds become alpha directly: with TimeLives 5 the message is opaque
			// until one second is left, then fades.
			cvg.alpha = timecount;
		}
		
	}

    public static void showMsg(string msg) {
        xsMessage inst = getMessage();
        if(inst != null) {
            inst.showMessage(msg);
        }
    }
	
	public void showMessage(string msg){
		
		if(txtMsg != null){
			txtMsg.text = msg;
		}
		
		cvg.alpha = 1;
		timecount = TimeLives;
		enabled = true;
	}

    public static xsMessage getMessage() {
        if(s_cache != null) {
            return s_cache;
        }
        GameObject go = GameObject.FindGameObjectWithTag(Tags.MESSAGE);
        if(go != null) {
            s_cache = go.GetComponent<xsMessage>();            
        }
        return s_cache;
    }
}
