/*
 * Each LateUpdate, points the object at the main camera, then tips it 90 degrees about its local x
 * axis; it runs only while visible.
 */
using UnityEngine;

public class LookAtCameraForPlane : MonoBehaviour {

    private GameObject cameraToLookAt;
	
	// Use this for initialization
    void Start()
    {
        if (Camera.main != null)
            cameraToLookAt = Camera.main.gameObject;
    }

    void LateUpdate()
    {
        if(cameraToLookAt == null)
        {
            if (Camera.main != null)
                cameraToLookAt = Camera.main.gameObject;
            // Until a main camera exists, each frame only retries the lookup.
            return;
        }

        transform.LookAt(cameraToLookAt.transform);
        transform.Rotate(90, 0, 0);
    }

    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        enabled = false;
    }
}
