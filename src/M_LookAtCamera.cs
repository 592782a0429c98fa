/*
 * Turns this object toward the main camera every LateUpdate, either fully or only around the
 * vertical axis. It then spins the object about its local up axis by the FaceType angle. This runs
 * only while its renderer is visible.
 */
using UnityEngine;

public class M_LookAtCamera : MonoBehaviour {
	public LookType lookType;
	public FaceType faceType;
	
	private GameObject cameraToLookAt;
	
	public enum LookType
	{
		Free,
		Horizontal
	}
	
	/// <summary>
	/// Values are yaw angles in degrees, applied after facing the camera.
	/// </summary>
	public enum FaceType
	{
		Forward = 0,
		Back = 180,
		Left = 90,
		Right = -90
	}
		
	void Start () {
		
	}
	
	void LateUpdate () {
		cameraToLookAt = Camera.main.gameObject;
		
		if(lookType == LookType.Horizontal)
		{
			Vector3 v = cameraToLookAt.transform.position - transform.position;
			// Subtracting only the height difference gives a target at the camera's x and z but at
			// this object's height, so the turn stays horizontal.
			v.x = v.z = 0.0f;
			transform.LookAt( cameraToLookAt.transform.position - v ,transform.up); 
			transform.Rotate(Vector3.up,(int)faceType);
		}
		else
		{
			transform.LookAt(cameraToLookAt.transform, transform.up);
			transform.Rotate(Vector3.up,(int)faceType);
		}
	}
	
	private void OnBecameVisible() {
        enabled = true;
    }
	private void OnBecameInvisible() {
        enabled = false;
    }
}
