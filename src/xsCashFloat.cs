/*
 * Shows floating cash text. DisplayCashFloat takes a pooled object, or instantiates the CashFloat
 * prefab, then places it, sets both text meshes and activates it. Update then drifts it forward
 * and returns it to the pool after DisplayTime seconds.
 */
using UnityEngine;

public class xsCashFloat : MonoBehaviour {
	public float speed = 1.0f;
	public static GameObject prefab;
	private float time_count = 0.0f;
	
	public float  DisplayTime = 2.0f;
	
	public bool active = false;
	
	public TextMesh txtText;
	public TextMesh txtShadow;
	
	void Update(){
		if (active){
			transform.Translate(Vector3.forward * Time.deltaTime * speed);
	        time_count += Time.deltaTime;

	        // reset must run on reuse: time_count keeps its old value, and a pooled object would
	        // otherwise go straight back to the pool.
	        if (time_count > DisplayTime)
	           xsPool.add(xsPool.TYPE_CASH_FLOAT, gameObject);
		}
	}
	
	public void setText(string str){
		if (txtText != null)
			txtText.text = str;
			
		if (txtShadow != null)
			txtShadow.text = str;
	}
	
	public void reset(){
		time_count = 0.0f;
	}
	
	public static void DisplayCashFloat(Vector3 pos, string cash_desc){
		GameObject _cash = xsPool.get(xsPool.TYPE_CASH_FLOAT);
		if (_cash == null){
			// The prefab is kept in a static field, so Resources.Load runs only until one load
			// succeeds.
			if (xsCashFloat.prefab == null){
		    	xsCashFloat.prefab = Resources.Load("CashFloat", typeof(GameObject)) as GameObject;
			}
		
		    if (xsCashFloat.prefab != null){
		    	_cash = Instantiate(xsCashFloat.prefab, pos, Quaternion.identity);
		    }
		}

	    if (_cash != null){
	    	_cash.transform.position = pos;
	    	_cash.transform.rotation = Quaternion.identity;
	    	
	        xsCashFloat cfloat = xsEnemyCache.getCash(_cash);
	        cfloat.setText(cash_desc);
	        cfloat.reset();
	        cfloat.active = true;
	    }	
	}
}
