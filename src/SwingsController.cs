using UnityEngine;


public class SwingsController : MonoBehaviour 
{
	private float RotateSpeed = 500.0f;
	// Use this for initialization
	void Start () 
	{
		// Random start angle so several copies don't spin in step.
		transform.Rotate(Vector3.up * Random.Range(0, 360), Space.World);
	}
	
	// Update is called once per frame
	void Update () {
		// 500 degrees per second about world up, independent of frame rate.
		transform.Rotate(Vector3.up * Time.deltaTime * RotateSpeed, Space.World);
	}
}
