using UnityEngine;

public class xsGuidePanelManager : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Destroys this panel's whole GameObject, including its children.
	/// </summary>
	public void close(){
		Destroy(gameObject);		
	}
}
