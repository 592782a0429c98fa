using UnityEngine;

public class M_LookAtCameraForPlane : MonoBehaviour {


	private GameObject cameraToLookAt;
	// Use this for initialization
	void Start () {
		
	}

	
	// Update is called once per frame
	void LateUpdate () {
		cameraToLookAt = Camera.main.gameObject;
		
		transform.LookAt(cameraToLookAt.transform);
		// Tilts the plane by 90 degrees about X so its face points toward the camera.
		transform.Rotate(90,0,0);
	}
	
	private void OnBecameVisible() {
        enabled = true;
    }
	
	private void OnBecameInvisible() {
        enabled = false;
    }
}
