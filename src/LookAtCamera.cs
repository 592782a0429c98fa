/*
 * Each LateUpdate, faces the object toward the main camera cached at Start, then turns it about
 * its local up axis by faceType in degrees (Forward 0, Left 90, Right -90, Back 180). It updates
 * only while visible.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {

    private GameObject cameraToLookAt;

    public enum LookType
    {
        Free,
        Horizontal,
    }
    public enum FaceType
    {
        Forward,
        Back = 180,
        Left = 90,
        Right = -90,
    }

    public LookType lookType;
    public FaceType faceType;
	
	// Use this for initialization
	void Start () {
	    cameraToLookAt = Camera.main.gameObject;
	}

    void LateUpdate()
    {
        if (lookType == LookType.Horizontal)
        {
            Vector3 v = cameraToLookAt.transform.position - transform.position;
            // Keeping just the height difference makes the target (camera x, own y, camera z), so
            // Horizontal mode turns the object without pitching it toward the camera.
            v.x = v.z = 0.0f;
            transform.LookAt(cameraToLookAt.transform.position - v, transform.up);
            transform.Rotate(Vector3.up, (float)faceType);
        }
        else
        {
            transform.LookAt(cameraToLookAt.transform, transform.up);
            transform.Rotate(Vector3.up, (float)faceType);
        }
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
