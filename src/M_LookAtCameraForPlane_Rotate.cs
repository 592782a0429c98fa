/*
 * Aims this object at the main camera every LateUpdate and adds a roll around its facing axis. The
 * roll builds up at RotateAngle degrees per second.
 */
using UnityEngine;

public class M_LookAtCameraForPlane_Rotate : MonoBehaviour {

	
	private GameObject cameraToLookAt;
	public float RotateAngle; // 旋轉給予度數
	private float NowUpdateTime; // 開啟再更新時間
	private float NowRotateAngle; // 計算目前旋轉度數
	// Use this for initialization
	void Start () {
		NowRotateAngle=0;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void LateUpdate () {
		cameraToLookAt = Camera.main.gameObject;
		
		transform.LookAt(cameraToLookAt.transform);
		
		if (RotateAngle!=0)
		{
			NowRotateAngle+=RotateAngle*Time.deltaTime;
		}
		// LookAt resets the rotation each frame, so the whole accumulated roll is reapplied; 90
		// per second gives 180 degrees after two seconds.
		transform.Rotate(0,0,NowRotateAngle);
	}
	
	private void OnBecameVisible() {
        enabled = true;
    }
	
	private void OnBecameInvisible() {
        enabled = false;
    }
}
